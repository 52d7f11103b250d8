/*
 * The outcome of a duel the server sends to both players: winner, loser, rewards, level-up and
 * mission progress.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// The setters raise flags in __isset. Write emits flagged fields in ID order, 1 through 18. Value
/// fields (the ints and Result) go out whenever flagged. Reference fields also need to be non-null.
/// </summary>
[System.SerializableAttribute]
public class DuelResult2Message : TBase
{
  private LevelUpMessage _newLevel;
  /// <summary>
  /// Read takes these raw bytes with ReadBinary under TType.String, and nothing in this class looks
  /// inside them. Wear_slugs and Consumed_items are handled the same way.
  /// </summary>
  private byte[] _equip_slugs;
  private byte[] _wear_slugs;
  /// <summary>
  /// The int fields start at 0 and Write checks only the flag. A receiver can tell an explicit 0
  /// from an absent value only through __isset.
  /// </summary>
  private int _reward_creds;
  private int _reward_products;
  private TPlayer _winner;
  private TPlayer _loser;
  private MissionProgressMessageList _mission_progress;
  private MissionRankUpRewardMessage _mission_rankup_reward;
  private TDialog _dialog;
  /// <summary>
  /// Read fills this from ReadI32 with a plain cast, which keeps numbers that have no named member.
  /// </summary>
  private DUEL_RESULT_CODE _result;
  private byte[] _consumed_items;
  private string _desc1;
  private string _desc2;
  private int _winner_collected_bounty;
  private string _desc;
  private int _reward_wampum;
  private SaveCharacterInfo _save_character_info;

  public DuelResult2Message() {
  }

  public LevelUpMessage NewLevel
  {
    get
    {
      return _newLevel;
    }
    set
    {
      // The flag is set even for a null value, but Write still drops null references, so such a
      // field is flagged yet never sent.
      __isset.newLevel = true;
      this._newLevel = value;
    }
  }

  public byte[] Equip_slugs
  {
    get
    {
      return _equip_slugs;
    }
    set
    {
      __isset.equip_slugs = true;
      this._equip_slugs = value;
    }
  }

  public byte[] Wear_slugs
  {
    get
    {
      return _wear_slugs;
    }
    set
    {
      __isset.wear_slugs = true;
      this._wear_slugs = value;
    }
  }

  public int Reward_creds
  {
    get
    {
      return _reward_creds;
    }
    set
    {
      __isset.reward_creds = true;
      this._reward_creds = value;
    }
  }

  public int Reward_products
  {
    get
    {
      return _reward_products;
    }
    set
    {
      __isset.reward_products = true;
      this._reward_products = value;
    }
  }

  public TPlayer Winner
  {
    get
    {
      return _winner;
    }
    set
    {
      __isset.winner = true;
      this._winner = value;
    }
  }

  public TPlayer Loser
  {
    get
    {
      return _loser;
    }
    set
    {
      __isset.loser = true;
      this._loser = value;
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

  public DUEL_RESULT_CODE Result
  {
    get
    {
      return _result;
    }
    set
    {
      __isset.result = true;
      this._result = value;
    }
  }

  public byte[] Consumed_items
  {
    get
    {
      return _consumed_items;
    }
    set
    {
      __isset.consumed_items = true;
      this._consumed_items = value;
    }
  }

  public string Desc1
  {
    get
    {
      return _desc1;
    }
    set
    {
      __isset.desc1 = true;
      this._desc1 = value;
    }
  }

  public string Desc2
  {
    get
    {
      return _desc2;
    }
    set
    {
      __isset.desc2 = true;
      this._desc2 = value;
    }
  }

  public int Winner_collected_bounty
  {
    get
    {
      return _winner_collected_bounty;
    }
    set
    {
      __isset.winner_collected_bounty = true;
      this._winner_collected_bounty = value;
    }
  }

  public string Desc
  {
    get
    {
      return _desc;
    }
    set
    {
      __isset.desc = true;
      this._desc = value;
    }
  }

  public int Reward_wampum
  {
    get
    {
      return _reward_wampum;
    }
    set
    {
      __isset.reward_wampum = true;
      this._reward_wampum = value;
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

  /// <summary>
  /// A public field, so flags can be cleared directly. Clearing one stops Write from emitting that
  /// field even when its value is non-null.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool newLevel;
    public bool equip_slugs;
    public bool wear_slugs;
    public bool reward_creds;
    public bool reward_products;
    public bool winner;
    public bool loser;
    public bool mission_progress;
    public bool mission_rankup_reward;
    public bool dialog;
    public bool result;
    public bool consumed_items;
    public bool desc1;
    public bool desc2;
    public bool winner_collected_bounty;
    public bool desc;
    public bool reward_wampum;
    public bool save_character_info;
  }

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    // Fields are handled in arrival order. Read clears nothing first, so any field absent from the
    // stream keeps the value this instance already held.
    while (true)
    {
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          // The type is checked before reading. If field 1 arrives with another tag, it is skipped
          // and NewLevel keeps its earlier value and flag.
          if (field.Type == TType.Struct) {
            // A new object replaces any earlier one. Its own Read consumes the nested struct up to
            // its Stop marker, which leaves the stream at this field's end.
            NewLevel = new LevelUpMessage();
            NewLevel.Read(iprot);
          } else { 
            // Skipping the whole mismatched value keeps the next ReadFieldBegin on a real field
            // header instead of inside leftover data.
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          // Binary fields (2, 3, 12) expect TType.String, while the text fields (13, 14, 16)
          // expect TType.UTF8. A value sent under the other tag is skipped.
          if (field.Type == TType.String) {
            Equip_slugs = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.String) {
            Wear_slugs = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Reward_creds = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Reward_products = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.Struct) {
            // Winner and Loser share the TPlayer type and are told apart only by field IDs 6 and
            // 7.
            Winner = new TPlayer();
            Winner.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.Struct) {
            Loser = new TPlayer();
            Loser.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.Struct) {
            Mission_progress = new MissionProgressMessageList();
            Mission_progress.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.Struct) {
            Mission_rankup_reward = new MissionRankUpRewardMessage();
            Mission_rankup_reward.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.Struct) {
            Dialog = new TDialog();
            Dialog.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.I32) {
            // The cast keeps whatever integer was sent; nothing here checks it against the defined
            // DUEL_RESULT_CODE values.
            Result = (DUEL_RESULT_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.String) {
            Consumed_items = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.UTF8) {
            Desc1 = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 14:
          if (field.Type == TType.UTF8) {
            Desc2 = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 15:
          if (field.Type == TType.I32) {
            Winner_collected_bounty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 16:
          if (field.Type == TType.UTF8) {
            Desc = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 17:
          if (field.Type == TType.I32) {
            Reward_wampum = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 18:
          if (field.Type == TType.Struct) {
            Save_character_info = new SaveCharacterInfo();
            Save_character_info.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped, so a sender that adds new fields does not break this reader.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // This pairs with the ReadFieldBegin above for every field, whether it was read or skipped.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Example: if only Result and Reward_creds = 0 were assigned, Write emits field 4 with value 0,
  /// then field 11, then Stop. Every other field is omitted.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("DuelResult2Message");
    oprot.WriteStructBegin(struc);
    // One TField is reused. Each block sets Name, Type and ID before WriteFieldBegin, so nothing
    // stale carries over from the previous field.
    TField field = new TField();
    if (NewLevel != null && __isset.newLevel) {
      field.Name = "newLevel";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // The nested Write emits its own struct begin, fields, Stop and end inside this field's
      // begin/end pair.
      NewLevel.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Equip_slugs != null && __isset.equip_slugs) {
      field.Name = "equip_slugs";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Equip_slugs);
      oprot.WriteFieldEnd();
    }
    if (Wear_slugs != null && __isset.wear_slugs) {
      field.Name = "wear_slugs";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Wear_slugs);
      oprot.WriteFieldEnd();
    }
    // No null check is needed for a value type. A flagged 0 is still written.
    if (__isset.reward_creds) {
      field.Name = "reward_creds";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Reward_creds);
      oprot.WriteFieldEnd();
    }
    if (__isset.reward_products) {
      field.Name = "reward_products";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Reward_products);
      oprot.WriteFieldEnd();
    }
    if (Winner != null && __isset.winner) {
      field.Name = "winner";
      field.Type = TType.Struct;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      Winner.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Loser != null && __isset.loser) {
      field.Name = "loser";
      field.Type = TType.Struct;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      Loser.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Mission_progress != null && __isset.mission_progress) {
      field.Name = "mission_progress";
      field.Type = TType.Struct;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      Mission_progress.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Mission_rankup_reward != null && __isset.mission_rankup_reward) {
      field.Name = "mission_rankup_reward";
      field.Type = TType.Struct;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      Mission_rankup_reward.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Dialog != null && __isset.dialog) {
      field.Name = "dialog";
      field.Type = TType.Struct;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      Dialog.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // The enum is sent as its underlying int, mirroring the cast in Read.
    if (__isset.result) {
      field.Name = "result";
      field.Type = TType.I32;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Result);
      oprot.WriteFieldEnd();
    }
    if (Consumed_items != null && __isset.consumed_items) {
      field.Name = "consumed_items";
      field.Type = TType.String;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Consumed_items);
      oprot.WriteFieldEnd();
    }
    if (Desc1 != null && __isset.desc1) {
      field.Name = "desc1";
      field.Type = TType.UTF8;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Desc1);
      oprot.WriteFieldEnd();
    }
    if (Desc2 != null && __isset.desc2) {
      field.Name = "desc2";
      field.Type = TType.UTF8;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Desc2);
      oprot.WriteFieldEnd();
    }
    if (__isset.winner_collected_bounty) {
      field.Name = "winner_collected_bounty";
      field.Type = TType.I32;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Winner_collected_bounty);
      oprot.WriteFieldEnd();
    }
    if (Desc != null && __isset.desc) {
      field.Name = "desc";
      field.Type = TType.UTF8;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Desc);
      oprot.WriteFieldEnd();
    }
    if (__isset.reward_wampum) {
      field.Name = "reward_wampum";
      field.Type = TType.I32;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Reward_wampum);
      oprot.WriteFieldEnd();
    }
    if (Save_character_info != null && __isset.save_character_info) {
      field.Name = "save_character_info";
      field.Type = TType.Struct;
      field.ID = 18;
      oprot.WriteFieldBegin(field);
      Save_character_info.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // Read's loop waits for this Stop marker. Without it, a reader would run on into whatever
    // bytes follow.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Nested structs print "&lt;null&gt;" when missing. Byte arrays go through Append(object) and
  /// print their type name, not their contents. Null strings append nothing.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("DuelResult2Message(");
    sb.Append("NewLevel: ");
    sb.Append(NewLevel== null ? "<null>" : NewLevel.ToString());
    sb.Append(",Equip_slugs: ");
    sb.Append(Equip_slugs);
    sb.Append(",Wear_slugs: ");
    sb.Append(Wear_slugs);
    sb.Append(",Reward_creds: ");
    sb.Append(Reward_creds);
    sb.Append(",Reward_products: ");
    sb.Append(Reward_products);
    sb.Append(",Winner: ");
    sb.Append(Winner== null ? "<null>" : Winner.ToString());
    sb.Append(",Loser: ");
    sb.Append(Loser== null ? "<null>" : Loser.ToString());
    sb.Append(",Mission_progress: ");
    sb.Append(Mission_progress== null ? "<null>" : Mission_progress.ToString());
    sb.Append(",Mission_rankup_reward: ");
    sb.Append(Mission_rankup_reward== null ? "<null>" : Mission_rankup_reward.ToString());
    sb.Append(",Dialog: ");
    sb.Append(Dialog== null ? "<null>" : Dialog.ToString());
    sb.Append(",Result: ");
    sb.Append(Result);
    sb.Append(",Consumed_items: ");
    sb.Append(Consumed_items);
    sb.Append(",Desc1: ");
    sb.Append(Desc1);
    sb.Append(",Desc2: ");
    sb.Append(Desc2);
    sb.Append(",Winner_collected_bounty: ");
    sb.Append(Winner_collected_bounty);
    sb.Append(",Desc: ");
    sb.Append(Desc);
    sb.Append(",Reward_wampum: ");
    sb.Append(Reward_wampum);
    sb.Append(",Save_character_info: ");
    sb.Append(Save_character_info== null ? "<null>" : Save_character_info.ToString());
    sb.Append(")");
    return sb.ToString();
  }

}
