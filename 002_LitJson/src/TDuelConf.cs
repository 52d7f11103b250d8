/*
 * The duel settings the server sends with the duel start.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries a single double as Thrift field 1 with wire type Double.
/// </summary>
[System.SerializableAttribute]
public class TDuelConf : TBase
{
  private double _holster_scene_stop_time;

  public TDuelConf() {
  }

  public double Holster_scene_stop_time
  {
    get
    {
      return _holster_scene_stop_time;
    }
    set
    {
      __isset.holster_scene_stop_time = true;
      this._holster_scene_stop_time = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool holster_scene_stop_time;
  }

  /// <summary>
  /// Accepts field 1 only as a Double. Any other type or ID is skipped, which leaves the property
  /// and its flag as they were.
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
          if (field.Type == TType.Double) {
            Holster_scene_stop_time = iprot.ReadDouble();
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
    TStruct struc = new TStruct("TDuelConf");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Gated on the flag alone. A newly constructed object holds 0.0 but writes nothing, while one
    // explicitly set to 0.0 writes field 1.
    if (__isset.holster_scene_stop_time) {
      field.Name = "holster_scene_stop_time";
      field.Type = TType.Double;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Holster_scene_stop_time);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("TDuelConf(");
    sb.Append("Holster_scene_stop_time: ");
    // StringBuilder formats the double with the current culture, so the decimal separator can
    // vary, for example 1.5 or 1,5.
    sb.Append(Holster_scene_stop_time);
    sb.Append(")");
    return sb.ToString();
  }

}
