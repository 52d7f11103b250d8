/*
 * A store product as the App Store lists it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A Thrift struct with one optional string field, id 1. Its setter marks __isset.product_id.
/// </summary>
[System.SerializableAttribute]
public class TSKProductInfo : TBase
{
  private string _product_id;

  public TSKProductInfo() {
  }

  public string Product_id
  {
    get
    {
      return _product_id;
    }
    set
    {
      __isset.product_id = true;
      this._product_id = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool product_id;
  }

  /// <summary>
  /// Takes field 1 only when it arrives as a string. A field of another type or id is skipped, so
  /// the reader stays positioned on the next field header. A repeated field 1 overwrites the
  /// earlier value.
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
            Product_id = iprot.ReadString();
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
    TStruct struc = new TStruct("TSKProductInfo");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Both conditions are needed. Assigning null marks the flag, yet a null id is left off the
    // wire, so the receiver sees the field as unset.
    if (Product_id != null && __isset.product_id) {
      field.Name = "product_id";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Product_id);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// A null Product_id prints as an empty value, for example "TSKProductInfo(Product_id: )".
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("TSKProductInfo(");
    sb.Append("Product_id: ");
    sb.Append(Product_id);
    sb.Append(")");
    return sb.ToString();
  }

}
