/*
 * Asks the server for duels with any free players.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries one optional 32-bit count as a Thrift struct. Implementing TBase lets the protocol layer
/// call Read and Write on it directly.
/// </summary>
[System.SerializableAttribute]
public class ChallengeAnyoneMessage : TBase
{
  private int _count;

  public ChallengeAnyoneMessage() {
  }

  public int Count
  {
    get
    {
      return _count;
    }
    set
    {
      // The flag is raised before the value is stored, and Write checks only this flag. So
      // assigning 0 still puts the field on the wire, while a count that was never assigned is
      // left out.
      __isset.count = true;
      this._count = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool count;
  }

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      field = iprot.ReadFieldBegin();
      // Stop marks the end of the struct, and this break is the loop's only exit.
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I32) {
            Count = iprot.ReadI32();
          } else { 
            // A field 1 with an unexpected type is skipped rather than converted, and Count and
            // its flag stay as they were.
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
    TStruct struc = new TStruct("ChallengeAnyoneMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.count) {
      field.Name = "count";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Count);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("ChallengeAnyoneMessage(");
    sb.Append("Count: ");
    // Prints Count even if it was never set, and then shows 0.
    sb.Append(Count);
    sb.Append(")");
    return sb.ToString();
  }

}
