/*
 * An item a player holds or is given: its slug, quantity and effects.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Holds three value fields (Qty, Apply_interval, Is_passive) and two reference fields (Slug,
/// Effects). Only the reference fields can be flagged yet omitted by Write, which happens when they
/// are null.
/// </summary>
[System.SerializableAttribute]
public class TItemDesc : TBase
{
  private string _slug;
  private int _qty;
  private double _apply_interval;
  private bool _is_passive;
  /// <summary>
  /// The setter keeps the caller's array reference, so changing that array afterwards changes what
  /// Write later sends.
  /// </summary>
  private byte[] _effects;

  public TItemDesc() {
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

  public double Apply_interval
  {
    get
    {
      return _apply_interval;
    }
    set
    {
      __isset.apply_interval = true;
      this._apply_interval = value;
    }
  }

  public bool Is_passive
  {
    get
    {
      return _is_passive;
    }
    set
    {
      __isset.is_passive = true;
      this._is_passive = value;
    }
  }

  public byte[] Effects
  {
    get
    {
      return _effects;
    }
    set
    {
      __isset.effects = true;
      this._effects = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool slug;
    public bool qty;
    public bool apply_interval;
    public bool is_passive;
    public bool effects;
  }

  /// <summary>
  /// Same field loop as the other structs here: each of IDs 1 to 5 is accepted only with its own
  /// tag, everything else is skipped, and fields that do not arrive keep their current values.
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
          // A value sent with an integer tag is skipped rather than converted, so Apply_interval
          // stays as it was.
          if (field.Type == TType.Double) {
            Apply_interval = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Bool) {
            Is_passive = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          // Bytes travel under the String tag while text uses UTF8. If field 5 is sent under UTF8,
          // it falls to the skip below and Effects stays unset.
          if (field.Type == TType.String) {
            Effects = iprot.ReadBinary();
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
    TStruct struc = new TStruct("TItemDesc");
    oprot.WriteStructBegin(struc);
    // The field header is filled in anew for each block; its ID and Type must match the case and
    // tag that Read checks for the same field.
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
    if (__isset.apply_interval) {
      field.Name = "apply_interval";
      field.Type = TType.Double;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Apply_interval);
      oprot.WriteFieldEnd();
    }
    if (__isset.is_passive) {
      field.Name = "is_passive";
      field.Type = TType.Bool;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_passive);
      oprot.WriteFieldEnd();
    }
    // An empty array is non-null, so it is still written, as a zero-length value; only null or an
    // unset flag leaves the field out.
    if (Effects != null && __isset.effects) {
      field.Name = "effects";
      field.Type = TType.String;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Effects);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Values print regardless of flags. Effects goes through Append(object), which prints the
  /// array's type name rather than its bytes, and Apply_interval is formatted with the current
  /// culture.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("TItemDesc(");
    sb.Append("Slug: ");
    sb.Append(Slug);
    sb.Append(",Qty: ");
    sb.Append(Qty);
    sb.Append(",Apply_interval: ");
    sb.Append(Apply_interval);
    sb.Append(",Is_passive: ");
    sb.Append(Is_passive);
    sb.Append(",Effects: ");
    sb.Append(Effects);
    sb.Append(")");
    return sb.ToString();
  }

}
