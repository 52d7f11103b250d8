/*
 * Starts a Google Play purchase of a wampum pack.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A Thrift struct with three optional string fields, IDs 1 to 3 in declaration order. Each setter
/// raises the matching flag in __isset.
/// </summary>
[System.SerializableAttribute]
public class IABv3StartTransactionMessage : TBase
{
  private string _wid;
  private string _packageName;
  private string _price;

  public IABv3StartTransactionMessage() {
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

  public string PackageName
  {
    get
    {
      return _packageName;
    }
    set
    {
      __isset.packageName = true;
      this._packageName = value;
    }
  }

  public string Price
  {
    get
    {
      return _price;
    }
    set
    {
      __isset.price = true;
      this._price = value;
    }
  }

  /// <summary>
  /// A flag says the property's setter ran, not that the value is non-null. Write needs both before
  /// it sends a field.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool wid;
    public bool packageName;
    public bool price;
  }

  /// <summary>
  /// Fields may arrive in any order, because each one is matched by ID in the switch. A repeated ID
  /// overwrites the earlier value. Unknown IDs and mismatched wire types are skipped.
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
          if (field.Type == TType.UTF8) {
            PackageName = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            Price = iprot.ReadString();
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

  /// <summary>
  /// Writes fields in ID order, each only when it is flagged and non-null. For example, with Wid
  /// and Price set and PackageName left alone, the output holds field 1, field 3 and Stop. A reader
  /// of that output sees PackageName as null with its flag false.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("IABv3StartTransactionMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Wid != null && __isset.wid) {
      field.Name = "wid";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Wid);
      oprot.WriteFieldEnd();
    }
    if (PackageName != null && __isset.packageName) {
      field.Name = "packageName";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(PackageName);
      oprot.WriteFieldEnd();
    }
    if (Price != null && __isset.price) {
      field.Name = "price";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Price);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Null strings append nothing, so a missing field shows as an empty value after its label.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("IABv3StartTransactionMessage(");
    sb.Append("Wid: ");
    sb.Append(Wid);
    sb.Append(",PackageName: ");
    sb.Append(PackageName);
    sb.Append(",Price: ");
    sb.Append(Price);
    sb.Append(")");
    return sb.ToString();
  }

}
