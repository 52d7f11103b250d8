/*
 * Steals money from a player, after a won duel or from the player's details.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Serializes a money-steal request over Thrift. Its fields are the opponent's 64-bit id (field 1),
/// a PLAYER_STATUS enum (2), a tutorial bool (3) and a STEAL_MONEY_SCENARIO enum (4). Each property
/// setter marks its __isset flag. Write sends only the flagged fields, so a caller that never sets
/// Tutorial sends no field 3 at all rather than false. Read walks the fields until Stop, stores the
/// ones that match through the setters and skips the rest.
/// </summary>
[System.SerializableAttribute]
public class StealMoneyMessage : TBase
{
  private long _opponent_id;
  private PLAYER_STATUS _status;
  /// <summary>
  /// An unset _tutorial and one set to false both read back as false; only __isset.tutorial shows
  /// which happened.
  /// </summary>
  private bool _tutorial;
  private STEAL_MONEY_SCENARIO _scenario;

  public StealMoneyMessage() {
  }

  public long Opponent_id
  {
    get
    {
      return _opponent_id;
    }
    set
    {
      __isset.opponent_id = true;
      this._opponent_id = value;
    }
  }

  public PLAYER_STATUS Status
  {
    get
    {
      return _status;
    }
    set
    {
      __isset.status = true;
      this._status = value;
    }
  }

  public bool Tutorial
  {
    get
    {
      return _tutorial;
    }
    set
    {
      __isset.tutorial = true;
      this._tutorial = value;
    }
  }

  public STEAL_MONEY_SCENARIO Scenario
  {
    get
    {
      return _scenario;
    }
    set
    {
      __isset.scenario = true;
      this._scenario = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool opponent_id;
    public bool status;
    public bool tutorial;
    public bool scenario;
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
          if (field.Type == TType.I64) {
            Opponent_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            // Both enums arrive as raw I32 values and are cast without a check, so a value with no
            // named member, such as 42, is stored as is.
            Status = (PLAYER_STATUS)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Bool) {
            // Field 3 must arrive with wire type Bool; if a peer sends it as an integer, the field
            // is skipped and the flag stays unset.
            Tutorial = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Scenario = (STEAL_MONEY_SCENARIO)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // ReadFieldEnd runs for stored and skipped fields alike, which keeps the protocol's field
      // framing balanced before the next ReadFieldBegin.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("StealMoneyMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.opponent_id) {
      field.Name = "opponent_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Opponent_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.status) {
      field.Name = "status";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Status);
      oprot.WriteFieldEnd();
    }
    if (__isset.tutorial) {
      field.Name = "tutorial";
      field.Type = TType.Bool;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Tutorial);
      oprot.WriteFieldEnd();
    }
    // Fields go out in ID order, but Read matches each one by its ID, so a reader accepts them in
    // any order.
    if (__isset.scenario) {
      field.Name = "scenario";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Scenario);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("StealMoneyMessage(");
    sb.Append("Opponent_id: ");
    sb.Append(Opponent_id);
    sb.Append(",Status: ");
    sb.Append(Status);
    sb.Append(",Tutorial: ");
    sb.Append(Tutorial);
    sb.Append(",Scenario: ");
    // Enums are appended by name through Enum.ToString, or as a number when the value has no named
    // member.
    sb.Append(Scenario);
    sb.Append(")");
    return sb.ToString();
  }

}
