/*
 * Asks the client to schedule a local notification.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class ScheduleLocalNotificationMessage : TBase
{
  /// <summary>
  /// The backing fields keep their C# defaults (0, 0, null, null) until a setter or Read assigns
  /// them, and Write chooses what to send from the __isset flags, not from these values.
  /// </summary>
  private double _fire_time;
  private int _local_notification_type;
  private string _title;
  private string _notification_body;

  public ScheduleLocalNotificationMessage() {
  }

  public double Fire_time
  {
    get
    {
      return _fire_time;
    }
    set
    {
      // Assigning through the setter marks the field present even for 0, so Write sends it, while
      // assigning _fire_time directly would leave the flag false and the value unsent.
      __isset.fire_time = true;
      this._fire_time = value;
    }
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

  public string Title
  {
    get
    {
      return _title;
    }
    set
    {
      __isset.title = true;
      this._title = value;
    }
  }

  public string Notification_body
  {
    get
    {
      return _notification_body;
    }
    set
    {
      __isset.notification_body = true;
      this._notification_body = value;
    }
  }

  /// <summary>
  /// There is one presence flag per field, and only the property setters set them. Read assigns
  /// through the setters, so a decoded message re-encodes exactly the fields it received, and
  /// clearing a flag by hand drops that field from Write without changing its value.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool fire_time;
    public bool local_notification_type;
    public bool title;
    public bool notification_body;
  }

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    // Fields are read in whatever order they arrive until the Stop marker, and a field with an
    // unknown ID or an unexpected wire type is skipped, so its property stays unset.
    while (true)
    {
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.Double) {
            Fire_time = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Local_notification_type = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            Title = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.UTF8) {
            Notification_body = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // ReadFieldEnd has to follow every field, skipped ones included, before the next
      // ReadFieldBegin.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("ScheduleLocalNotificationMessage");
    oprot.WriteStructBegin(struc);
    // One TField is reused, and each block below sets Name, Type and ID before WriteFieldBegin, so
    // nothing carries over from the previous field.
    TField field = new TField();
    if (__isset.fire_time) {
      field.Name = "fire_time";
      field.Type = TType.Double;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Fire_time);
      oprot.WriteFieldEnd();
    }
    if (__isset.local_notification_type) {
      field.Name = "local_notification_type";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Local_notification_type);
      oprot.WriteFieldEnd();
    }
    // Strings need a non-null value as well as the flag, so a Title set to null is marked present
    // but still left out, and the reader then sees it as absent.
    if (Title != null && __isset.title) {
      field.Name = "title";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Title);
      oprot.WriteFieldEnd();
    }
    if (Notification_body != null && __isset.notification_body) {
      field.Name = "notification_body";
      field.Type = TType.UTF8;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Notification_body);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Current values are printed whether set or not, so an unset Fire_time shows as 0 and a null
  /// Title appends nothing after its label.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("ScheduleLocalNotificationMessage(");
    sb.Append("Fire_time: ");
    sb.Append(Fire_time);
    sb.Append(",Local_notification_type: ");
    sb.Append(Local_notification_type);
    sb.Append(",Title: ");
    sb.Append(Title);
    sb.Append(",Notification_body: ");
    sb.Append(Notification_body);
    sb.Append(")");
    return sb.ToString();
  }

}
