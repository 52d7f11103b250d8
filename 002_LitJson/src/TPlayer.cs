/*
 * A player's profile as the server sends it (own player, opponents, saloon and shitlist entries).
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class TPlayer : TBase
{
  /// <summary>
  /// Each of the twenty-one backing fields has its own wire id, 1 through 21, in the order declared
  /// here. Each stays at its default until set.
  /// </summary>
  private bool _is_female;
  private string _name;
  private int _level;
  private int _hn_id;
  /// <summary>
  /// Dressing is held as raw bytes. This class never interprets them.
  /// </summary>
  private byte[] _dressing;
  private int _collected_level_bounty;
  private int _energy;
  private long _id;
  private int _wampum;
  private int _bounty;
  private int _money;
  /// <summary>
  /// The nested rank info is null until field 12 is read or the property is assigned.
  /// </summary>
  private TMissionRankInfo _mission_rank_info;
  private int _level_bounty;
  private string _sign_up_time;
  private double _money_in_safe_expire_time;
  private int _max_energy;
  private int _energy_count_down;
  /// <summary>
  /// The state is kept as an enum value but travels on the wire as an I32.
  /// </summary>
  private PLAYER_STATE _state;
  private double _in_duel_start_time;
  private double _away_start_time;
  private string _opp_name_in_duel;

  public TPlayer() {
  }

  public bool Is_female
  {
    get
    {
      return _is_female;
    }
    // As with every setter here, assignment marks the field present. Write then emits it even when
    // it equals the default.
    set
    {
      __isset.is_female = true;
      this._is_female = value;
    }
  }

  public string Name
  {
    get
    {
      return _name;
    }
    set
    {
      __isset.name = true;
      this._name = value;
    }
  }

  public int Level
  {
    get
    {
      return _level;
    }
    set
    {
      __isset.level = true;
      this._level = value;
    }
  }

  public int Hn_id
  {
    get
    {
      return _hn_id;
    }
    set
    {
      __isset.hn_id = true;
      this._hn_id = value;
    }
  }

  public byte[] Dressing
  {
    get
    {
      return _dressing;
    }
    set
    {
      __isset.dressing = true;
      this._dressing = value;
    }
  }

  public int Collected_level_bounty
  {
    get
    {
      return _collected_level_bounty;
    }
    set
    {
      __isset.collected_level_bounty = true;
      this._collected_level_bounty = value;
    }
  }

  public int Energy
  {
    get
    {
      return _energy;
    }
    set
    {
      __isset.energy = true;
      this._energy = value;
    }
  }

  public long Id
  {
    get
    {
      return _id;
    }
    set
    {
      __isset.id = true;
      this._id = value;
    }
  }

  public int Wampum
  {
    get
    {
      return _wampum;
    }
    set
    {
      __isset.wampum = true;
      this._wampum = value;
    }
  }

  public int Bounty
  {
    get
    {
      return _bounty;
    }
    set
    {
      __isset.bounty = true;
      this._bounty = value;
    }
  }

  public int Money
  {
    get
    {
      return _money;
    }
    set
    {
      __isset.money = true;
      this._money = value;
    }
  }

  /// <summary>
  /// The setter keeps the given reference. Changes made later to that TMissionRankInfo appear when
  /// this player is written.
  /// </summary>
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

  public int Level_bounty
  {
    get
    {
      return _level_bounty;
    }
    set
    {
      __isset.level_bounty = true;
      this._level_bounty = value;
    }
  }

  public string Sign_up_time
  {
    get
    {
      return _sign_up_time;
    }
    set
    {
      __isset.sign_up_time = true;
      this._sign_up_time = value;
    }
  }

  /// <summary>
  /// The double-typed times are stored and sent as they are. No conversion or check happens here.
  /// </summary>
  public double Money_in_safe_expire_time
  {
    get
    {
      return _money_in_safe_expire_time;
    }
    set
    {
      __isset.money_in_safe_expire_time = true;
      this._money_in_safe_expire_time = value;
    }
  }

  public int Max_energy
  {
    get
    {
      return _max_energy;
    }
    set
    {
      __isset.max_energy = true;
      this._max_energy = value;
    }
  }

  public int Energy_count_down
  {
    get
    {
      return _energy_count_down;
    }
    set
    {
      __isset.energy_count_down = true;
      this._energy_count_down = value;
    }
  }

  public PLAYER_STATE State
  {
    get
    {
      return _state;
    }
    set
    {
      __isset.state = true;
      this._state = value;
    }
  }

  public double In_duel_start_time
  {
    get
    {
      return _in_duel_start_time;
    }
    set
    {
      __isset.in_duel_start_time = true;
      this._in_duel_start_time = value;
    }
  }

  public double Away_start_time
  {
    get
    {
      return _away_start_time;
    }
    set
    {
      __isset.away_start_time = true;
      this._away_start_time = value;
    }
  }

  public string Opp_name_in_duel
  {
    get
    {
      return _opp_name_in_duel;
    }
    set
    {
      __isset.opp_name_in_duel = true;
      this._opp_name_in_duel = value;
    }
  }

  /// <summary>
  /// Presence flags for all twenty-one fields. Write consults them, and only direct assignment to
  /// __isset clears them.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool is_female;
    public bool name;
    public bool level;
    public bool hn_id;
    public bool dressing;
    public bool collected_level_bounty;
    public bool energy;
    public bool id;
    public bool wampum;
    public bool bounty;
    public bool money;
    public bool mission_rank_info;
    public bool level_bounty;
    public bool sign_up_time;
    public bool money_in_safe_expire_time;
    public bool max_energy;
    public bool energy_count_down;
    public bool state;
    public bool in_duel_start_time;
    public bool away_start_time;
    public bool opp_name_in_duel;
  }

  public void Read (TProtocol iprot)
  {
    TField field;
    // Fields are read by id in any order until Stop. Fields absent from the input keep the values
    // the instance already had.
    iprot.ReadStructBegin();
    while (true)
    {
      // Each iteration consumes exactly one field header, either reading its value or skipping its
      // body.
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.Bool) {
            Is_female = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          // Strings are expected with the UTF8 type tag. A string-like field sent under another
          // tag is skipped, not read.
          if (field.Type == TType.UTF8) {
            Name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Hn_id = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          // Dressing arrives under TType.String and is read with ReadBinary, so its bytes are not
          // decoded as text.
          if (field.Type == TType.String) {
            Dressing = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Collected_level_bounty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            Energy = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.I64) {
            Id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.I32) {
            Wampum = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.I32) {
            Bounty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.I32) {
            Money = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          // A fresh TMissionRankInfo replaces any earlier one each time field 12 arrives. Its Read
          // consumes up to its own Stop marker, so this loop resumes at the player's next field.
          if (field.Type == TType.Struct) {
            Mission_rank_info = new TMissionRankInfo();
            Mission_rank_info.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.I32) {
            Level_bounty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 14:
          if (field.Type == TType.UTF8) {
            Sign_up_time = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 15:
          // Times arrive as doubles. A field 15 sent with any other type leaves the old value in
          // place.
          if (field.Type == TType.Double) {
            Money_in_safe_expire_time = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 16:
          if (field.Type == TType.I32) {
            Max_energy = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 17:
          if (field.Type == TType.I32) {
            Energy_count_down = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 18:
          if (field.Type == TType.I32) {
            // The cast does not check the number. A value with no PLAYER_STATE member, say 99, is
            // stored as it is, and ToString later prints 99.
            State = (PLAYER_STATE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 19:
          if (field.Type == TType.Double) {
            In_duel_start_time = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 20:
          if (field.Type == TType.Double) {
            Away_start_time = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 21:
          if (field.Type == TType.UTF8) {
            Opp_name_in_duel = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown ids are skipped with their bodies, so a sender with more fields still parses.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Paired with each non-Stop ReadFieldBegin, skipped fields included.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TPlayer");
    oprot.WriteStructBegin(struc);
    // One TField is reused. Its name, type and id are reset before every WriteFieldBegin.
    TField field = new TField();
    // Fields are written in id order, each only when its flag is set. A false or zero value still
    // counts as present if it was assigned.
    if (__isset.is_female) {
      field.Name = "is_female";
      field.Type = TType.Bool;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_female);
      oprot.WriteFieldEnd();
    }
    // Reference fields also need a non-null value. Name = null raises the flag but writes nothing
    // for id 2.
    if (Name != null && __isset.name) {
      field.Name = "name";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
    }
    if (__isset.level) {
      field.Name = "level";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Level);
      oprot.WriteFieldEnd();
    }
    if (__isset.hn_id) {
      field.Name = "hn_id";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Hn_id);
      oprot.WriteFieldEnd();
    }
    // The dressing bytes go out with WriteBinary under TType.String, matching how Read expects
    // them.
    if (Dressing != null && __isset.dressing) {
      field.Name = "dressing";
      field.Type = TType.String;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Dressing);
      oprot.WriteFieldEnd();
    }
    if (__isset.collected_level_bounty) {
      field.Name = "collected_level_bounty";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Collected_level_bounty);
      oprot.WriteFieldEnd();
    }
    if (__isset.energy) {
      field.Name = "energy";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Energy);
      oprot.WriteFieldEnd();
    }
    if (__isset.id) {
      field.Name = "id";
      field.Type = TType.I64;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Id);
      oprot.WriteFieldEnd();
    }
    if (__isset.wampum) {
      field.Name = "wampum";
      field.Type = TType.I32;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Wampum);
      oprot.WriteFieldEnd();
    }
    if (__isset.bounty) {
      field.Name = "bounty";
      field.Type = TType.I32;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Bounty);
      oprot.WriteFieldEnd();
    }
    if (__isset.money) {
      field.Name = "money";
      field.Type = TType.I32;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Money);
      oprot.WriteFieldEnd();
    }
    // The nested Write emits its own struct begin, fields and Stop between this field's begin and
    // end. Its fields follow its own flags, so a flagged but empty TMissionRankInfo writes a
    // struct holding only a Stop.
    if (Mission_rank_info != null && __isset.mission_rank_info) {
      field.Name = "mission_rank_info";
      field.Type = TType.Struct;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      Mission_rank_info.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (__isset.level_bounty) {
      field.Name = "level_bounty";
      field.Type = TType.I32;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Level_bounty);
      oprot.WriteFieldEnd();
    }
    // The sign-up time is sent only when flagged and non-null. The string is not parsed or checked
    // here.
    if (Sign_up_time != null && __isset.sign_up_time) {
      field.Name = "sign_up_time";
      field.Type = TType.UTF8;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Sign_up_time);
      oprot.WriteFieldEnd();
    }
    if (__isset.money_in_safe_expire_time) {
      field.Name = "money_in_safe_expire_time";
      field.Type = TType.Double;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Money_in_safe_expire_time);
      oprot.WriteFieldEnd();
    }
    if (__isset.max_energy) {
      field.Name = "max_energy";
      field.Type = TType.I32;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Max_energy);
      oprot.WriteFieldEnd();
    }
    if (__isset.energy_count_down) {
      field.Name = "energy_count_down";
      field.Type = TType.I32;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Energy_count_down);
      oprot.WriteFieldEnd();
    }
    // The enum goes out as its underlying int, so an out-of-range value read earlier is written
    // back unchanged.
    if (__isset.state) {
      field.Name = "state";
      field.Type = TType.I32;
      field.ID = 18;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)State);
      oprot.WriteFieldEnd();
    }
    // The double times are written exactly as stored, for example 0.0 when flagged but never given
    // a value.
    if (__isset.in_duel_start_time) {
      field.Name = "in_duel_start_time";
      field.Type = TType.Double;
      field.ID = 19;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(In_duel_start_time);
      oprot.WriteFieldEnd();
    }
    if (__isset.away_start_time) {
      field.Name = "away_start_time";
      field.Type = TType.Double;
      field.ID = 20;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Away_start_time);
      oprot.WriteFieldEnd();
    }
    // The last field, id 21, follows the same flagged-and-non-null rule as the other strings.
    if (Opp_name_in_duel != null && __isset.opp_name_in_duel) {
      field.Name = "opp_name_in_duel";
      field.Type = TType.UTF8;
      field.ID = 21;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Opp_name_in_duel);
      oprot.WriteFieldEnd();
    }
    // Stop closes the field list. The reader's loop ends here, and a nested reader returns to its
    // parent.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Every field is printed whether flagged or not. Unset numbers show as 0, and null strings add
  /// nothing after their label.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("TPlayer(");
    sb.Append("Is_female: ");
    sb.Append(Is_female);
    sb.Append(",Name: ");
    sb.Append(Name);
    sb.Append(",Level: ");
    sb.Append(Level);
    sb.Append(",Hn_id: ");
    sb.Append(Hn_id);
    sb.Append(",Dressing: ");
    // A byte array goes through Append(object), which adds its type name rather than its contents.
    sb.Append(Dressing);
    sb.Append(",Collected_level_bounty: ");
    sb.Append(Collected_level_bounty);
    sb.Append(",Energy: ");
    sb.Append(Energy);
    sb.Append(",Id: ");
    sb.Append(Id);
    sb.Append(",Wampum: ");
    sb.Append(Wampum);
    sb.Append(",Bounty: ");
    sb.Append(Bounty);
    sb.Append(",Money: ");
    sb.Append(Money);
    sb.Append(",Mission_rank_info: ");
    // Only the nested struct is null-guarded, printing "<null>". Otherwise its own ToString output
    // is embedded.
    sb.Append(Mission_rank_info== null ? "<null>" : Mission_rank_info.ToString());
    sb.Append(",Level_bounty: ");
    sb.Append(Level_bounty);
    sb.Append(",Sign_up_time: ");
    sb.Append(Sign_up_time);
    sb.Append(",Money_in_safe_expire_time: ");
    // Doubles are formatted with the current culture, so the decimal separator can vary between
    // machines.
    sb.Append(Money_in_safe_expire_time);
    sb.Append(",Max_energy: ");
    sb.Append(Max_energy);
    sb.Append(",Energy_count_down: ");
    sb.Append(Energy_count_down);
    sb.Append(",State: ");
    // The enum prints as its member name, or as a plain number when no member matches.
    sb.Append(State);
    sb.Append(",In_duel_start_time: ");
    sb.Append(In_duel_start_time);
    sb.Append(",Away_start_time: ");
    sb.Append(Away_start_time);
    sb.Append(",Opp_name_in_duel: ");
    sb.Append(Opp_name_in_duel);
    sb.Append(")");
    return sb.ToString();
  }

}
