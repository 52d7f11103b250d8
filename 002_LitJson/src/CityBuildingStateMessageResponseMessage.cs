/*
 * The state of one city building and the city totals.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A Thrift struct holding two nested structs, CityState with id 1 and CityBuildingState with id 2,
/// plus a UTF8 Flag with id 3. All three are references, so Write requires each to be both flagged
/// and non-null.
/// </summary>
[System.SerializableAttribute]
public class CityBuildingStateMessageResponseMessage : TBase
{
  private CityState _city_state;
  private CityBuildingState _building_state;
  private string _flag;

  public CityBuildingStateMessageResponseMessage() {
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

  public CityBuildingState Building_state
  {
    get
    {
      return _building_state;
    }
    set
    {
      __isset.building_state = true;
      this._building_state = value;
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

  /// <summary>
  /// New instances start with all three flags false. Assigning any property, even to null, raises
  /// its flag.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool city_state;
    public bool building_state;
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
          if (field.Type == TType.Struct) {
            // A fresh CityState is made for each occurrence. Its own Read consumes the nested
            // struct up to its stop marker, so the outer loop resumes at the next field.
            City_state = new CityState();
            City_state.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            // Works like the city case. Any previous Building_state object is replaced, not merged
            // into.
            Building_state = new CityBuildingState();
            Building_state.Read(iprot);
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

  /// <summary>
  /// Fields go out in id order, then the stop marker that ends the reading loop on the other side.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("CityBuildingStateMessageResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (City_state != null && __isset.city_state) {
      field.Name = "city_state";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // The nested Write emits its own struct begin, fields and stop marker between this field's
      // begin and end calls.
      City_state.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Building_state != null && __isset.building_state) {
      field.Name = "building_state";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Building_state.Write(oprot);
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
    StringBuilder sb = new StringBuilder("CityBuildingStateMessageResponseMessage(");
    sb.Append("City_state: ");
    // Nested states print through their own ToString, or as <null>. CityBuildingState's version
    // lists all of its fields, so this output can be long.
    sb.Append(City_state== null ? "<null>" : City_state.ToString());
    sb.Append(",Building_state: ");
    sb.Append(Building_state== null ? "<null>" : Building_state.ToString());
    sb.Append(",Flag: ");
    sb.Append(Flag);
    sb.Append(")");
    return sb.ToString();
  }

}
