/*
 * A ping from the server, which the client answers with a pong.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries two optional fields: a PING_FLAG enum sent as I32 under ID 1, and a double Ping_time
/// under ID 2.
/// </summary>
[System.SerializableAttribute]
public class PingMessage : TBase
{
  private PING_FLAG _flag;
  private double _ping_time;

  public PingMessage() {
  }

  /// <summary>
  /// Assigning any PING_FLAG value, including the enum's default, raises the flag, and Write then
  /// sends it.
  /// </summary>
  public PING_FLAG Flag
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

  public double Ping_time
  {
    get
    {
      return _ping_time;
    }
    set
    {
      __isset.ping_time = true;
      this._ping_time = value;
    }
  }

  /// <summary>
  /// The flags decide on their own which of the two fields Write sends, since neither field can be
  /// null.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool flag;
    public bool ping_time;
  }

  /// <summary>
  /// Field 1 must arrive as I32 and field 2 as Double, and any other case is skipped. Absent fields
  /// keep their earlier values.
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
          if (field.Type == TType.I32) {
            // The cast accepts any 32-bit number, including one that names no PING_FLAG member,
            // because C# does not check enum casts.
            Flag = (PING_FLAG)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Double) {
            Ping_time = iprot.ReadDouble();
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
    TStruct struc = new TStruct("PingMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.flag) {
      field.Name = "flag";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // Casting back to int sends the same number that was read, so an undefined flag value passes
      // through unchanged.
      oprot.WriteI32((int)Flag);
      oprot.WriteFieldEnd();
    }
    if (__isset.ping_time) {
      field.Name = "ping_time";
      field.Type = TType.Double;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      // The double is written as is. No unit or clock is applied to it here.
      oprot.WriteDouble(Ping_time);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("PingMessage(");
    sb.Append("Flag: ");
    // An enum's ToString gives the member name, or the plain number when the value names no
    // member.
    sb.Append(Flag);
    sb.Append(",Ping_time: ");
    sb.Append(Ping_time);
    sb.Append(")");
    return sb.ToString();
  }

}
