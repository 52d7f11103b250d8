/*
 * Holds the server's reply to an auto-complete request as four nested Thrift structs: the mission
 * list, step progress, rank-up rewards and rank info. Each property setter raises its flag in
 * Isset. Read builds each nested object and hands the same protocol to that object's Read, so the
 * nested struct consumes its own bytes before this loop continues. Write emits only fields that
 * are both flagged and non-null, as ids 1 to 4 in order, then a stop marker. Any field may be
 * absent from a reply, so users of this object should expect nulls.
 */
using System;
using System.Text;
using Thrift.Protocol;
using Thrift.Transport;

[Serializable]
public class MissionAutoCompleteResponseMessage: TBase
{
    private GetMissionInfoListResponseMessage _mission_list;
    private MissionProgressMessageList _mission_progress;
    private MissionRankUpRewardMessage _mission_rankup_reward;
    private TMissionRankInfo _mission_rank_info;

    /// <summary>
    /// A raised flag alone does not put a field on the wire. Setting a property to null raises its
    /// flag, but Write still leaves that field out because of its null check.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
        public bool mission_list;
        public bool mission_progress;
        public bool mission_rankup_reward;
        public bool mission_rank_info;
    }

    public GetMissionInfoListResponseMessage Mission_list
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

    public MissionProgressMessageList Mission_progress
    {
        get
        {
            return _mission_progress;
        }
        set
        {
            __isset.mission_progress = true;
            this._mission_progress = value;
        }
    }

    public MissionRankUpRewardMessage Mission_rankup_reward
    {
        get
        {
            return _mission_rankup_reward;
        }
        set
        {
            __isset.mission_rankup_reward = true;
            this._mission_rankup_reward = value;
        }
    }

    public TMissionRankInfo Mission_rank_info
    {
        get
        {
            return _mission_rank_info;
        }
        set
        {
            __isset.mission_rank_info = true;
            this._mission_rank_info = value;
        }
    }
    public void Read (Thrift.Protocol.TProtocol iprot)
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
                    // The new object is assigned through the property before its Read runs. As a
                    // result, the flag is already true even if the nested Read throws partway, and
                    // the property then points at a partly filled object.
                    if (field.Type == TType.Struct) {
                        Mission_list = new GetMissionInfoListResponseMessage();
                        // The nested Read consumes the whole struct body, leaving the stream at
                        // this struct's field end and next field header.
                        Mission_list.Read(iprot);
                    } else { 
                        TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    // If id 2 appears twice, a new object replaces the first one, so only the last
                    // occurrence survives.
                    if (field.Type == TType.Struct) {
                        Mission_progress = new MissionProgressMessageList();
                        Mission_progress.Read(iprot);
                    } else { 
                        TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == TType.Struct) {
                        Mission_rankup_reward = new MissionRankUpRewardMessage();
                        Mission_rankup_reward.Read(iprot);
                    } else { 
                        TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == TType.Struct) {
                        Mission_rank_info = new TMissionRankInfo();
                        Mission_rank_info.Read(iprot);
                    } else { 
                        TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Unknown ids and mismatched types are skipped by type, so a nested value of any
                // shape is stepped over without being parsed.
                default: 
                    TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    /// <summary>
    /// Fields are written in ascending id order. Read does not depend on that order, since it
    /// dispatches on each id as it arrives.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
        TStruct struc = new TStruct("MissionAutoCompleteResponseMessage");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Example: if Mission_list was set to null, its flag is true but its value is null, so
        // field 1 is skipped. If only Mission_rank_info is set, the output is field 4 followed by
        // stop.
        if (Mission_list != null && __isset.mission_list) {
            field.Name = "mission_list";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            // The nested object's Write produces the field body, which sits between this field's
            // begin and end markers.
            Mission_list.Write(oprot);
            oprot.WriteFieldEnd();
        }
        if (Mission_progress != null && __isset.mission_progress) {
            field.Name = "mission_progress";
            field.Type = TType.Struct;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            Mission_progress.Write(oprot);
            oprot.WriteFieldEnd();
        }
        if (Mission_rankup_reward != null && __isset.mission_rankup_reward) {
            field.Name = "mission_rankup_reward";
            field.Type = TType.Struct;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            Mission_rankup_reward.Write(oprot);
            oprot.WriteFieldEnd();
        }
        if (Mission_rank_info != null && __isset.mission_rank_info) {
            field.Name = "mission_rank_info";
            field.Type = TType.Struct;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            Mission_rank_info.Write(oprot);
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints each nested object through its own ToString, and prints &lt;null&gt; for a null
    /// field. The flags are not consulted, so an unset field and a field explicitly set to null
    /// look the same here.
    /// </summary>
    public override string ToString() {
        StringBuilder __sb = new StringBuilder("MissionAutoCompleteResponseMessage(");
  __sb.Append("Mission_list: ");
  __sb.Append(Mission_list== null ? "<null>" : Mission_list.ToString());
  __sb.Append(",Mission_progress: ");
  __sb.Append(Mission_progress== null ? "<null>" : Mission_progress.ToString());
  __sb.Append(",Mission_rankup_reward: ");
  __sb.Append(Mission_rankup_reward== null ? "<null>" : Mission_rankup_reward.ToString());
  __sb.Append(",Mission_rank_info: ");
  __sb.Append(Mission_rank_info== null ? "<null>" : Mission_rank_info.ToString());
        __sb.Append(")");
        return __sb.ToString();
    }
}
