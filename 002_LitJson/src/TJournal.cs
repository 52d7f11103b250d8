/*
 * One entry of a player's journal.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class TJournal : TBase
{
  /// <summary>
  /// Timestamp is passed through as the double it was read or set as; nothing here converts or
  /// checks it.
  /// </summary>
  private double _timestamp;
  private string _desc;

  public TJournal() {
  }

  public double Timestamp
  {
    get
    {
      return _timestamp;
    }
    set
    {
      __isset.timestamp = true;
      this._timestamp = value;
    }
  }

  public string Desc
  {
    get
    {
      return _desc;
    }
    set
    {
      __isset.desc = true;
      this._desc = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool timestamp;
    public bool desc;
  }

  /// <summary>
  /// Accepts field 1 only with the Double tag and field 2 only with UTF8. Other tags and IDs are
  /// skipped, and missing fields keep their current values.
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
            Timestamp = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Desc = iprot.ReadString();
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

  /// <summary>
  /// Writes field 1 and then field 2, followed by the stop marker that ends the peer's read loop.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TJournal");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Only the flag is checked, so an assigned Timestamp of 0.0 is still written.
    if (__isset.timestamp) {
      field.Name = "timestamp";
      field.Type = TType.Double;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Timestamp);
      oprot.WriteFieldEnd();
    }
    // A Desc assigned null is flagged but left out, so the peer reads it as absent rather than
    // empty.
    if (Desc != null && __isset.desc) {
      field.Name = "desc";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Desc);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints both values regardless of flags; a null Desc appends nothing after its label.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("TJournal(");
    sb.Append("Timestamp: ");
    sb.Append(Timestamp);
    sb.Append(",Desc: ");
    sb.Append(Desc);
    sb.Append(")");
    return sb.ToString();
  }

}
