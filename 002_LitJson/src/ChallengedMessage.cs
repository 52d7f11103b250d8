/*
 * Tells the player that another player challenges them to a duel.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Describes an incoming duel challenge with four optional fields: an opponent player struct (1), a
/// reason string (2), a countdown double (3) and an item struct (4).
/// </summary>
[System.SerializableAttribute]
public class ChallengedMessage : TBase
{
  private TPlayer _opponent;
  private string _challenge_reason;
  /// <summary>
  /// Stored as a double; this class does not fix its unit.
  /// </summary>
  private double _duelStartCountDown;
  private TItemDesc _luck_item;

  public ChallengedMessage() {
  }

  public TPlayer Opponent
  {
    get
    {
      return _opponent;
    }
    set
    {
      __isset.opponent = true;
      this._opponent = value;
    }
  }

  public string Challenge_reason
  {
    get
    {
      return _challenge_reason;
    }
    set
    {
      __isset.challenge_reason = true;
      // A null string still raises the flag, but Write skips it because it also checks for null.
      this._challenge_reason = value;
    }
  }

  public double DuelStartCountDown
  {
    get
    {
      return _duelStartCountDown;
    }
    set
    {
      __isset.duelStartCountDown = true;
      this._duelStartCountDown = value;
    }
  }

  public TItemDesc Luck_item
  {
    get
    {
      return _luck_item;
    }
    set
    {
      __isset.luck_item = true;
      this._luck_item = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool opponent;
    public bool challenge_reason;
    public bool duelStartCountDown;
    public bool luck_item;
  }

  /// <summary>
  /// Read fills only the fields present in the stream and clears none of the others. Decoding into
  /// a reused instance therefore keeps earlier values and flags for fields that are absent.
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
            // Opponent is replaced by a new TPlayer before its nested Read, so its contents come
            // only from this stream.
            Opponent = new TPlayer();
            Opponent.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          // Strings travel as Thrift UTF8. A field 2 with any other type is skipped and the reason
          // is left unchanged.
          if (field.Type == TType.UTF8) {
            Challenge_reason = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Double) {
            DuelStartCountDown = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Struct) {
            // As with Opponent, a new TItemDesc is created first and then fills itself from the
            // nested struct.
            Luck_item = new TItemDesc();
            Luck_item.Read(iprot);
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
    TStruct struc = new TStruct("ChallengedMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Reference-typed fields are written only if the value is non-null and the flag is raised. The
    // double in field 3 below needs only its flag.
    if (Opponent != null && __isset.opponent) {
      field.Name = "opponent";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Opponent.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Challenge_reason != null && __isset.challenge_reason) {
      field.Name = "challenge_reason";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Challenge_reason);
      oprot.WriteFieldEnd();
    }
    // A countdown of 0.0 is still sent if it was assigned, because only the flag is checked.
    if (__isset.duelStartCountDown) {
      field.Name = "duelStartCountDown";
      field.Type = TType.Double;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(DuelStartCountDown);
      oprot.WriteFieldEnd();
    }
    if (Luck_item != null && __isset.luck_item) {
      field.Name = "luck_item";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      Luck_item.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("ChallengedMessage(");
    sb.Append("Opponent: ");
    sb.Append(Opponent== null ? "<null>" : Opponent.ToString());
    sb.Append(",Challenge_reason: ");
    // A null reason appends nothing, so "Challenge_reason: " is followed directly by the next
    // comma.
    sb.Append(Challenge_reason);
    sb.Append(",DuelStartCountDown: ");
    // The double is formatted with the current culture's number format.
    sb.Append(DuelStartCountDown);
    sb.Append(",Luck_item: ");
    sb.Append(Luck_item== null ? "<null>" : Luck_item.ToString());
    sb.Append(")");
    return sb.ToString();
  }

}
