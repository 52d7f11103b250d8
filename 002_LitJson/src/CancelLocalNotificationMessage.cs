/*
 * Asks the client to cancel its local notifications of one type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class CancelLocalNotificationMessage : TBase
{
  /// <summary>
  /// Holds the notification type as a plain int; this class gives its values no names or range.
  /// </summary>
  private int _local_notification_type;

  public CancelLocalNotificationMessage() {
  }

  public int Local_notification_type
  {
    get
    {
      return _local_notification_type;
    }
    set
    {
      __isset.local_notification_type = true;
      this._local_notification_type = value;
    }
  }

  /// <summary>
  /// Holds the one flag, turned on by the setter and by Read. Without it the type would not be
  /// sent.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool local_notification_type;
  }

  /// <summary>
  /// Reads until Stop. Field 1 is kept only with the I32 tag; anything else is skipped, leaving the
  /// type at 0 and unflagged.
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
            Local_notification_type = iprot.ReadI32();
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
    TStruct struc = new TStruct("CancelLocalNotificationMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Sends the type only when it was assigned, so a type of 0 set on purpose still goes out.
    if (__isset.local_notification_type) {
      field.Name = "local_notification_type";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Local_notification_type);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Shows 0 when no type was set.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("CancelLocalNotificationMessage(");
    sb.Append("Local_notification_type: ");
    sb.Append(Local_notification_type);
    sb.Append(")");
    return sb.ToString();
  }

}
