/*
 * The result of blocking a player.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class BlockPlayerResponseMessage : TBase
{
  private GENERIC_CODE _code;
  /// <summary>
  /// Holds the blocked player as a nested struct; it stays null until it is set or read.
  /// </summary>
  private TPlayer _blocked_player;

  public BlockPlayerResponseMessage() {
  }

  public GENERIC_CODE Code
  {
    get
    {
      return _code;
    }
    set
    {
      __isset.code = true;
      this._code = value;
    }
  }

  public TPlayer Blocked_player
  {
    get
    {
      return _blocked_player;
    }
    set
    {
      __isset.blocked_player = true;
      this._blocked_player = value;
    }
  }

  /// <summary>
  /// Holds one flag per field, and each setter turns its flag on, Read included. Write consults
  /// these flags to leave out what was never assigned.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool code;
    public bool blocked_player;
  }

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
            // Reads the code as a 32-bit int and casts it. A number GENERIC_CODE does not name is
            // still kept, as that number.
            Code = (GENERIC_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            // Makes a fresh TPlayer, which reads its own fields from the same protocol up to its
            // Stop, so the loop then resumes at the next field of this message.
            Blocked_player = new TPlayer();
            Blocked_player.Read(iprot);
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
    TStruct struc = new TStruct("BlockPlayerResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.code) {
      field.Name = "code";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Code);
      oprot.WriteFieldEnd();
    }
    // Writes a reference field only when it is flagged and also non-null. Setting Blocked_player
    // to null turns the flag on yet sends nothing, whereas Code, a value type, goes out whenever
    // it is flagged.
    if (Blocked_player != null && __isset.blocked_player) {
      field.Name = "blocked_player";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Blocked_player.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("BlockPlayerResponseMessage(");
    sb.Append("Code: ");
    sb.Append(Code);
    sb.Append(",Blocked_player: ");
    // Shows "<null>" for an absent player. Code prints as its enum name, or as its number when the
    // enum does not name it.
    sb.Append(Blocked_player== null ? "<null>" : Blocked_player.ToString());
    sb.Append(")");
    return sb.ToString();
  }

}
