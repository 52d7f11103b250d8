/*
 * A mission rank-up: the new rank and its rewards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Holds a TMissionRankInfo and three 32-bit reward amounts, each optional on the wire with its own
/// presence flag in __isset.
/// </summary>
[System.SerializableAttribute]
public class MissionRankUpRewardMessage : TBase
{
  private TMissionRankInfo _rank_info;
  private int _rankup_reward_bounty;
  private int _rankup_reward_money;
  private int _rankup_reward_wampum;

  public MissionRankUpRewardMessage() {
  }

  /// <summary>
  /// Assigning here marks field 1 as set. Write also needs a non-null value before it sends the
  /// field.
  /// </summary>
  public TMissionRankInfo Rank_info
  {
    get
    {
      return _rank_info;
    }
    set
    {
      __isset.rank_info = true;
      this._rank_info = value;
    }
  }

  /// <summary>
  /// An int cannot be null, so the flag alone decides whether Write sends this value. An explicitly
  /// assigned 0 is sent, while a 0 that was never assigned is not.
  /// </summary>
  public int Rankup_reward_bounty
  {
    get
    {
      return _rankup_reward_bounty;
    }
    set
    {
      __isset.rankup_reward_bounty = true;
      this._rankup_reward_bounty = value;
    }
  }

  public int Rankup_reward_money
  {
    get
    {
      return _rankup_reward_money;
    }
    set
    {
      __isset.rankup_reward_money = true;
      this._rankup_reward_money = value;
    }
  }

  public int Rankup_reward_wampum
  {
    get
    {
      return _rankup_reward_wampum;
    }
    set
    {
      __isset.rankup_reward_wampum = true;
      this._rankup_reward_wampum = value;
    }
  }

  /// <summary>
  /// The flags start false and are raised only by the setters, including the calls made from Read.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool rank_info;
    public bool rankup_reward_bounty;
    public bool rankup_reward_money;
    public bool rankup_reward_wampum;
  }

  /// <summary>
  /// Field 1 is accepted only as a struct, and fields 2 to 4 only as I32. For example, if field 3
  /// arrives as a string, it is skipped and Rankup_reward_money stays 0 with its flag false.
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
          if (field.Type == TType.Struct) {
            // A fresh TMissionRankInfo replaces any earlier one and reads its nested struct from
            // the stream before the next field header.
            Rank_info = new TMissionRankInfo();
            Rank_info.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Rankup_reward_bounty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Rankup_reward_money = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Rankup_reward_wampum = iprot.ReadI32();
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
  /// Example: after only Rankup_reward_bounty = 50 is set, the output holds field 2 with 50
  /// followed by Stop. Fields 1, 3 and 4 are absent rather than zero.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("MissionRankUpRewardMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Rank_info != null && __isset.rank_info) {
      field.Name = "rank_info";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Rank_info.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // The int fields have no null check, only the flag check, because a value type is always
    // present.
    if (__isset.rankup_reward_bounty) {
      field.Name = "rankup_reward_bounty";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Rankup_reward_bounty);
      oprot.WriteFieldEnd();
    }
    if (__isset.rankup_reward_money) {
      field.Name = "rankup_reward_money";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Rankup_reward_money);
      oprot.WriteFieldEnd();
    }
    if (__isset.rankup_reward_wampum) {
      field.Name = "rankup_reward_wampum";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Rankup_reward_wampum);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// The ints are printed whether or not they were set, so an unset amount and an explicit 0 look
  /// the same here.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("MissionRankUpRewardMessage(");
    sb.Append("Rank_info: ");
    sb.Append(Rank_info== null ? "<null>" : Rank_info.ToString());
    sb.Append(",Rankup_reward_bounty: ");
    sb.Append(Rankup_reward_bounty);
    sb.Append(",Rankup_reward_money: ");
    sb.Append(Rankup_reward_money);
    sb.Append(",Rankup_reward_wampum: ");
    sb.Append(Rankup_reward_wampum);
    sb.Append(")");
    return sb.ToString();
  }

}
