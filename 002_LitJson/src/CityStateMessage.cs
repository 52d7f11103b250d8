/*
 * Asks for a player's whole city.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A Thrift struct with a 64-bit player id as field 1 and a flag string as field 2. Setters mark
/// fields in __isset, Read assigns through them, and Write sends only flagged fields.
/// </summary>
[System.SerializableAttribute]
public class CityStateMessage : TBase
{
  private long _player_id;
  private string _flag;

  public CityStateMessage() {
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

  public string Flag
  {
    get
    {
      return _flag;
    }
    set
    {
      __isset.flag = true;
      this._flag = value;
    }
  }

  /// <summary>
  /// Player_id is a long, so its flag is the only thing that tells Write whether to send it; an id
  /// of 0 that was assigned is still written.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool player_id;
    public bool flag;
  }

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
          // The id must arrive as I64. An I32 value for field 1 is skipped rather than widened,
          // leaving Player_id unchanged.
          if (field.Type == TType.I64) {
            Player_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Flag = iprot.ReadString();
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
    TStruct struc = new TStruct("CityStateMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.player_id) {
      field.Name = "player_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Player_id);
      oprot.WriteFieldEnd();
    }
    // Flag needs both a set flag and a non-null value; assigning null marks it set, but nothing is
    // written.
    if (Flag != null && __isset.flag) {
      field.Name = "flag";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Flag);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("CityStateMessage(");
    sb.Append("Player_id: ");
    sb.Append(Player_id);
    sb.Append(",Flag: ");
    sb.Append(Flag);
    sb.Append(")");
    return sb.ToString();
  }

}
