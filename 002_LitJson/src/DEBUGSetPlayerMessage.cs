/*
 * Debug only: sets the player's profile on the server.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries nine optional player settings as one Thrift struct with field IDs 1 to 9: a username, an
/// item code, a raw dressing blob, level, reward, wampum, a female flag, money and a reset flag.
/// Setters mark fields in __isset and Read assigns through them, so a decoded field counts as set.
/// Write sends value-type fields whenever they are flagged. It sends the reference-type fields
/// Username and Dressing only when they are also non-null.
/// </summary>
[System.SerializableAttribute]
public class DEBUGSetPlayerMessage : TBase
{
  private string _username;
  private DEBUG_SET_ITEMS_CODE _items;
  private byte[] _dressing;
  private int _level;
  private int _reward;
  private int _wampum;
  private bool _is_female;
  private int _money;
  private bool _reset_character;

  public DEBUGSetPlayerMessage() {
  }

  public string Username
  {
    get
    {
      return _username;
    }
    set
    {
      __isset.username = true;
      this._username = value;
    }
  }

  public DEBUG_SET_ITEMS_CODE Items
  {
    get
    {
      return _items;
    }
    set
    {
      __isset.items = true;
      this._items = value;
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

  public int Reward
  {
    get
    {
      return _reward;
    }
    set
    {
      __isset.reward = true;
      this._reward = value;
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

  public bool Is_female
  {
    get
    {
      return _is_female;
    }
    set
    {
      __isset.is_female = true;
      this._is_female = value;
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

  public bool Reset_character
  {
    get
    {
      return _reset_character;
    }
    set
    {
      __isset.reset_character = true;
      this._reset_character = value;
    }
  }

  /// <summary>
  /// One flag per field. They matter most for Is_female and Reset_character, since an unflagged
  /// false and an assigned false look the same through the properties.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool username;
    public bool items;
    public bool dressing;
    public bool level;
    public bool reward;
    public bool wampum;
    public bool is_female;
    public bool money;
    public bool reset_character;
  }

  /// <summary>
  /// Fields are read until the Stop marker, in any order. The instance is not reset first, so
  /// fields missing from the input keep their previous values and flags.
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
          if (field.Type == TType.UTF8) {
            Username = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            // The I32 is cast straight to the enum, so a number with no named member is still
            // stored as that number.
            Items = (DEBUG_SET_ITEMS_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // Binary data travels with the String wire type and is read as raw bytes. Field 3 with
          // any other wire type is skipped.
          if (field.Type == TType.String) {
            Dressing = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Reward = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Wampum = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          // Bools are accepted only as the Bool wire type. An integer 0 or 1 in field 7 is skipped
          // and Is_female is left as it was.
          if (field.Type == TType.Bool) {
            Is_female = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.I32) {
            Money = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.Bool) {
            Reset_character = iprot.ReadBool();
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
  /// A single TField is refilled for each sent field, and fields go out in ID order 1 to 9.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("DEBUGSetPlayerMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Username != null && __isset.username) {
      field.Name = "username";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Username);
      oprot.WriteFieldEnd();
    }
    // The enum goes out as its underlying int, so Read's cast restores the same value, named or
    // not.
    if (__isset.items) {
      field.Name = "items";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Items);
      oprot.WriteFieldEnd();
    }
    // Dressing is left out if null, even when flagged. An empty array is non-null and is sent as
    // zero bytes.
    if (Dressing != null && __isset.dressing) {
      field.Name = "dressing";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Dressing);
      oprot.WriteFieldEnd();
    }
    if (__isset.level) {
      field.Name = "level";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Level);
      oprot.WriteFieldEnd();
    }
    if (__isset.reward) {
      field.Name = "reward";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Reward);
      oprot.WriteFieldEnd();
    }
    if (__isset.wampum) {
      field.Name = "wampum";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Wampum);
      oprot.WriteFieldEnd();
    }
    // Bools are written whenever flagged, so an assigned false is sent and differs on the wire
    // from one never assigned.
    if (__isset.is_female) {
      field.Name = "is_female";
      field.Type = TType.Bool;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_female);
      oprot.WriteFieldEnd();
    }
    if (__isset.money) {
      field.Name = "money";
      field.Type = TType.I32;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Money);
      oprot.WriteFieldEnd();
    }
    if (__isset.reset_character) {
      field.Name = "reset_character";
      field.Type = TType.Bool;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Reset_character);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Every value is printed regardless of its flag. Items appears as its enum name when one is
  /// defined, Dressing as the array type name rather than its bytes, and a null Username as
  /// nothing.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("DEBUGSetPlayerMessage(");
    sb.Append("Username: ");
    sb.Append(Username);
    sb.Append(",Items: ");
    sb.Append(Items);
    sb.Append(",Dressing: ");
    sb.Append(Dressing);
    sb.Append(",Level: ");
    sb.Append(Level);
    sb.Append(",Reward: ");
    sb.Append(Reward);
    sb.Append(",Wampum: ");
    sb.Append(Wampum);
    sb.Append(",Is_female: ");
    sb.Append(Is_female);
    sb.Append(",Money: ");
    sb.Append(Money);
    sb.Append(",Reset_character: ");
    sb.Append(Reset_character);
    sb.Append(")");
    return sb.ToString();
  }

}
