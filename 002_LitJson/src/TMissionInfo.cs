/*
 * One mission slot of the player: its state, current step, boss and rewards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Seventeen optional fields describe one mission: ids and slot, state and step enums, step and
/// image texts, two 64-bit times, a nested boss struct, and reward and autocomplete amounts. Every
/// property setter flags its field, and Write sends only flagged ones.
/// </summary>
[System.SerializableAttribute]
public class TMissionInfo : TBase
{
  private int _mission_id;
  /// <summary>
  /// Mission_slot is a separate field from Mission_id; nothing here ties one to the other or checks
  /// either range.
  /// </summary>
  private int _mission_slot;
  private string _boss_name;
  /// <summary>
  /// Both enums are held as enums here but travel as I32. Read casts the integer back without
  /// validation, so a number with no enum member still loads and is written back as the same
  /// number.
  /// </summary>
  private MissionState _mission_state;
  private MissionStepType _mission_step_type;
  /// <summary>
  /// The four step and image texts below are independent strings. Any of them can be null, and a
  /// null one is never written even if flagged.
  /// </summary>
  private string _mission_step_desc;
  private string _mission_step_progress_desc;
  private string _pre_mission_step_desc;
  private string _mission_boss_img_slug;
  /// <summary>
  /// The two times are 64-bit values passed through unchanged; nothing here compares them with a
  /// clock or with each other.
  /// </summary>
  private long _mission_activate_count_time;
  private long _mission_expire_count_time;
  /// <summary>
  /// The nested boss struct is held by reference, so changes made through the returned object show
  /// up in this struct's Write.
  /// </summary>
  private TMissionBossDesc _mission_boss_desc;
  private int _mission_reward_exp;
  private int _mission_reward_money;
  private int _mission_reward_wampum;
  /// <summary>
  /// These are two separate autocomplete amounts, fields 16 and 17; nothing here checks them
  /// against each other or against the rewards.
  /// </summary>
  private int _autocomplete_wampum_step1;
  private int _autocomplete_wampum_step2;

  /// <summary>
  /// The constructor sets nothing, so every value starts at its type default and every flag starts
  /// false.
  /// </summary>
  public TMissionInfo() {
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

  public int Mission_slot
  {
    get
    {
      return _mission_slot;
    }
    set
    {
      __isset.mission_slot = true;
      this._mission_slot = value;
    }
  }

  /// <summary>
  /// Boss_name is its own field, number 3, and is not read from or kept in step with
  /// Mission_boss_desc.Name.
  /// </summary>
  public string Boss_name
  {
    get
    {
      return _boss_name;
    }
    set
    {
      __isset.boss_name = true;
      this._boss_name = value;
    }
  }

  public MissionState Mission_state
  {
    get
    {
      return _mission_state;
    }
    set
    {
      __isset.mission_state = true;
      this._mission_state = value;
    }
  }

  public MissionStepType Mission_step_type
  {
    get
    {
      return _mission_step_type;
    }
    set
    {
      __isset.mission_step_type = true;
      this._mission_step_type = value;
    }
  }

  public string Mission_step_desc
  {
    get
    {
      return _mission_step_desc;
    }
    set
    {
      __isset.mission_step_desc = true;
      this._mission_step_desc = value;
    }
  }

  public string Mission_step_progress_desc
  {
    get
    {
      return _mission_step_progress_desc;
    }
    set
    {
      __isset.mission_step_progress_desc = true;
      this._mission_step_progress_desc = value;
    }
  }

  public string Pre_mission_step_desc
  {
    get
    {
      return _pre_mission_step_desc;
    }
    set
    {
      __isset.pre_mission_step_desc = true;
      this._pre_mission_step_desc = value;
    }
  }

  public string Mission_boss_img_slug
  {
    get
    {
      return _mission_boss_img_slug;
    }
    set
    {
      __isset.mission_boss_img_slug = true;
      this._mission_boss_img_slug = value;
    }
  }

  public long Mission_activate_count_time
  {
    get
    {
      return _mission_activate_count_time;
    }
    set
    {
      __isset.mission_activate_count_time = true;
      this._mission_activate_count_time = value;
    }
  }

  public long Mission_expire_count_time
  {
    get
    {
      return _mission_expire_count_time;
    }
    set
    {
      __isset.mission_expire_count_time = true;
      this._mission_expire_count_time = value;
    }
  }

  public TMissionBossDesc Mission_boss_desc
  {
    get
    {
      return _mission_boss_desc;
    }
    set
    {
      // Assigning null here still flags field 12; Write then leaves it out because of its null
      // check.
      __isset.mission_boss_desc = true;
      this._mission_boss_desc = value;
    }
  }

  public int Mission_reward_exp
  {
    get
    {
      return _mission_reward_exp;
    }
    set
    {
      __isset.mission_reward_exp = true;
      this._mission_reward_exp = value;
    }
  }

  public int Mission_reward_money
  {
    get
    {
      return _mission_reward_money;
    }
    set
    {
      __isset.mission_reward_money = true;
      this._mission_reward_money = value;
    }
  }

  public int Mission_reward_wampum
  {
    get
    {
      return _mission_reward_wampum;
    }
    set
    {
      __isset.mission_reward_wampum = true;
      this._mission_reward_wampum = value;
    }
  }

  public int Autocomplete_wampum_step1
  {
    get
    {
      return _autocomplete_wampum_step1;
    }
    set
    {
      __isset.autocomplete_wampum_step1 = true;
      this._autocomplete_wampum_step1 = value;
    }
  }

  public int Autocomplete_wampum_step2
  {
    get
    {
      return _autocomplete_wampum_step2;
    }
    set
    {
      __isset.autocomplete_wampum_step2 = true;
      this._autocomplete_wampum_step2 = value;
    }
  }

  /// <summary>
  /// There is one flag per field, 17 in all, listed in field ID order. They start false, so a new
  /// instance writes nothing but the stop marker.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool mission_id;
    public bool mission_slot;
    public bool boss_name;
    public bool mission_state;
    public bool mission_step_type;
    public bool mission_step_desc;
    public bool mission_step_progress_desc;
    public bool pre_mission_step_desc;
    public bool mission_boss_img_slug;
    public bool mission_activate_count_time;
    public bool mission_expire_count_time;
    public bool mission_boss_desc;
    public bool mission_reward_exp;
    public bool mission_reward_money;
    public bool mission_reward_wampum;
    public bool autocomplete_wampum_step1;
    public bool autocomplete_wampum_step2;
  }

  /// <summary>
  /// Loops over field headers until the stop marker. Each of IDs 1 to 17 is taken only with its
  /// expected tag; a wrong tag or unknown ID is skipped, costing only that field. Fields not in the
  /// stream keep what this object already held, so a reused instance can mix old and new values.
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
          // A repeated ID overwrites: field 1 arriving as 4 and then 9 leaves Mission_id at 9.
          if (field.Type == TType.I32) {
            Mission_id = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Mission_slot = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            Boss_name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            // The raw integer becomes a MissionState even when no member has that value.
            Mission_state = (MissionState)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Mission_step_type = (MissionStepType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.UTF8) {
            Mission_step_desc = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.UTF8) {
            Mission_step_progress_desc = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.UTF8) {
            Pre_mission_step_desc = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.UTF8) {
            Mission_boss_img_slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          // Times must carry the I64 tag. A value that a peer sends under I32 is skipped, not
          // widened, and the time keeps its earlier value.
          if (field.Type == TType.I64) {
            Mission_activate_count_time = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.I64) {
            Mission_expire_count_time = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          // A fresh boss struct is assigned before its Read runs, so field 12 is flagged even if
          // that Read throws partway. On success the inner Read stops at the inner stop marker,
          // and the outer loop resumes with ReadFieldEnd.
          if (field.Type == TType.Struct) {
            Mission_boss_desc = new TMissionBossDesc();
            Mission_boss_desc.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.I32) {
            Mission_reward_exp = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 14:
          if (field.Type == TType.I32) {
            Mission_reward_money = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 15:
          if (field.Type == TType.I32) {
            Mission_reward_wampum = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 16:
          if (field.Type == TType.I32) {
            Autocomplete_wampum_step1 = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 17:
          if (field.Type == TType.I32) {
            Autocomplete_wampum_step2 = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped whole, nested structs or lists included, so the reader stays
        // aligned for the next field header.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TMissionInfo");
    oprot.WriteStructBegin(struc);
    // One field header is refilled for each block. The ID and Type set there are what the peer's
    // Read switches on and checks, so they must match the cases above.
    TField field = new TField();
    // Example: with only Mission_id = 5 and Boss_name = null assigned, the output is field 1
    // holding 5 and then the stop marker. Field 3 is flagged but dropped by its null check.
    if (__isset.mission_id) {
      field.Name = "mission_id";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Mission_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.mission_slot) {
      field.Name = "mission_slot";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Mission_slot);
      oprot.WriteFieldEnd();
    }
    // Strings need a non-null value as well as the flag; an empty string is non-null and is still
    // written.
    if (Boss_name != null && __isset.boss_name) {
      field.Name = "boss_name";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Boss_name);
      oprot.WriteFieldEnd();
    }
    if (__isset.mission_state) {
      field.Name = "mission_state";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      // The enum is written as its underlying int, the inverse of the cast in Read.
      oprot.WriteI32((int)Mission_state);
      oprot.WriteFieldEnd();
    }
    if (__isset.mission_step_type) {
      field.Name = "mission_step_type";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Mission_step_type);
      oprot.WriteFieldEnd();
    }
    if (Mission_step_desc != null && __isset.mission_step_desc) {
      field.Name = "mission_step_desc";
      field.Type = TType.UTF8;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Mission_step_desc);
      oprot.WriteFieldEnd();
    }
    if (Mission_step_progress_desc != null && __isset.mission_step_progress_desc) {
      field.Name = "mission_step_progress_desc";
      field.Type = TType.UTF8;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Mission_step_progress_desc);
      oprot.WriteFieldEnd();
    }
    if (Pre_mission_step_desc != null && __isset.pre_mission_step_desc) {
      field.Name = "pre_mission_step_desc";
      field.Type = TType.UTF8;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Pre_mission_step_desc);
      oprot.WriteFieldEnd();
    }
    if (Mission_boss_img_slug != null && __isset.mission_boss_img_slug) {
      field.Name = "mission_boss_img_slug";
      field.Type = TType.UTF8;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Mission_boss_img_slug);
      oprot.WriteFieldEnd();
    }
    // Times and numbers are checked on the flag alone, so an assigned 0 or negative value is still
    // sent.
    if (__isset.mission_activate_count_time) {
      field.Name = "mission_activate_count_time";
      field.Type = TType.I64;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Mission_activate_count_time);
      oprot.WriteFieldEnd();
    }
    if (__isset.mission_expire_count_time) {
      field.Name = "mission_expire_count_time";
      field.Type = TType.I64;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Mission_expire_count_time);
      oprot.WriteFieldEnd();
    }
    // Between this field header and its end, the boss struct writes itself in full: its own struct
    // begin, its flagged fields and its stop marker.
    if (Mission_boss_desc != null && __isset.mission_boss_desc) {
      field.Name = "mission_boss_desc";
      field.Type = TType.Struct;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      Mission_boss_desc.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // Reward amounts are sent as given; nothing here limits their range or sign.
    if (__isset.mission_reward_exp) {
      field.Name = "mission_reward_exp";
      field.Type = TType.I32;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Mission_reward_exp);
      oprot.WriteFieldEnd();
    }
    if (__isset.mission_reward_money) {
      field.Name = "mission_reward_money";
      field.Type = TType.I32;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Mission_reward_money);
      oprot.WriteFieldEnd();
    }
    if (__isset.mission_reward_wampum) {
      field.Name = "mission_reward_wampum";
      field.Type = TType.I32;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Mission_reward_wampum);
      oprot.WriteFieldEnd();
    }
    // Fields 16 and 17 are written one after the other, each only if its own flag is set; setting
    // one does not flag the other.
    if (__isset.autocomplete_wampum_step1) {
      field.Name = "autocomplete_wampum_step1";
      field.Type = TType.I32;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Autocomplete_wampum_step1);
      oprot.WriteFieldEnd();
    }
    if (__isset.autocomplete_wampum_step2) {
      field.Name = "autocomplete_wampum_step2";
      field.Type = TType.I32;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Autocomplete_wampum_step2);
      oprot.WriteFieldEnd();
    }
    // The stop marker ends the peer's read loop and is written even when no field was flagged.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints all 17 values in ID order regardless of flags, so unset fields show defaults and null
  /// strings append nothing after their labels.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("TMissionInfo(");
    sb.Append("Mission_id: ");
    sb.Append(Mission_id);
    sb.Append(",Mission_slot: ");
    sb.Append(Mission_slot);
    sb.Append(",Boss_name: ");
    sb.Append(Boss_name);
    sb.Append(",Mission_state: ");
    // An enum prints its member name, or the bare number when no member matches.
    sb.Append(Mission_state);
    sb.Append(",Mission_step_type: ");
    sb.Append(Mission_step_type);
    sb.Append(",Mission_step_desc: ");
    sb.Append(Mission_step_desc);
    sb.Append(",Mission_step_progress_desc: ");
    sb.Append(Mission_step_progress_desc);
    sb.Append(",Pre_mission_step_desc: ");
    sb.Append(Pre_mission_step_desc);
    sb.Append(",Mission_boss_img_slug: ");
    sb.Append(Mission_boss_img_slug);
    sb.Append(",Mission_activate_count_time: ");
    sb.Append(Mission_activate_count_time);
    sb.Append(",Mission_expire_count_time: ");
    sb.Append(Mission_expire_count_time);
    sb.Append(",Mission_boss_desc: ");
    // The nested struct is checked for null first, because calling ToString on a null reference
    // would throw; otherwise its own text is nested inside this one.
    sb.Append(Mission_boss_desc== null ? "<null>" : Mission_boss_desc.ToString());
    sb.Append(",Mission_reward_exp: ");
    sb.Append(Mission_reward_exp);
    sb.Append(",Mission_reward_money: ");
    sb.Append(Mission_reward_money);
    sb.Append(",Mission_reward_wampum: ");
    sb.Append(Mission_reward_wampum);
    sb.Append(",Autocomplete_wampum_step1: ");
    sb.Append(Autocomplete_wampum_step1);
    sb.Append(",Autocomplete_wampum_step2: ");
    sb.Append(Autocomplete_wampum_step2);
    sb.Append(")");
    return sb.ToString();
  }

}
