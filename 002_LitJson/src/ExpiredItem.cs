/*
 * An item or gun with a limited duration, and how it expires.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Two optional fields. Setters raise flags in __isset, and Write sends only flagged values; the
/// slug must also be non-null.
/// </summary>
[System.SerializableAttribute]
public class ExpiredItem : TBase
{
  /// <summary>
  /// This is a plain int, not an enum, so Read stores any 32-bit value that arrives under
  /// TType.I32.
  /// </summary>
  private int _expired_type;
  private string _item_slug;

  public ExpiredItem() {
  }

  public int Expired_type
  {
    get
    {
      return _expired_type;
    }
    set
    {
      // Assigning any value, including 0, raises the flag, so Write will send it.
      __isset.expired_type = true;
      this._expired_type = value;
    }
  }

  public string Item_slug
  {
    get
    {
      return _item_slug;
    }
    set
    {
      __isset.item_slug = true;
      this._item_slug = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool expired_type;
    public bool item_slug;
  }

  /// <summary>
  /// Read does not reset fields first. A field missing from the stream keeps its earlier value, and
  /// one arriving with the wrong wire type is skipped.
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
            Expired_type = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Item_slug = iprot.ReadString();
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
    TStruct struc = new TStruct("ExpiredItem");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // No null check here: Expired_type is sent whenever flagged, even when it is 0.
    if (__isset.expired_type) {
      field.Name = "expired_type";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Expired_type);
      oprot.WriteFieldEnd();
    }
    // Assigning null to Item_slug raises the flag, but this check still keeps the field out.
    if (Item_slug != null && __isset.item_slug) {
      field.Name = "item_slug";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Item_slug);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// A null Item_slug appends nothing, so only its label appears.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("ExpiredItem(");
    sb.Append("Expired_type: ");
    sb.Append(Expired_type);
    sb.Append(",Item_slug: ");
    sb.Append(Item_slug);
    sb.Append(")");
    return sb.ToString();
  }

}
