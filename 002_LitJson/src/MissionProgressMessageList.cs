/*
 * The player's mission changes after an action: mission list, level-up and reward.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries three optional parts, a list of TMissionInfo entries, a LevelUpMessage and a
/// MissionRewardMessage, and moves them to and from a Thrift protocol. Absence is tracked per part
/// in __isset, not by null alone.
/// </summary>
[System.SerializableAttribute]
public class MissionProgressMessageList : TBase
{
  private List<TMissionInfo> _mission_list;
  private LevelUpMessage _level_info;
  private MissionRewardMessage _mission_reward;

  public MissionProgressMessageList() {
  }

  /// <summary>
  /// Any assignment through this setter marks the list as set, even an assignment of null. Write
  /// still leaves a null list out, so the flag and the value must both be present for field 1 to be
  /// sent.
  /// </summary>
  public List<TMissionInfo> Mission_list
  {
    get
    {
      return _mission_list;
    }
    set
    {
      __isset.mission_list = true;
      this._mission_list = value;
    }
  }

  public LevelUpMessage Level_info
  {
    get
    {
      return _level_info;
    }
    set
    {
      __isset.level_info = true;
      this._level_info = value;
    }
  }

  public MissionRewardMessage Mission_reward
  {
    get
    {
      return _mission_reward;
    }
    set
    {
      __isset.mission_reward = true;
      this._mission_reward = value;
    }
  }

  /// <summary>
  /// Holds one flag per field. The property setters raise a flag, whether called directly or from
  /// Read, and nothing in this class lowers one. Write sends only fields whose flag is raised and
  /// whose value is non-null.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool mission_list;
    public bool level_info;
    public bool mission_reward;
  }

  /// <summary>
  /// Reads field headers until the Stop marker. An unknown ID is skipped, and so is a known ID that
  /// arrives with the wrong wire type. Nothing is reset first, so on a reused instance any field
  /// missing from the input keeps its earlier value and flag.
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
          if (field.Type == TType.List) {
            {
              // A new list replaces any earlier one before elements are added, so a repeated field
              // 1 does not append to the previous list. A header with count 0 leaves an empty list
              // whose flag is set.
              Mission_list = new List<TMissionInfo>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TMissionInfo _elem3;
                // Each element is a fresh TMissionInfo that reads its own nested struct from the
                // stream. The loop must run exactly Count times to stay aligned with the next
                // field header.
                _elem3 = new TMissionInfo();
                _elem3.Read(iprot);
                Mission_list.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            // Skipping the whole value keeps the stream positioned at the next field header, so a
            // type mismatch does not derail the rest of the read.
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            Level_info = new LevelUpMessage();
            Level_info.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Struct) {
            Mission_reward = new MissionRewardMessage();
            Mission_reward.Read(iprot);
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
  /// Emits fields in ID order 1, 2, 3 and then the Stop marker that Read waits for. One TField
  /// object is reused and refilled before each header.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("MissionProgressMessageList");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Mission_list != null && __isset.mission_list) {
      field.Name = "mission_list";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header declares struct elements and the count as it is at this moment. The foreach
        // must write exactly that many elements; changing the list during the loop makes the List
        // enumerator throw.
        oprot.WriteListBegin(new TList(TType.Struct, Mission_list.Count));
        foreach (TMissionInfo _iter4 in Mission_list)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Level_info != null && __isset.level_info) {
      field.Name = "level_info";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Level_info.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Mission_reward != null && __isset.mission_reward) {
      field.Name = "mission_reward";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      Mission_reward.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("MissionProgressMessageList(");
    sb.Append("Mission_list: ");
    // Append(object) calls List's ToString, which yields the type name rather than the elements.
    sb.Append(Mission_list);
    sb.Append(",Level_info: ");
    sb.Append(Level_info== null ? "<null>" : Level_info.ToString());
    sb.Append(",Mission_reward: ");
    sb.Append(Mission_reward== null ? "<null>" : Mission_reward.ToString());
    sb.Append(")");
    return sb.ToString();
  }

}
