/*
 * Who drew before the signal and the hit points left.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A Thrift struct with two optional fields: field 1 is a 64-bit integer and field 2 is a double.
/// Each property's setter also raises the matching flag in __isset, and only flagged fields are
/// written.
/// </summary>
[System.SerializableAttribute]
public class HolsterFaultResponseMessage : TBase
{
  private long _fault_player_id;
  private double _hp;

  public HolsterFaultResponseMessage() {
  }

  public long Fault_player_id
  {
    get
    {
      return _fault_player_id;
    }
    set
    {
      __isset.fault_player_id = true;
      this._fault_player_id = value;
    }
  }

  public double Hp
  {
    get
    {
      return _hp;
    }
    set
    {
      __isset.hp = true;
      this._hp = value;
    }
  }

  /// <summary>
  /// Presence flags, one per field. A field set to its default (0 or 0.0) still counts as present
  /// once its setter has run. Only a setter or Read raises a flag, and nothing here lowers one.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool fault_player_id;
    public bool hp;
  }

  /// <summary>
  /// Reads fields until the Stop marker. A field with an unknown ID, or with a wire type other than
  /// the expected one, is skipped and leaves its property and flag as they were. Flags raised
  /// before the call are not cleared.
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
            Fault_player_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Double) {
            Hp = iprot.ReadDouble();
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
  /// Fields go out in ID order. For example, with only Hp set to 42.5, this writes field 2 and then
  /// Stop; reading that back leaves Fault_player_id at 0 with its flag false.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("HolsterFaultResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.fault_player_id) {
      field.Name = "fault_player_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Fault_player_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.hp) {
      field.Name = "hp";
      field.Type = TType.Double;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Hp);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("HolsterFaultResponseMessage(");
    sb.Append("Fault_player_id: ");
    sb.Append(Fault_player_id);
    sb.Append(",Hp: ");
    sb.Append(Hp);
    sb.Append(")");
    return sb.ToString();
  }

}
