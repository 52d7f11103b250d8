/*
 * Reselects the boost of a gang building.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Two optional number fields. Each setter raises its flag, and Write sends exactly the flagged
/// ones.
/// </summary>
[System.SerializableAttribute]
public class GangBuildingReselectMessage : TBase
{
  /// <summary>
  /// This is a 64-bit id, and Read accepts it only under TType.I64. An id sent as I32 would be
  /// skipped, leaving Building_id unset at 0.
  /// </summary>
  private long _building_id;
  private int _param;

  public GangBuildingReselectMessage() {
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

  /// <summary>
  /// Param is written whenever flagged, including 0, so an explicit 0 and an absent value differ
  /// only in __isset.
  /// </summary>
  public int Param
  {
    get
    {
      return _param;
    }
    set
    {
      __isset.param = true;
      this._param = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool building_id;
    public bool param;
  }

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      // Fields may arrive in any order. Read clears nothing first, so absent fields keep earlier
      // values.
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
        case 2:
          if (field.Type == TType.I32) {
            Param = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped so that data with extra fields still parses.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("GangBuildingReselectMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // These are value fields, so the flag alone decides whether they are written.
    if (__isset.building_id) {
      field.Name = "building_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Building_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.param) {
      field.Name = "param";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Param);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Both numbers print as they are, 0 when unset, so ToString does not show whether a field was
  /// flagged.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("GangBuildingReselectMessage(");
    sb.Append("Building_id: ");
    sb.Append(Building_id);
    sb.Append(",Param: ");
    sb.Append(Param);
    sb.Append(")");
    return sb.ToString();
  }

}
