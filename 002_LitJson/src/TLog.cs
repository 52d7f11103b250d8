/*
 * One log record of the client's log system, with its payload as JSON.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Instances are the elements of TLogsList.Logs, whose Read creates one per list entry and calls
/// Read on it.
/// </summary>
[System.SerializableAttribute]
public class TLog : TBase
{
  /// <summary>
  /// The JSON text is kept as raw bytes; nothing in this class parses, encodes or checks it.
  /// </summary>
  private byte[] _json_payload;
  private string _system;

  public TLog() {
  }

  public byte[] Json_payload
  {
    get
    {
      return _json_payload;
    }
    set
    {
      __isset.json_payload = true;
      this._json_payload = value;
    }
  }

  public string System
  {
    get
    {
      return _system;
    }
    set
    {
      __isset.system = true;
      this._system = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool json_payload;
    public bool system;
  }

  /// <summary>
  /// Field 1 must carry the String tag and is read as bytes; field 2 must carry the UTF8 tag and is
  /// read as text. Anything else is skipped and leaves that property as it was.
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
          if (field.Type == TType.String) {
            Json_payload = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            System = iprot.ReadString();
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
    TStruct struc = new TStruct("TLog");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Each field needs its flag and a non-null value; a zero-length payload still goes out as an
    // empty binary field.
    if (Json_payload != null && __isset.json_payload) {
      field.Name = "json_payload";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Json_payload);
      oprot.WriteFieldEnd();
    }
    if (System != null && __isset.system) {
      field.Name = "system";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(System);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Json_payload goes through Append(object) and so prints the array's type name, not the JSON; a
  /// null System appends nothing.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("TLog(");
    sb.Append("Json_payload: ");
    sb.Append(Json_payload);
    sb.Append(",System: ");
    sb.Append(System);
    sb.Append(")");
    return sb.ToString();
  }

}
