/*
 * Sends a telegram to another player.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Sends a chat text to one player: the target ID as I64 in field 1 and the text as UTF8 in field
/// 2.
/// </summary>
[System.SerializableAttribute]
public class ChatMessage : TBase
{
  private long _opponent_id;
  private string _desc;

  public ChatMessage() {
  }

  public long Opponent_id
  {
    get
    {
      return _opponent_id;
    }
    set
    {
      // Each of the two properties raises only its own flag, so one can be set without the other.
      __isset.opponent_id = true;
      this._opponent_id = value;
    }
  }

  public string Desc
  {
    get
    {
      return _desc;
    }
    set
    {
      __isset.desc = true;
      this._desc = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool opponent_id;
    public bool desc;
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
      // Fields are matched by ID, so they may arrive in either order. Any ID other than 1 or 2 is
      // skipped.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I64) {
            Opponent_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Desc = iprot.ReadString();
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
    TStruct struc = new TStruct("ChatMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Opponent_id is written whenever its flag is set, whether or not Desc is present. A message
    // with an ID but no text is therefore still well-formed on the wire.
    if (__isset.opponent_id) {
      field.Name = "opponent_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Opponent_id);
      oprot.WriteFieldEnd();
    }
    // A null Desc is left out even when its flag is raised.
    if (Desc != null && __isset.desc) {
      field.Name = "desc";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Desc);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("ChatMessage(");
    sb.Append("Opponent_id: ");
    sb.Append(Opponent_id);
    sb.Append(",Desc: ");
    // A null Desc appends nothing after "Desc: ".
    sb.Append(Desc);
    sb.Append(")");
    return sb.ToString();
  }

}
