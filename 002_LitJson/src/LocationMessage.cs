/*
 * The device's location.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries two optional doubles across a Thrift protocol: Lon as field 1 and Lat as field 2. The
/// setters raise per-field __isset flags. Read accepts each value only with the Double wire type
/// and skips anything else. Write sends each field whose flag is set, so a message can carry one
/// coordinate without the other.
/// </summary>
[System.SerializableAttribute]
public class LocationMessage : TBase
{
  private double _lon;
  private double _lat;

  public LocationMessage() {
  }

  public double Lon
  {
    get
    {
      return _lon;
    }
    set
    {
      __isset.lon = true;
      this._lon = value;
    }
  }

  public double Lat
  {
    get
    {
      return _lat;
    }
    set
    {
      __isset.lat = true;
      this._lat = value;
    }
  }

  /// <summary>
  /// An unset coordinate reads as the default 0.0, the same as a real zero, so these flags are the
  /// only record of which fields were given.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool lon;
    public bool lat;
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
          if (field.Type == TType.Double) {
            Lon = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Double) {
            Lat = iprot.ReadDouble();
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
    TStruct struc = new TStruct("LocationMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.lon) {
      field.Name = "lon";
      field.Type = TType.Double;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Lon);
      oprot.WriteFieldEnd();
    }
    if (__isset.lat) {
      field.Name = "lat";
      field.Type = TType.Double;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Lat);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Unset coordinates print as 0, so ToString alone does not show which fields were actually
  /// present.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("LocationMessage(");
    sb.Append("Lon: ");
    sb.Append(Lon);
    sb.Append(",Lat: ");
    sb.Append(Lat);
    sb.Append(")");
    return sb.ToString();
  }

}
