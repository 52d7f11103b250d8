/*
 * The result of stealing money: the money taken and left, and mission progress.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Serializes the server's answer to a money steal over Thrift. It holds an energy-cost bool (field
/// 1), two money ints (fields 4 and 5) and five nested structs (fields 2, 3, 6, 7 and 8): mission
/// progress, a rank-up reward, two dialogs and saved character info. Setters mark the __isset
/// flags. Write emits scalars when they are flagged, and structs only when they are flagged and
/// non-null, each through its own Write on the same protocol. Read loops until Stop, building a
/// fresh nested object for each struct field it meets and letting that object read its own fields.
/// </summary>
[System.SerializableAttribute]
public class StealMoneyResponseMessage : TBase
{
  /// <summary>
  /// Scalar fields stay false or 0 when absent from the stream, so a Steal_money of 0 may mean the
  /// field was not sent; __isset.steal_money tells the two apart.
  /// </summary>
  private bool _is_cost_energy;
  private MissionProgressMessageList _mission_progress;
  private MissionRankUpRewardMessage _mission_rankup_reward;
  private int _opponent_money;
  private int _steal_money;
  /// <summary>
  /// Dialog2 and Dialog share the TDialog type but travel as separate fields, 6 and 7, so they
  /// never mix on the wire even when only one of them is present.
  /// </summary>
  private TDialog _dialog2;
  private TDialog _dialog;
  private SaveCharacterInfo _save_character_info;

  public StealMoneyResponseMessage() {
  }

  public bool Is_cost_energy
  {
    get
    {
      return _is_cost_energy;
    }
    set
    {
      __isset.is_cost_energy = true;
      this._is_cost_energy = value;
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

  public int Opponent_money
  {
    get
    {
      return _opponent_money;
    }
    set
    {
      __isset.opponent_money = true;
      this._opponent_money = value;
    }
  }

  public int Steal_money
  {
    get
    {
      return _steal_money;
    }
    set
    {
      __isset.steal_money = true;
      this._steal_money = value;
    }
  }

  public TDialog Dialog2
  {
    get
    {
      return _dialog2;
    }
    set
    {
      __isset.dialog2 = true;
      this._dialog2 = value;
    }
  }

  public TDialog Dialog
  {
    get
    {
      return _dialog;
    }
    set
    {
      __isset.dialog = true;
      this._dialog = value;
    }
  }

  public SaveCharacterInfo Save_character_info
  {
    get
    {
      return _save_character_info;
    }
    set
    {
      __isset.save_character_info = true;
      this._save_character_info = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool is_cost_energy;
    public bool mission_progress;
    public bool mission_rankup_reward;
    public bool opponent_money;
    public bool steal_money;
    public bool dialog2;
    public bool dialog;
    public bool save_character_info;
  }

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    // Fields may arrive in any order and each is handled by its ID. A field ID seen twice
    // overwrites the first value; for a struct, it replaces the whole object.
    while (true)
    {
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.Bool) {
            Is_cost_energy = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            // The nested Read consumes the struct up to and including its own Stop marker, so this
            // loop resumes at the next top-level field header.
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
          if (field.Type == TType.I32) {
            // Opponent_money and Steal_money are 32-bit ints, so amounts above 2,147,483,647
            // cannot be carried in these fields.
            Opponent_money = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Steal_money = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.Struct) {
            Dialog2 = new TDialog();
            Dialog2.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.Struct) {
            Dialog = new TDialog();
            Dialog.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.Struct) {
            Save_character_info = new SaveCharacterInfo();
            Save_character_info.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          // Unknown IDs are skipped, and so are fields whose wire type does not match, such as
          // field 5 sent as I64. Neither raises any flag.
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("StealMoneyResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.is_cost_energy) {
      field.Name = "is_cost_energy";
      field.Type = TType.Bool;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_cost_energy);
      oprot.WriteFieldEnd();
    }
    // A struct field whose setter was given null has its flag raised but is left out here, so the
    // reader sees it as never set.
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
    if (__isset.opponent_money) {
      field.Name = "opponent_money";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Opponent_money);
      oprot.WriteFieldEnd();
    }
    if (__isset.steal_money) {
      field.Name = "steal_money";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Steal_money);
      oprot.WriteFieldEnd();
    }
    // Dialog2 goes out before Dialog because fields are written in ascending ID order, 6 then 7.
    if (Dialog2 != null && __isset.dialog2) {
      field.Name = "dialog2";
      field.Type = TType.Struct;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      Dialog2.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Dialog != null && __isset.dialog) {
      field.Name = "dialog";
      field.Type = TType.Struct;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      Dialog.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Save_character_info != null && __isset.save_character_info) {
      field.Name = "save_character_info";
      field.Type = TType.Struct;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      Save_character_info.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // The Stop marker ends the struct; without it, a reader would keep taking the following bytes
    // as more fields.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("StealMoneyResponseMessage(");
    sb.Append("Is_cost_energy: ");
    sb.Append(Is_cost_energy);
    sb.Append(",Mission_progress: ");
    // Each nested struct prints through its own ToString, or as <null> when absent, so the output
    // nests one level for every struct that is set.
    sb.Append(Mission_progress== null ? "<null>" : Mission_progress.ToString());
    sb.Append(",Mission_rankup_reward: ");
    sb.Append(Mission_rankup_reward== null ? "<null>" : Mission_rankup_reward.ToString());
    sb.Append(",Opponent_money: ");
    sb.Append(Opponent_money);
    sb.Append(",Steal_money: ");
    sb.Append(Steal_money);
    sb.Append(",Dialog2: ");
    sb.Append(Dialog2== null ? "<null>" : Dialog2.ToString());
    sb.Append(",Dialog: ");
    sb.Append(Dialog== null ? "<null>" : Dialog.ToString());
    sb.Append(",Save_character_info: ");
    sb.Append(Save_character_info== null ? "<null>" : Save_character_info.ToString());
    sb.Append(")");
    return sb.ToString();
  }

}
