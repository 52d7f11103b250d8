/*
 * What one building has ready to collect: the product icon, its amount and production time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class BuildingCollectState : TBase
{
  /// <summary>
  /// Holds the product icon as a string, null until it is set or read.
  /// </summary>
  private string _icon;
  private int _value;
  private long _building_id;
  private string _slug;
  private int _producing_time;

  public BuildingCollectState() {
  }

  public string Icon
  {
    get
    {
      return _icon;
    }
    set
    {
      __isset.icon = true;
      this._icon = value;
    }
  }

  public int Value
  {
    get
    {
      return _value;
    }
    set
    {
      __isset.value = true;
      this._value = value;
    }
  }

  public long Building_id
  {
    get
    {
      return _building_id;
    }
    set
    {
      __isset.building_id = true;
      this._building_id = value;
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

  public int Producing_time
  {
    get
    {
      return _producing_time;
    }
    set
    {
      __isset.producing_time = true;
      this._producing_time = value;
    }
  }

  /// <summary>
  /// Holds five flags, one per field, each turned on by its setter. A field read with the wrong
  /// type keeps its flag off.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool icon;
    public bool value;
    public bool building_id;
    public bool slug;
    public bool producing_time;
  }

  /// <summary>
  /// Matches ids 1 to 5 to fields, each accepted only with its own tag: icon and slug as UTF8,
  /// amount and time as I32, building id as I64. On a mismatch the field is skipped and stays
  /// unset.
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
            Icon = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Value = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I64) {
            Building_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.UTF8) {
            Slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Producing_time = iprot.ReadI32();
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
    TStruct struc = new TStruct("BuildingCollectState");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Writes a string only when it is flagged and also non-null. The ints below go out whenever
    // flagged, so a Value set to 0 is still sent.
    if (Icon != null && __isset.icon) {
      field.Name = "icon";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Icon);
      oprot.WriteFieldEnd();
    }
    if (__isset.value) {
      field.Name = "value";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Value);
      oprot.WriteFieldEnd();
    }
    if (__isset.building_id) {
      field.Name = "building_id";
      field.Type = TType.I64;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Building_id);
      oprot.WriteFieldEnd();
    }
    // Applies the same rule to Slug: a null assigned through the setter is flagged but not
    // written.
    if (Slug != null && __isset.slug) {
      field.Name = "slug";
      field.Type = TType.UTF8;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Slug);
      oprot.WriteFieldEnd();
    }
    if (__isset.producing_time) {
      field.Name = "producing_time";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Producing_time);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints all five fields whatever their flags: an unset string appends nothing and an unset
  /// number shows 0. A state with only Slug "x" set prints "BuildingCollectState(Icon: ,Value:
  /// 0,Building_id: 0,Slug: x,Producing_time: 0)".
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("BuildingCollectState(");
    sb.Append("Icon: ");
    sb.Append(Icon);
    sb.Append(",Value: ");
    sb.Append(Value);
    sb.Append(",Building_id: ");
    sb.Append(Building_id);
    sb.Append(",Slug: ");
    sb.Append(Slug);
    sb.Append(",Producing_time: ");
    sb.Append(Producing_time);
    sb.Append(")");
    return sb.ToString();
  }

}
