/*
 * Challenges another player to a duel.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Asks for a duel against one opponent, identified by a 64-bit ID in field 1.
/// </summary>
[System.SerializableAttribute]
public class ChallengeMessage : TBase
{
  private long _opponent_id;

  public ChallengeMessage() {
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

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool opponent_id;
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
          // Only an I64 field fills Opponent_id. An I32 under the same ID is skipped, so both
          // sides must agree on the 64-bit type.
          if (field.Type == TType.I64) {
            Opponent_id = iprot.ReadI64();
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
    TStruct struc = new TStruct("ChallengeMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A long can't be null, so the flag alone gates this write. An ID of 0 is sent once it has
    // been assigned.
    if (__isset.opponent_id) {
      field.Name = "opponent_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Opponent_id);
      oprot.WriteFieldEnd();
    }
    // The stop marker ends the struct and is what the reader's loop waits for.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("ChallengeMessage(");
    sb.Append("Opponent_id: ");
    sb.Append(Opponent_id);
    sb.Append(")");
    return sb.ToString();
  }

}
