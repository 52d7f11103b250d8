/*
 * Asks the server to act on a city building (build, upgrade, boost, collect...).
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Asks for one action on one city building. It has five optional fields: an action enum (1), a
/// building ID (2), a string flag (3), an integer parameter (4) and a diamond switch (5).
/// </summary>
[System.SerializableAttribute]
public class CityBuildingActionMessage : TBase
{
  /// <summary>
  /// CITYBUILDING_ACTION travels as an I32, cast to and from int.
  /// </summary>
  private CITYBUILDING_ACTION _action;
  private long _building_id;
  private string _flag;
  private int _param;
  private bool _use_diamond;

  public CityBuildingActionMessage() {
  }

  public CITYBUILDING_ACTION Action
  {
    get
    {
      return _action;
    }
    set
    {
      __isset.action = true;
      this._action = value;
    }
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

  public bool Use_diamond
  {
    get
    {
      return _use_diamond;
    }
    set
    {
      // Because of this flag, setting Use_diamond to false still sends an explicit false, which is
      // not the same as leaving it unset.
      __isset.use_diamond = true;
      this._use_diamond = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool action;
    public bool building_id;
    public bool flag;
    public bool param;
    public bool use_diamond;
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
            // The cast does not check that the int names a CITYBUILDING_ACTION member, so any
            // number is accepted.
            Action = (CITYBUILDING_ACTION)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            Building_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            Flag = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Param = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Bool) {
            // Only a Bool field fills Use_diamond; any other type under ID 5 is skipped.
            Use_diamond = iprot.ReadBool();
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
    TStruct struc = new TStruct("CityBuildingActionMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // The value-typed fields (action, building_id, param, use_diamond) depend only on their flags.
    // Flag, the one string, must also be non-null to be written.
    if (__isset.action) {
      field.Name = "action";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Action);
      oprot.WriteFieldEnd();
    }
    if (__isset.building_id) {
      field.Name = "building_id";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Building_id);
      oprot.WriteFieldEnd();
    }
    if (Flag != null && __isset.flag) {
      field.Name = "flag";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Flag);
      oprot.WriteFieldEnd();
    }
    // Param is written once flagged, including 0 or a negative value.
    if (__isset.param) {
      field.Name = "param";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Param);
      oprot.WriteFieldEnd();
    }
    // Written last, after the other four fields, in ascending ID order.
    if (__isset.use_diamond) {
      field.Name = "use_diamond";
      field.Type = TType.Bool;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Use_diamond);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("CityBuildingActionMessage(");
    sb.Append("Action: ");
    sb.Append(Action);
    sb.Append(",Building_id: ");
    sb.Append(Building_id);
    sb.Append(",Flag: ");
    sb.Append(Flag);
    sb.Append(",Param: ");
    sb.Append(Param);
    sb.Append(",Use_diamond: ");
    // A bool appends as True or False, and an unset Use_diamond shows False.
    sb.Append(Use_diamond);
    sb.Append(")");
    return sb.ToString();
  }

}
