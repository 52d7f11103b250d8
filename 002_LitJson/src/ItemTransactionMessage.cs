/*
 * Buys an item, with the price the client shows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A Thrift struct with one string field and three int fields, IDs 1 to 4. The ints go as Thrift
/// I32 and take any signed 32-bit value, negatives included, with no checks here.
/// </summary>
[System.SerializableAttribute]
public class ItemTransactionMessage : TBase
{
  private string _slug;
  private int _qty;
  private int _wampum_price;
  private int _gold_price;

  public ItemTransactionMessage() {
  }

  public string Slug
  {
    get
    {
      return _slug;
    }
    set
    {
      __isset.slug = true;
      this._slug = value;
    }
  }

  public int Qty
  {
    get
    {
      return _qty;
    }
    set
    {
      __isset.qty = true;
      this._qty = value;
    }
  }

  public int Wampum_price
  {
    get
    {
      return _wampum_price;
    }
    set
    {
      __isset.wampum_price = true;
      this._wampum_price = value;
    }
  }

  public int Gold_price
  {
    get
    {
      return _gold_price;
    }
    set
    {
      __isset.gold_price = true;
      this._gold_price = value;
    }
  }

  /// <summary>
  /// The flags matter most for the ints. Since 0 is both the default and a legal value, only the
  /// flag tells a price set to zero from one never given.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool slug;
    public bool qty;
    public bool wampum_price;
    public bool gold_price;
  }

  /// <summary>
  /// Each field is matched by ID and expected wire type. A mismatch or an unknown ID is skipped,
  /// and that field's property and flag stay as they were.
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
            Slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Qty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Wampum_price = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Gold_price = iprot.ReadI32();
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
  /// Slug needs both its flag and a non-null value, while the ints need only their flags. For
  /// instance, with Slug set, Qty 2, Gold_price set to 0 and Wampum_price never set, the output
  /// holds fields 1, 2 and 4, including the zero gold price, and then Stop.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("ItemTransactionMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Slug != null && __isset.slug) {
      field.Name = "slug";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Slug);
      oprot.WriteFieldEnd();
    }
    if (__isset.qty) {
      field.Name = "qty";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Qty);
      oprot.WriteFieldEnd();
    }
    if (__isset.wampum_price) {
      field.Name = "wampum_price";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Wampum_price);
      oprot.WriteFieldEnd();
    }
    if (__isset.gold_price) {
      field.Name = "gold_price";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Gold_price);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// A null Slug appends nothing. The ints always print, and show 0 when they were never set.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("ItemTransactionMessage(");
    sb.Append("Slug: ");
    sb.Append(Slug);
    sb.Append(",Qty: ");
    sb.Append(Qty);
    sb.Append(",Wampum_price: ");
    sb.Append(Wampum_price);
    sb.Append(",Gold_price: ");
    sb.Append(Gold_price);
    sb.Append(")");
    return sb.ToString();
  }

}
