/*
 * How many players on the shitlist are online.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class ShitlistGetOnlinePlayersCountResponseMessage : TBase
{
  private int _players_count;

  public ShitlistGetOnlinePlayersCountResponseMessage() {
  }

  public int Players_count
  {
    get
    {
      return _players_count;
    }
    set
    {
      // Setting the count, 0 included, marks it for Write.
      __isset.players_count = true;
      this._players_count = value;
    }
  }

  /// <summary>
  /// The flag is set only by the setter, which Read also goes through, so a decoded count stays
  /// marked for re-encoding.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool players_count;
  }

  /// <summary>
  /// Field 1 is taken only as I32, and any other ID or type is skipped, leaving Players_count at 0
  /// and unset.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I32) {
            Players_count = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // This runs after each field, skipped ones too, before the next field header is read.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("ShitlistGetOnlinePlayersCountResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // An unassigned count is not sent, so a receiver gets 0 with its flag false, and
    // __isset.players_count is what tells that apart from a real 0.
    if (__isset.players_count) {
      field.Name = "players_count";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Players_count);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// An unset count prints as 0.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("ShitlistGetOnlinePlayersCountResponseMessage(");
    sb.Append("Players_count: ");
    sb.Append(Players_count);
    sb.Append(")");
    return sb.ToString();
  }

}
