/*
 * The result of sending a telegram, with its time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Reply to a chat send, with an optional dialog in field 1 and a 32-bit timestamp in field 2.
/// </summary>
[System.SerializableAttribute]
public class ChatResponseMessage : TBase
{
  private TDialog _dialog;
  /// <summary>
  /// A 32-bit int; its unit and epoch are set by the sender, not by this class.
  /// </summary>
  private int _timestamp;

  public ChatResponseMessage() {
  }

  public TDialog Dialog
  {
    get
    {
      return _dialog;
    }
    set
    {
      __isset.dialog = true;
      this._dialog = value;
    }
  }

  public int Timestamp
  {
    get
    {
      return _timestamp;
    }
    set
    {
      __isset.timestamp = true;
      this._timestamp = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool dialog;
    public bool timestamp;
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
          if (field.Type == TType.Struct) {
            // A new TDialog is created for each field 1 that is read, and it fills itself from the
            // nested struct.
            Dialog = new TDialog();
            Dialog.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            // Only an I32 fills Timestamp. A wider I64 under ID 2 is skipped and is not narrowed.
            Timestamp = iprot.ReadI32();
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
    TStruct struc = new TStruct("ChatResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // The dialog needs both a non-null value and a raised flag. If either is missing, only the
    // timestamp, if any, is written.
    if (Dialog != null && __isset.dialog) {
      field.Name = "dialog";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Dialog.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // A timestamp of 0 is written once assigned, because only the flag is checked.
    if (__isset.timestamp) {
      field.Name = "timestamp";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Timestamp);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("ChatResponseMessage(");
    sb.Append("Dialog: ");
    sb.Append(Dialog== null ? "<null>" : Dialog.ToString());
    sb.Append(",Timestamp: ");
    // An unset timestamp prints as 0, the same as one explicitly set to 0.
    sb.Append(Timestamp);
    sb.Append(")");
    return sb.ToString();
  }

}
