/*
 * The current state of one mission.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries one MissionState as Thrift field 1, sent on the wire as an I32. It is present only after
/// the Mission_state setter has run.
/// </summary>
[System.SerializableAttribute]
public class ValidateMissionStateResponseMessage : TBase
{
  private MissionState _mission_state;

  public ValidateMissionStateResponseMessage() {
  }

  public MissionState Mission_state
  {
    get
    {
      return _mission_state;
    }
    set
    {
      __isset.mission_state = true;
      this._mission_state = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool mission_state;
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
          if (field.Type == TType.I32) {
            // The cast does not check that the number is a defined MissionState member. An unknown
            // value is kept as that number and still marks the field present.
            Mission_state = (MissionState)iprot.ReadI32();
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
    TStruct struc = new TStruct("ValidateMissionStateResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Because the flag starts false, a new message whose state was never set sends just the stop
    // marker.
    if (__isset.mission_state) {
      field.Name = "mission_state";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // The enum goes out as an int, the same I32 that Read casts back to MissionState.
      oprot.WriteI32((int)Mission_state);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("ValidateMissionStateResponseMessage(");
    sb.Append("Mission_state: ");
    // Appending an enum gives its member name, or the bare number for an undefined value. An unset
    // field shows as the enum value 0.
    sb.Append(Mission_state);
    sb.Append(")");
    return sb.ToString();
  }

}
