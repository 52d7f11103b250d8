/*
 * A store item with its price, level requirement and how many the player owns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Each of the seven properties pairs a private value with a flag in __isset. Read sets values
/// through the properties and Write sends only flagged ones, so the flags decide what goes on the
/// wire.
/// </summary>
[System.SerializableAttribute]
public class TItem : TBase
{
  private int _owned_qty;
  private ITEM_CONSUME_TYPE _consume_type;
  private string _slug;
  private int _required_level;
  private int _wampum;
  private int _price;
  private int _max_owned_qty;

  public TItem() {
  }

  public int Owned_qty
  {
    get
    {
      return _owned_qty;
    }
    set
    {
      // Every setter flags its field, even for a value equal to the default, so assigning
      // Owned_qty = 0 still makes Write send field 1 with 0.
      __isset.owned_qty = true;
      this._owned_qty = value;
    }
  }

  public ITEM_CONSUME_TYPE Consume_type
  {
    get
    {
      return _consume_type;
    }
    set
    {
      __isset.consume_type = true;
      this._consume_type = value;
    }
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

  public int Required_level
  {
    get
    {
      return _required_level;
    }
    set
    {
      __isset.required_level = true;
      this._required_level = value;
    }
  }

  public int Wampum
  {
    get
    {
      return _wampum;
    }
    set
    {
      __isset.wampum = true;
      this._wampum = value;
    }
  }

  public int Price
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

  public int Max_owned_qty
  {
    get
    {
      return _max_owned_qty;
    }
    set
    {
      __isset.max_owned_qty = true;
      this._max_owned_qty = value;
    }
  }

  /// <summary>
  /// This is a public field holding a mutable struct, so a caller can clear one flag, for example
  /// item.__isset.price = false, to drop that field from Write without touching its value.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool owned_qty;
    public bool consume_type;
    public bool slug;
    public bool required_level;
    public bool wampum;
    public bool price;
    public bool max_owned_qty;
  }

  /// <summary>
  /// Reads field headers until the stop marker and matches each one by ID and wire tag. Order in
  /// the stream does not matter, and a repeated ID keeps the last value: field 6 arriving as 100
  /// and then 120 leaves Price at 120. Fields absent from the stream keep the values and flags this
  /// object already had.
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
          // An expected ID with the wrong tag is skipped, leaving that property and its flag as
          // they were.
          if (field.Type == TType.I32) {
            Owned_qty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            // The integer is cast to the enum with no range check, so a number the enum does not
            // name is kept and later written back unchanged.
            Consume_type = (ITEM_CONSUME_TYPE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            Slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Required_level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Wampum = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Price = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            Max_owned_qty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped whole, so data from a sender with extra fields still loads.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TItem");
    oprot.WriteStructBegin(struc);
    // One TField is reused; each block below sets Name, Type and ID before WriteFieldBegin.
    TField field = new TField();
    if (__isset.owned_qty) {
      field.Name = "owned_qty";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Owned_qty);
      oprot.WriteFieldEnd();
    }
    if (__isset.consume_type) {
      field.Name = "consume_type";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Consume_type);
      oprot.WriteFieldEnd();
    }
    // Slug is the one reference field, so it alone must also be non-null; a Slug set to null is
    // flagged yet left out.
    if (Slug != null && __isset.slug) {
      field.Name = "slug";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Slug);
      oprot.WriteFieldEnd();
    }
    if (__isset.required_level) {
      field.Name = "required_level";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Required_level);
      oprot.WriteFieldEnd();
    }
    if (__isset.wampum) {
      field.Name = "wampum";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Wampum);
      oprot.WriteFieldEnd();
    }
    if (__isset.price) {
      field.Name = "price";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Price);
      oprot.WriteFieldEnd();
    }
    if (__isset.max_owned_qty) {
      field.Name = "max_owned_qty";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Max_owned_qty);
      oprot.WriteFieldEnd();
    }
    // The stop marker is what ends the reader's loop, so it is written even when no field was.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints all seven values whether or not they are flagged, so unset fields show 0 and a null
  /// Slug appends nothing after its label.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("TItem(");
    sb.Append("Owned_qty: ");
    sb.Append(Owned_qty);
    sb.Append(",Consume_type: ");
    sb.Append(Consume_type);
    sb.Append(",Slug: ");
    sb.Append(Slug);
    sb.Append(",Required_level: ");
    sb.Append(Required_level);
    sb.Append(",Wampum: ");
    sb.Append(Wampum);
    sb.Append(",Price: ");
    sb.Append(Price);
    sb.Append(",Max_owned_qty: ");
    sb.Append(Max_owned_qty);
    sb.Append(")");
    return sb.ToString();
  }

}
