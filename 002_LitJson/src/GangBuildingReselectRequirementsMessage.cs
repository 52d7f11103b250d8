/*
 * Asks what reselecting the boost of a gang building requires.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Holds a single optional building id, sent only after it has been assigned.
/// </summary>
[System.SerializableAttribute]
public class GangBuildingReselectRequirementsMessage : TBase
{
  /// <summary>
  /// Read accepts only TType.I64 for this field. A value sent under another type is skipped and
  /// left unset.
  /// </summary>
  private long _building_id;

  public GangBuildingReselectRequirementsMessage() {
  }

  public long Building_id
  {
    get
    {
      return _building_id;
    }
    set
    {
      __isset.building_id = true;
      this._building_id = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool building_id;
  }

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    // Read loops until Stop and skips every ID other than 1. It resets nothing, so a missing id
    // keeps the instance's earlier value.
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
            Building_id = iprot.ReadI64();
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
    TStruct struc = new TStruct("GangBuildingReselectRequirementsMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A flagged id is written even when it is 0. An id that was never assigned is omitted
    // entirely.
    if (__isset.building_id) {
      field.Name = "building_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Building_id);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints 0 for an id that was never set, the same as for an explicit 0.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("GangBuildingReselectRequirementsMessage(");
    sb.Append("Building_id: ");
    sb.Append(Building_id);
    sb.Append(")");
    return sb.ToString();
  }

}
