/*
 * The player's city totals: diamonds, resources, workers and the unlocked layer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Holds six 32-bit city counters as a Thrift struct, with field IDs 1 to 6 in the order the
/// properties are declared. Assigning a property sets its __isset flag, and Read assigns through
/// the setters, so each counter that arrives on the wire becomes flagged. Write sends a counter
/// only if its flag is set. A counter set to 0 therefore goes out as 0. One never assigned is
/// omitted; on the other side it reads back as the int default of 0 with its flag still false.
/// </summary>
[System.SerializableAttribute]
public class CityState : TBase
{
  private int _diamonds;
  private int _layer_level;
  private int _workers;
  private int _creds;
  private int _products;
  private int _followers;

  public CityState() {
  }

  public int Diamonds
  {
    get
    {
      return _diamonds;
    }
    set
    {
      __isset.diamonds = true;
      this._diamonds = value;
    }
  }

  public int Layer_level
  {
    get
    {
      return _layer_level;
    }
    set
    {
      __isset.layer_level = true;
      this._layer_level = value;
    }
  }

  public int Workers
  {
    get
    {
      return _workers;
    }
    set
    {
      __isset.workers = true;
      this._workers = value;
    }
  }

  public int Creds
  {
    get
    {
      return _creds;
    }
    set
    {
      __isset.creds = true;
      this._creds = value;
    }
  }

  public int Products
  {
    get
    {
      return _products;
    }
    set
    {
      __isset.products = true;
      this._products = value;
    }
  }

  public int Followers
  {
    get
    {
      return _followers;
    }
    set
    {
      __isset.followers = true;
      this._followers = value;
    }
  }

  /// <summary>
  /// Presence flags, one per counter. Only the property setters in this class set them to true, and
  /// nothing here resets them.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool diamonds;
    public bool layer_level;
    public bool workers;
    public bool creds;
    public bool products;
    public bool followers;
  }

  /// <summary>
  /// Reads fields until the Stop marker; fields may come in any order and may be missing. A reused
  /// instance is not reset first, so counters absent from the input keep their earlier values and
  /// flags.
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
      // Each ID is accepted only with type I32. For example, field 3 arriving as I64 is skipped
      // whole and Workers is left unchanged. Any other ID is skipped by the default branch.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I32) {
            Diamonds = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Layer_level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Workers = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Creds = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Products = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Followers = iprot.ReadI32();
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
  /// One TField is refilled for each flagged counter, and counters are written in ID order 1 to 6.
  /// No null checks are needed because every member is an int.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("CityState");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.diamonds) {
      field.Name = "diamonds";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Diamonds);
      oprot.WriteFieldEnd();
    }
    if (__isset.layer_level) {
      field.Name = "layer_level";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Layer_level);
      oprot.WriteFieldEnd();
    }
    if (__isset.workers) {
      field.Name = "workers";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Workers);
      oprot.WriteFieldEnd();
    }
    if (__isset.creds) {
      field.Name = "creds";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Creds);
      oprot.WriteFieldEnd();
    }
    if (__isset.products) {
      field.Name = "products";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Products);
      oprot.WriteFieldEnd();
    }
    if (__isset.followers) {
      field.Name = "followers";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Followers);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints the current values whether or not they are flagged, so an unset counter shows as 0.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("CityState(");
    sb.Append("Diamonds: ");
    sb.Append(Diamonds);
    sb.Append(",Layer_level: ");
    sb.Append(Layer_level);
    sb.Append(",Workers: ");
    sb.Append(Workers);
    sb.Append(",Creds: ");
    sb.Append(Creds);
    sb.Append(",Products: ");
    sb.Append(Products);
    sb.Append(",Followers: ");
    sb.Append(Followers);
    sb.Append(")");
    return sb.ToString();
  }

}
