/*
 * Reports the rewards tied to the current step of one mission: a mission id, two 32-bit reward
 * amounts and one 64-bit amount. Each property setter raises its flag in Isset. Read decodes
 * fields 1 to 4 through those setters, and Write emits only the flagged ones, in id order,
 * followed by a stop marker. Field 4 is the only 64-bit value, so its wire type must be I64 on
 * both the writing and the reading side.
 */
using System;
using System.Text;
using Thrift.Protocol;
using Thrift.Transport;

[Serializable]
public class MissionRewardMessage: TBase
{
    private int _mission_id;
    private int _mission_curstep_reward_wampum;
    private int _mission_curstep_reward_money;
    /// <summary>
    /// Kept as long because Read and Write move field 4 as I64. Changing this type means changing
    /// both methods to match.
    /// </summary>
    private long _mission_curstep_reward_bounty;

    /// <summary>
    /// This field is public, so a flag can be cleared directly to keep its field out of the next
    /// Write. Clearing it leaves the stored value unchanged.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
        public bool mission_id;
        public bool mission_curstep_reward_wampum;
        public bool mission_curstep_reward_money;
        public bool mission_curstep_reward_bounty;
    }

    public int Mission_id
    {
        get
        {
            return _mission_id;
        }
        set
        {
            __isset.mission_id = true;
            this._mission_id = value;
        }
    }

    public int Mission_curstep_reward_wampum
    {
        get
        {
            return _mission_curstep_reward_wampum;
        }
        set
        {
            __isset.mission_curstep_reward_wampum = true;
            this._mission_curstep_reward_wampum = value;
        }
    }

    public int Mission_curstep_reward_money
    {
        get
        {
            return _mission_curstep_reward_money;
        }
        set
        {
            __isset.mission_curstep_reward_money = true;
            this._mission_curstep_reward_money = value;
        }
    }

    public long Mission_curstep_reward_bounty
    {
        get
        {
            return _mission_curstep_reward_bounty;
        }
        set
        {
            __isset.mission_curstep_reward_bounty = true;
            this._mission_curstep_reward_bounty = value;
        }
    }
    /// <summary>
    /// Only fields present on the wire are assigned. Absent fields keep their earlier values and
    /// flags, so a reused instance may mix old and new data. A repeated id keeps the last value
    /// read.
    /// </summary>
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
                    // Example: if a sender writes id 2 as I64, that field is skipped here, so
                    // Mission_curstep_reward_wampum stays 0 with its flag false.
                    if (field.Type == TType.I32) {
                        Mission_id = iprot.ReadI32();
                    } else { 
                        TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == TType.I32) {
                        Mission_curstep_reward_wampum = iprot.ReadI32();
                    } else { 
                        TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == TType.I32) {
                        Mission_curstep_reward_money = iprot.ReadI32();
                    } else { 
                        TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    // Only I64 is accepted for id 4. An I32 value under this id is skipped rather
                    // than widened, even though it would fit.
                    if (field.Type == TType.I64) {
                        Mission_curstep_reward_bounty = iprot.ReadI64();
                    } else { 
                        TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Unknown ids are skipped by their wire type, so decoding continues with the next
                // field header.
                default: 
                    TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
        TStruct struc = new TStruct("MissionRewardMessage");
        oprot.WriteStructBegin(struc);
        // One TField is reused for every field. Each block sets Name, Type and ID before writing,
        // so nothing carries over from the previous block.
        TField field = new TField();
        // Example: with Mission_id = 3 and Mission_curstep_reward_bounty = 5000000000 set, Write
        // emits field 1 as I32, field 4 as I64 and then stop. A value above 2147483647, like this
        // one, survives only because field 4 is 64-bit.
        if (__isset.mission_id) {
            field.Name = "mission_id";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(Mission_id);
            oprot.WriteFieldEnd();
        }
        if (__isset.mission_curstep_reward_wampum) {
            field.Name = "mission_curstep_reward_wampum";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(Mission_curstep_reward_wampum);
            oprot.WriteFieldEnd();
        }
        if (__isset.mission_curstep_reward_money) {
            field.Name = "mission_curstep_reward_money";
            field.Type = TType.I32;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(Mission_curstep_reward_money);
            oprot.WriteFieldEnd();
        }
        if (__isset.mission_curstep_reward_bounty) {
            field.Name = "mission_curstep_reward_bounty";
            field.Type = TType.I64;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteI64(Mission_curstep_reward_bounty);
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints all four values regardless of their flags, so an unset reward shows as 0, just like a
    /// real zero reward.
    /// </summary>
    public override string ToString() {
        StringBuilder __sb = new StringBuilder("MissionRewardMessage(");
  __sb.Append("Mission_id: ");
  __sb.Append(Mission_id);
  __sb.Append(",Mission_curstep_reward_wampum: ");
  __sb.Append(Mission_curstep_reward_wampum);
  __sb.Append(",Mission_curstep_reward_money: ");
  __sb.Append(Mission_curstep_reward_money);
  __sb.Append(",Mission_curstep_reward_bounty: ");
  __sb.Append(Mission_curstep_reward_bounty);
        __sb.Append(")");
        return __sb.ToString();
    }

}
