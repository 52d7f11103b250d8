/*
 * One push notification type the player can turn off.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Serializes one notification type over Thrift: a display title string (field 1) and an APNS_TYPE
/// enum (field 2). Setters raise the __isset flags and Write sends only the flagged fields. Read
/// stores matching fields through the setters until the Stop marker, skipping anything with another
/// ID or wire type.
/// </summary>
[System.SerializableAttribute]
public class TAPN : TBase
{
  private string _title;
  private APNS_TYPE _type;

  public TAPN() {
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

  public APNS_TYPE Type
  {
    get
    {
      return _type;
    }
    set
    {
      __isset.type = true;
      this._type = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool title;
    public bool type;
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
          if (field.Type == TType.UTF8) {
            Title = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            // The I32 is cast to APNS_TYPE with no range check, so a number with no named member
            // is kept as the raw value rather than rejected.
            Type = (APNS_TYPE)iprot.ReadI32();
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
    TStruct struc = new TStruct("TAPN");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A Title that is flagged but null is left out, so the reader sees field 1 as never set.
    if (Title != null && __isset.title) {
      field.Name = "title";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Title);
      oprot.WriteFieldEnd();
    }
    // Type is written whenever flagged, even when it holds the enum's zero value.
    if (__isset.type) {
      field.Name = "type";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Type);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("TAPN(");
    sb.Append("Title: ");
    // A null Title appends nothing, so the output reads "TAPN(Title: ,Type: ...)".
    sb.Append(Title);
    sb.Append(",Type: ");
    sb.Append(Type);
    sb.Append(")");
    return sb.ToString();
  }

}
