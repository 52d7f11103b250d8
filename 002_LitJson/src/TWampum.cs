/*
 * A wampum pack on sale: its product id and how much wampum it gives.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A Thrift struct of two optional fields: Wid as a string with id 1 and Quantity as a 32-bit
/// integer with id 2.
/// </summary>
[System.SerializableAttribute]
public class TWampum : TBase
{
  private string _wid;
  private int _quantity;

  public TWampum() {
  }

  public string Wid
  {
    get
    {
      return _wid;
    }
    set
    {
      __isset.wid = true;
      this._wid = value;
    }
  }

  public int Quantity
  {
    get
    {
      return _quantity;
    }
    set
    {
      // Any int is accepted, including zero and negative values; nothing here checks the range.
      __isset.quantity = true;
      this._quantity = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool wid;
    public bool quantity;
  }

  /// <summary>
  /// Each field is taken only with its expected wire type, string for Wid and I32 for Quantity.
  /// Other types, and unknown ids, are skipped so that later fields still parse.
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
            Wid = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Quantity = iprot.ReadI32();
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
    TStruct struc = new TStruct("TWampum");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Wid goes out only when it is set and non-null, while Quantity needs just its flag, so
    // Quantity = 0 is still sent once assigned.
    if (Wid != null && __isset.wid) {
      field.Name = "wid";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Wid);
      oprot.WriteFieldEnd();
    }
    if (__isset.quantity) {
      field.Name = "quantity";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Quantity);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Unset values print as defaults; a new object prints "TWampum(Wid: ,Quantity: 0)".
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("TWampum(");
    sb.Append("Wid: ");
    sb.Append(Wid);
    sb.Append(",Quantity: ");
    sb.Append(Quantity);
    sb.Append(")");
    return sb.ToString();
  }

}
