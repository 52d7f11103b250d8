/*
 * How often and what the client's log system sends.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Message with a byte array named Configure and a double Period, both optional.
/// </summary>
[System.SerializableAttribute]
public class GetLogsSystemConfigureMessage : TBase
{
  /// <summary>
  /// Kept as raw bytes; nothing in this class decodes them.
  /// </summary>
  private byte[] _configure;
  /// <summary>
  /// Starts at 0.0; as a value type it is sent whenever its flag is raised.
  /// </summary>
  private double _period;

  public GetLogsSystemConfigureMessage() {
  }

  public byte[] Configure
  {
    get
    {
      return _configure;
    }
    set
    {
      // Raises the flag that Write checks; assigning null still raises it, but Write then leaves
      // the field out.
      __isset.configure = true;
      this._configure = value;
    }
  }

  public double Period
  {
    get
    {
      return _period;
    }
    set
    {
      __isset.period = true;
      this._period = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool configure;
    public bool period;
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
          // Binary data uses the Thrift String wire type, and ReadBinary returns the bytes without
          // turning them into text.
          if (field.Type == TType.String) {
            Configure = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          // Accepted only with the Double wire type; any other type under ID 2 is skipped and
          // Period keeps its old value.
          if (field.Type == TType.Double) {
            Period = iprot.ReadDouble();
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
    TStruct struc = new TStruct("GetLogsSystemConfigureMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Bytes are sent only when flagged and non-null; an empty array is still sent.
    if (Configure != null && __isset.configure) {
      field.Name = "configure";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Configure);
      oprot.WriteFieldEnd();
    }
    // Sent whenever flagged, 0.0 included.
    if (__isset.period) {
      field.Name = "period";
      field.Type = TType.Double;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Period);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("GetLogsSystemConfigureMessage(");
    sb.Append("Configure: ");
    // A byte array appends as its type name, not its contents; Period is formatted by
    // StringBuilder.Append(double), which uses the current culture.
    sb.Append(Configure);
    sb.Append(",Period: ");
    sb.Append(Period);
    sb.Append(")");
    return sb.ToString();
  }

}
