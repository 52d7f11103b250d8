/*
 * Asks for the current state of one mission.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries one mission id as Thrift field 1, an I32. It is written only after the Mission_id setter
/// has run, even if the setter stored 0.
/// </summary>
[System.SerializableAttribute]
public class ValidateMissionStateMessage : TBase
{
  private int _mission_id;

  public ValidateMissionStateMessage() {
  }

  public int Mission_id
  {
    get
    {
      return _mission_id;
    }
    set
    {
      __isset.mission_id = true;
      this._mission_id = value;
    }
  }

  /// <summary>
  /// Holds the presence flag for mission_id. It starts false, so Write on a new message sends only
  /// the stop marker.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool mission_id;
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
          // Only an I32 under ID 1 is read. Any other type under ID 1, and any other ID, is
          // skipped, so the struct still parses when the sender adds fields.
          if (field.Type == TType.I32) {
            Mission_id = iprot.ReadI32();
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
    TStruct struc = new TStruct("ValidateMissionStateMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.mission_id) {
      field.Name = "mission_id";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Mission_id);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints Mission_id even when its flag is false, in which case it shows as 0.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("ValidateMissionStateMessage(");
    sb.Append("Mission_id: ");
    sb.Append(Mission_id);
    sb.Append(")");
    return sb.ToString();
  }

}
