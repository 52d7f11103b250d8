/*
 * Tells the client that a player's presence state changed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries seven optional fields, IDs 1 to 7: a long id, a bool, a long version, a PLAYER_STATE
/// sent as I32, two doubles and a UTF-8 string. Each field has its own presence flag.
/// </summary>
[System.SerializableAttribute]
public class PlayerStateChangeMessage : TBase
{
  private long _player_id;
  private bool _is_registered;
  private long _version;
  private PLAYER_STATE _state;
  private double _in_duel_start_time;
  private double _away_start_time;
  private string _opp_name_in_duel;

  public PlayerStateChangeMessage() {
  }

  public long Player_id
  {
    get
    {
      return _player_id;
    }
    set
    {
      __isset.player_id = true;
      this._player_id = value;
    }
  }

  /// <summary>
  /// Assigning false still raises the flag, so an explicit false is sent while an untouched false
  /// is not.
  /// </summary>
  public bool Is_registered
  {
    get
    {
      return _is_registered;
    }
    set
    {
      __isset.is_registered = true;
      this._is_registered = value;
    }
  }

  /// <summary>
  /// Version travels as I64 under ID 3. This class only carries it and never compares it.
  /// </summary>
  public long Version
  {
    get
    {
      return _version;
    }
    set
    {
      __isset.version = true;
      this._version = value;
    }
  }

  /// <summary>
  /// Stored as the enum type but sent as its int value. Any int read from the wire is accepted by
  /// the cast, whether or not it names a PLAYER_STATE member.
  /// </summary>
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

  /// <summary>
  /// The double is carried as given, and no unit is applied in this class.
  /// </summary>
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

  /// <summary>
  /// The only reference-type field here. Write needs it non-null as well as flagged.
  /// </summary>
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
  /// The flags are raised by the setters and never cleared, so a reused instance keeps fields from
  /// an earlier Read that the new input lacks.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool player_id;
    public bool is_registered;
    public bool version;
    public bool state;
    public bool in_duel_start_time;
    public bool away_start_time;
    public bool opp_name_in_duel;
  }

  /// <summary>
  /// Each known ID is accepted only with its declared wire type: 1 and 3 as I64, 2 as Bool, 4 as
  /// I32, 5 and 6 as Double, and 7 as UTF8. A mismatch or unknown ID is skipped.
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
          if (field.Type == TType.I64) {
            Player_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Bool) {
            Is_registered = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I64) {
            Version = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            // The enum cast performs no range check, so an undefined number is stored as is.
            State = (PLAYER_STATE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Double) {
            In_duel_start_time = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.Double) {
            Away_start_time = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.UTF8) {
            Opp_name_in_duel = iprot.ReadString();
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
    TStruct struc = new TStruct("PlayerStateChangeMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Fields are written in ID order. Each value-type field needs only its flag, so a partial
    // update can send, for example, just IDs 1 and 4 before Stop.
    if (__isset.player_id) {
      field.Name = "player_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Player_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.is_registered) {
      field.Name = "is_registered";
      field.Type = TType.Bool;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_registered);
      oprot.WriteFieldEnd();
    }
    if (__isset.version) {
      field.Name = "version";
      field.Type = TType.I64;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Version);
      oprot.WriteFieldEnd();
    }
    if (__isset.state) {
      field.Name = "state";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)State);
      oprot.WriteFieldEnd();
    }
    if (__isset.in_duel_start_time) {
      field.Name = "in_duel_start_time";
      field.Type = TType.Double;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(In_duel_start_time);
      oprot.WriteFieldEnd();
    }
    if (__isset.away_start_time) {
      field.Name = "away_start_time";
      field.Type = TType.Double;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Away_start_time);
      oprot.WriteFieldEnd();
    }
    // Unlike the fields above it, field 7 also needs a non-null value, because a string can be
    // null.
    if (Opp_name_in_duel != null && __isset.opp_name_in_duel) {
      field.Name = "opp_name_in_duel";
      field.Type = TType.UTF8;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Opp_name_in_duel);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints every field whether or not it is set. A null opponent name adds nothing after its
  /// label, and an undefined State prints as its number.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("PlayerStateChangeMessage(");
    sb.Append("Player_id: ");
    sb.Append(Player_id);
    sb.Append(",Is_registered: ");
    sb.Append(Is_registered);
    sb.Append(",Version: ");
    sb.Append(Version);
    sb.Append(",State: ");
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
