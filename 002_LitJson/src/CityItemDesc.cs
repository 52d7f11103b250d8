/*
 * An item offered by a city building (e.g. a boost option), with its effects as JSON.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries a slug and a JSON effects string as a Thrift struct with two optional string fields, IDs
/// 1 and 2. Each setter raises the matching flag in __isset. Read fills fields through those
/// setters, so any field decoded from the wire counts as set. Write sends only fields that are both
/// flagged and non-null.
/// </summary>
[System.SerializableAttribute]
public class CityItemDesc : TBase
{
  private string _slug;
  private string _effects;

  public CityItemDesc() {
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

  public string Effects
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

  /// <summary>
  /// Flags that tell Write which fields to send. They are false on a new instance and nothing in
  /// this class clears them, so a field once assigned, even to null, keeps its flag.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool slug;
    public bool effects;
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
      // A known ID with the wrong wire type is skipped like an unknown ID, so the property keeps
      // whatever value it held before this Read.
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
          if (field.Type == TType.UTF8) {
            Effects = iprot.ReadString();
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
    TStruct struc = new TStruct("CityItemDesc");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A null string is left out even when flagged, so the reader then sees the field as absent.
    if (Slug != null && __isset.slug) {
      field.Name = "slug";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Slug);
      oprot.WriteFieldEnd();
    }
    if (Effects != null && __isset.effects) {
      field.Name = "effects";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Effects);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("CityItemDesc(");
    sb.Append("Slug: ");
    sb.Append(Slug);
    sb.Append(",Effects: ");
    sb.Append(Effects);
    sb.Append(")");
    return sb.ToString();
  }

}
