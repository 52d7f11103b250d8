/*
 * The products ready to collect, building by building.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class BuildingCollectReadyMessageResponseMessage : TBase
{
  /// <summary>
  /// Holds the list of states, null until it is set or read. An empty list is still written, with
  /// count 0, while a null one is left out.
  /// </summary>
  private List<BuildingCollectState> _building_collect_states;

  public BuildingCollectReadyMessageResponseMessage() {
  }

  public List<BuildingCollectState> Building_collect_states
  {
    get
    {
      return _building_collect_states;
    }
    set
    {
      __isset.building_collect_states = true;
      this._building_collect_states = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool building_collect_states;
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
              // Replaces the list with a new one on each read of field 1 rather than adding to it.
              // If the field came twice, only the second list would remain.
              Building_collect_states = new List<BuildingCollectState>();
              TList _list1 = iprot.ReadListBegin();
              // Takes the loop count from the list header. The header's element type is not
              // checked: every element is read as a whole BuildingCollectState.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                BuildingCollectState _elem3;
                _elem3 = new BuildingCollectState();
                _elem3.Read(iprot);
                Building_collect_states.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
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
    TStruct struc = new TStruct("BuildingCollectReadyMessageResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Skips a null list even when its flag is on, since the list has to be walked to be written.
    if (Building_collect_states != null && __isset.building_collect_states) {
      field.Name = "building_collect_states";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // Writes the header with the Struct type and the list's count, then loops over the same
        // list, so the count matches the structs that follow. For three states this is a header of
        // 3, then three structs.
        oprot.WriteListBegin(new TList(TType.Struct, Building_collect_states.Count));
        foreach (BuildingCollectState _iter4 in Building_collect_states)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("BuildingCollectReadyMessageResponseMessage(");
    sb.Append("Building_collect_states: ");
    // Appends the list object itself, so the text holds what List's ToString gives (its type name
    // in .NET), not each state.
    sb.Append(Building_collect_states);
    sb.Append(")");
    return sb.ToString();
  }

}
