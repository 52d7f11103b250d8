/*
 * A player's whole city: every building's state and the city totals.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Combines a list of building states (field 1), a CityState with the totals (field 2) and a flag
/// string (field 3) in one Thrift struct. Read decodes the list element by element and reads the
/// totals by calling CityState.Read on the same protocol, so nested structs are consumed inline
/// from one stream. Write mirrors this by calling each element's Write and the totals' Write.
/// Setters flag fields in __isset, and Write sends a field only when it is flagged and non-null.
/// </summary>
[System.SerializableAttribute]
public class CityStateMessageResponseMessage : TBase
{
  private List<CityBuildingState> _buildings_states;
  private CityState _city_state;
  private string _flag;

  public CityStateMessageResponseMessage() {
  }

  public List<CityBuildingState> Buildings_states
  {
    get
    {
      return _buildings_states;
    }
    set
    {
      __isset.buildings_states = true;
      this._buildings_states = value;
    }
  }

  public CityState City_state
  {
    get
    {
      return _city_state;
    }
    set
    {
      __isset.city_state = true;
      this._city_state = value;
    }
  }

  public string Flag
  {
    get
    {
      return _flag;
    }
    set
    {
      __isset.flag = true;
      this._flag = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool buildings_states;
    public bool city_state;
    public bool flag;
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
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.List) {
            {
              // Each Read replaces any earlier list with a new one, so elements are never appended
              // to a list left from a previous message.
              Buildings_states = new List<CityBuildingState>();
              TList _list1 = iprot.ReadListBegin();
              // The loop count comes from the list header. Each element is a fresh
              // CityBuildingState that reads its own fields up to its Stop marker before the next
              // element begins.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                CityBuildingState _elem3;
                _elem3 = new CityBuildingState();
                _elem3.Read(iprot);
                Buildings_states.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            City_state = new CityState();
            City_state.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            Flag = iprot.ReadString();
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
    TStruct struc = new TStruct("CityStateMessageResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Buildings_states != null && __isset.buildings_states) {
      field.Name = "buildings_states";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header declares Struct elements and the current Count. For example, three buildings
        // write a header with count 3 followed by three nested structs, and an empty list still
        // writes a header with count 0.
        oprot.WriteListBegin(new TList(TType.Struct, Buildings_states.Count));
        foreach (CityBuildingState _iter4 in Buildings_states)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (City_state != null && __isset.city_state) {
      field.Name = "city_state";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      City_state.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Flag != null && __isset.flag) {
      field.Name = "flag";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Flag);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("CityStateMessageResponseMessage(");
    sb.Append("Buildings_states: ");
    // Appending the list object prints its type name, not its elements. The totals use an explicit
    // null check, so a missing CityState shows as "<null>".
    sb.Append(Buildings_states);
    sb.Append(",City_state: ");
    sb.Append(City_state== null ? "<null>" : City_state.ToString());
    sb.Append(",Flag: ");
    sb.Append(Flag);
    sb.Append(")");
    return sb.ToString();
  }

}
