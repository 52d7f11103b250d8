/*
 * Unblocks a player.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A Thrift struct carrying one optional 64-bit player id as field 1.
/// </summary>
[System.SerializableAttribute]
public class UnblockPlayerMessage : TBase
{
  private long _player_id;

  public UnblockPlayerMessage() {
  }

  public long Player_id
  {
    get
    {
      return _player_id;
    }
    set
    {
      // The setter marks the flag, so even Player_id = 0 is sent. A message built without
      // assigning it carries no field 1 at all.
      __isset.player_id = true;
      this._player_id = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool player_id;
  }

  /// <summary>
  /// Field 1 is taken only as I64. A 32-bit id, for instance, is skipped, which leaves Player_id at
  /// its previous value with its flag unchanged.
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
          if (field.Type == TType.I64) {
            Player_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("UnblockPlayerMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.player_id) {
      field.Name = "player_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Player_id);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints 0 when the id was never set.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("UnblockPlayerMessage(");
    sb.Append("Player_id: ");
    sb.Append(Player_id);
    sb.Append(")");
    return sb.ToString();
  }

}
