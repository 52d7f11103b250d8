/*
 * What reselecting the boost of a gang building requires, and the boosts it offers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries a gang building's id, its requirements as a list of strings, a slug, a boost-items
/// string and a list of CityItemDesc options, and moves all five over a Thrift protocol through
/// Read and Write.
/// </summary>
[System.SerializableAttribute]
public class GangBuildingReselectRequirementsMessageResponseMessage : TBase
{
  /// <summary>
  /// Starts at 0; since a long cannot be null, Write decides whether to send it from the __isset
  /// flag alone.
  /// </summary>
  private long _building_id;
  private List<string> _json_requirements;
  private string _slug;
  private string _boost_items;
  /// <summary>
  /// Each CityItemDesc reads and writes itself, so on the wire this list holds one nested struct
  /// per element.
  /// </summary>
  private List<CityItemDesc> _boost_options;

  public GangBuildingReselectRequirementsMessageResponseMessage() {
  }

  public long Building_id
  {
    get
    {
      return _building_id;
    }
    set
    {
      // Every setter raises its __isset flag before storing the value, and Write checks these
      // flags, so a value placed straight into a backing field would not be sent.
      __isset.building_id = true;
      this._building_id = value;
    }
  }

  public List<string> Json_requirements
  {
    get
    {
      return _json_requirements;
    }
    set
    {
      __isset.json_requirements = true;
      this._json_requirements = value;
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

  public string Boost_items
  {
    get
    {
      return _boost_items;
    }
    set
    {
      __isset.boost_items = true;
      this._boost_items = value;
    }
  }

  public List<CityItemDesc> Boost_options
  {
    get
    {
      return _boost_options;
    }
    set
    {
      __isset.boost_options = true;
      this._boost_options = value;
    }
  }

  /// <summary>
  /// Holds one flag per field; Read assigns through the properties, so after Read a raised flag
  /// shows that the field arrived in the stream.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool building_id;
    public bool json_requirements;
    public bool slug;
    public bool boost_items;
    public bool boost_options;
  }

  /// <summary>
  /// Fields that are absent from the stream keep whatever this object held before, because Read
  /// never clears them.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    // Reads field headers until the Stop marker; fields may come in any order, and each one is
    // matched first by ID and then by wire type.
    while (true)
    {
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I64) {
            Building_id = iprot.ReadI64();
          } else { 
            // A known ID with an unexpected wire type is skipped whole rather than misread,
            // leaving the old value and flag in place.
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              // The list is rebuilt on every read of this ID, so a repeated field replaces earlier
              // elements; a header count of 3 makes the loop read exactly three strings.
              Json_requirements = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3;
                _elem3 = iprot.ReadString();
                Json_requirements.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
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
          if (field.Type == TType.UTF8) {
            Boost_items = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.List) {
            {
              Boost_options = new List<CityItemDesc>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                CityItemDesc _elem6;
                _elem6 = new CityItemDesc();
                // Each element consumes its own struct from the stream, so its Read must finish
                // before the loop reads the next element.
                _elem6.Read(iprot);
                Boost_options.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped together with their nested content, so a peer that sends extra
        // fields can still be read.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes the set fields in ID order, 1 to 5, reusing one TField header object for each of them.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("GangBuildingReselectRequirementsMessageResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Sent whenever the flag is raised, even when the id is 0.
    if (__isset.building_id) {
      field.Name = "building_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Building_id);
      oprot.WriteFieldEnd();
    }
    // Reference fields need a raised flag and a non-null value, so assigning null marks the field
    // set but sends nothing.
    if (Json_requirements != null && __isset.json_requirements) {
      field.Name = "json_requirements";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.UTF8, Json_requirements.Count));
        foreach (string _iter7 in Json_requirements)
        {
          oprot.WriteString(_iter7);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Slug != null && __isset.slug) {
      field.Name = "slug";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Slug);
      oprot.WriteFieldEnd();
    }
    if (Boost_items != null && __isset.boost_items) {
      field.Name = "boost_items";
      field.Type = TType.UTF8;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Boost_items);
      oprot.WriteFieldEnd();
    }
    if (Boost_options != null && __isset.boost_options) {
      field.Name = "boost_options";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        // The list header states the element type and count before any element, so the list must
        // not change while this loop runs.
        oprot.WriteListBegin(new TList(TType.Struct, Boost_options.Count));
        foreach (CityItemDesc _iter8 in Boost_options)
        {
          _iter8.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // The Stop marker is what ends the reading loop on the other side.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("GangBuildingReselectRequirementsMessageResponseMessage(");
    sb.Append("Building_id: ");
    sb.Append(Building_id);
    sb.Append(",Json_requirements: ");
    // A List is appended as an object, and List<T>.ToString gives its type name, so neither this
    // list nor Boost_options shows its elements.
    sb.Append(Json_requirements);
    sb.Append(",Slug: ");
    sb.Append(Slug);
    sb.Append(",Boost_items: ");
    sb.Append(Boost_items);
    sb.Append(",Boost_options: ");
    sb.Append(Boost_options);
    sb.Append(")");
    return sb.ToString();
  }

}
