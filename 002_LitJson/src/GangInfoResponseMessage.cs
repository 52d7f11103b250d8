/*
 * A gang's details.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Response with a GANG_INFO_CODE result, a text description and an optional TGang holding the
/// gang's data.
/// </summary>
[System.SerializableAttribute]
public class GangInfoResponseMessage : TBase
{
  /// <summary>
  /// Holds the enum's zero value until it is set; Write sends it whenever its flag is raised.
  /// </summary>
  private GANG_INFO_CODE _result_code;
  private string _desc;
  /// <summary>
  /// Filled by TGang.Read, which reads the nested struct up to its own Stop marker.
  /// </summary>
  private TGang _gang_data;

  public GangInfoResponseMessage() {
  }

  public GANG_INFO_CODE Result_code
  {
    get
    {
      return _result_code;
    }
    set
    {
      // Setters raise the flags that Write checks, so these properties are the only way to get a
      // value sent.
      __isset.result_code = true;
      this._result_code = value;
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

  public TGang Gang_data
  {
    get
    {
      return _gang_data;
    }
    set
    {
      __isset.gang_data = true;
      this._gang_data = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool result_code;
    public bool desc;
    public bool gang_data;
  }

  /// <summary>
  /// Fields missing from the stream keep their earlier values, because nothing is cleared before
  /// the loop.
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
            // The cast accepts any int, so a result code outside GANG_INFO_CODE survives as a bare
            // number.
            Result_code = (GANG_INFO_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            // Accepted only with the UTF8 wire type; any other type under ID 2 is skipped and Desc
            // stays unchanged.
            Desc = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Struct) {
            // Each read of ID 3 replaces Gang_data with a new TGang instead of merging into the
            // old one.
            Gang_data = new TGang();
            Gang_data.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped whole, so newer peers may add fields without breaking this Read.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes the fields in ID order 1, 2, 3 through one reused TField header, then the Stop marker.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("GangInfoResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Sent whenever flagged, including a zero code.
    if (__isset.result_code) {
      field.Name = "result_code";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Result_code);
      oprot.WriteFieldEnd();
    }
    // Both the flag and a non-null value are needed; an empty description is still sent.
    if (Desc != null && __isset.desc) {
      field.Name = "desc";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Desc);
      oprot.WriteFieldEnd();
    }
    // The nested struct writes itself between this field's begin and end calls.
    if (Gang_data != null && __isset.gang_data) {
      field.Name = "gang_data";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      Gang_data.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("GangInfoResponseMessage(");
    sb.Append("Result_code: ");
    sb.Append(Result_code);
    sb.Append(",Desc: ");
    // A null description appends nothing, leaving "Desc: " empty.
    sb.Append(Desc);
    sb.Append(",Gang_data: ");
    // A null Gang_data prints as "<null>"; otherwise TGang's own ToString is used.
    sb.Append(Gang_data== null ? "<null>" : Gang_data.ToString());
    sb.Append(")");
    return sb.ToString();
  }

}
