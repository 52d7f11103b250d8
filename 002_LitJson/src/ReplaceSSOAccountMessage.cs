/*
 * Moves the player from one account session to another.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries two strings as Thrift fields 1 and 2. Setters raise their __isset flags, so Write sends
/// only strings that were assigned and are non-null. Read fills them through the same setters and
/// skips ids it does not know, as well as fields whose wire type is not a string.
/// </summary>
[System.SerializableAttribute]
public class ReplaceSSOAccountMessage : TBase
{
  private string _old_session_id;
  private string _new_session_id;

  public ReplaceSSOAccountMessage() {
  }

  public string Old_session_id
  {
    get
    {
      return _old_session_id;
    }
    set
    {
      __isset.old_session_id = true;
      this._old_session_id = value;
    }
  }

  public string New_session_id
  {
    get
    {
      return _new_session_id;
    }
    set
    {
      __isset.new_session_id = true;
      this._new_session_id = value;
    }
  }

  /// <summary>
  /// Both flags start false in a new instance, so a message with nothing assigned writes an empty
  /// struct.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool old_session_id;
    public bool new_session_id;
  }

  /// <summary>
  /// Consumes one struct up to its stop marker; a field absent from the stream keeps whatever value
  /// and flag the instance already had.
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
          if (field.Type == TType.UTF8) {
            Old_session_id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            New_session_id = iprot.ReadString();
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
    TStruct struc = new TStruct("ReplaceSSOAccountMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Both the flag and a non-null value are needed: assigning null still raises the flag but
    // writes nothing for that field.
    if (Old_session_id != null && __isset.old_session_id) {
      field.Name = "old_session_id";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Old_session_id);
      oprot.WriteFieldEnd();
    }
    if (New_session_id != null && __isset.new_session_id) {
      field.Name = "new_session_id";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(New_session_id);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// A null id prints as nothing after its label.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("ReplaceSSOAccountMessage(");
    sb.Append("Old_session_id: ");
    sb.Append(Old_session_id);
    sb.Append(",New_session_id: ");
    sb.Append(New_session_id);
    sb.Append(")");
    return sb.ToString();
  }

}
