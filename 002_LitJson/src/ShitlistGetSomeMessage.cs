/*
 * Asks for a page of the shitlist.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class ShitlistGetSomeMessage : TBase
{
  /// <summary>
  /// Both fields are value types that start at 0 and false, and only their flags decide what is
  /// sent.
  /// </summary>
  private int _offset;
  private bool _is_reverse;

  public ShitlistGetSomeMessage() {
  }

  public int Offset
  {
    get
    {
      return _offset;
    }
    set
    {
      __isset.offset = true;
      this._offset = value;
    }
  }

  public bool Is_reverse
  {
    get
    {
      return _is_reverse;
    }
    set
    {
      __isset.is_reverse = true;
      this._is_reverse = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool offset;
    public bool is_reverse;
  }

  /// <summary>
  /// Offset is taken only as I32 and Is_reverse only as Bool, and other IDs or types are skipped
  /// and leave the property unset.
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
            Offset = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Bool) {
            Is_reverse = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // This is called after every field, skipped ones too.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("ShitlistGetSomeMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // An Offset of 0 is sent when assigned. When it is never assigned it is omitted, and the
    // reader also ends with 0 but with its flag clear.
    if (__isset.offset) {
      field.Name = "offset";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Offset);
      oprot.WriteFieldEnd();
    }
    // Likewise, a false set explicitly goes on the wire, while an unset Is_reverse is left out.
    if (__isset.is_reverse) {
      field.Name = "is_reverse";
      field.Type = TType.Bool;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_reverse);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Both values print whether set or not, so "Offset: 0" and "Is_reverse: False" also appear for a
  /// fresh message.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("ShitlistGetSomeMessage(");
    sb.Append("Offset: ");
    sb.Append(Offset);
    sb.Append(",Is_reverse: ");
    sb.Append(Is_reverse);
    sb.Append(")");
    return sb.ToString();
  }

}
