/*
 * Sets what the player's character wears.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Sends the character's dressing as an opaque byte array in field 1.
/// </summary>
[System.SerializableAttribute]
public class ChangeDressingMessage : TBase
{
  private byte[] _dressing;

  public ChangeDressingMessage() {
  }

  public byte[] Dressing
  {
    get
    {
      return _dressing;
    }
    set
    {
      __isset.dressing = true;
      this._dressing = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool dressing;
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
          // Binary data uses Thrift's String type code, so the reader expects String and then
          // calls ReadBinary. The bytes are never decoded as text here.
          if (field.Type == TType.String) {
            Dressing = iprot.ReadBinary();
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
    TStruct struc = new TStruct("ChangeDressingMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A zero-length array is not null, so it is written as an empty binary field.
    if (Dressing != null && __isset.dressing) {
      field.Name = "dressing";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Dressing);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("ChangeDressingMessage(");
    sb.Append("Dressing: ");
    // Appending a byte array prints its type name, not its bytes.
    sb.Append(Dressing);
    sb.Append(")");
    return sb.ToString();
  }

}
