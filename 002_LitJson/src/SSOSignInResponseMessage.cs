/*
 * The result of signing in, with the player's startup data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class SSOSignInResponseMessage : TBase
{
  /// <summary>
  /// Backing fields hold the values, while the matching __isset flag records whether each one was
  /// assigned, because the int and enum fields have no null to mark absence.
  /// </summary>
  private string _desc;
  private SIGN_IN_CODE _result_code;
  private GetMyInfoResponseMessage _get_my_info_resp;
  private int _win_count;
  private int _lose_count;
  private string _url;

  public SSOSignInResponseMessage() {
  }

  public string Desc
  {
    get
    {
      return _desc;
    }
    set
    {
      // Any assignment sets the flag, null included; Write still drops a null string, so Desc =
      // null marks the field as set but nothing is sent.
      __isset.desc = true;
      this._desc = value;
    }
  }

  public SIGN_IN_CODE Result_code
  {
    get
    {
      return _result_code;
    }
    set
    {
      __isset.result_code = true;
      this._result_code = value;
    }
  }

  public GetMyInfoResponseMessage Get_my_info_resp
  {
    get
    {
      return _get_my_info_resp;
    }
    set
    {
      __isset.get_my_info_resp = true;
      this._get_my_info_resp = value;
    }
  }

  public int Win_count
  {
    get
    {
      return _win_count;
    }
    set
    {
      __isset.win_count = true;
      this._win_count = value;
    }
  }

  public int Lose_count
  {
    get
    {
      return _lose_count;
    }
    set
    {
      __isset.lose_count = true;
      this._lose_count = value;
    }
  }

  public string Url
  {
    get
    {
      return _url;
    }
    set
    {
      __isset.url = true;
      this._url = value;
    }
  }

  /// <summary>
  /// One flag per field, all false on a new object; Read sets them through the property setters and
  /// Write checks them, so a caller can clear a flag to leave that field out of the next Write.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool desc;
    public bool result_code;
    public bool get_my_info_resp;
    public bool win_count;
    public bool lose_count;
    public bool url;
  }

  /// <summary>
  /// Reads fields in any order until the Stop marker. An unknown ID, or a known ID with an
  /// unexpected type tag, is skipped, and that property and its flag keep their previous values.
  /// Flags are never cleared here, so reusing an object keeps any field the new message lacks.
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
          if (field.Type == TType.UTF8) {
            Desc = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            // The int is cast without checking it is a defined SIGN_IN_CODE member, so an unknown
            // code is kept as a raw number.
            Result_code = (SIGN_IN_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Struct) {
            // A fresh nested object is made each time ID 3 appears; if it appears twice, the later
            // one replaces the first.
            Get_my_info_resp = new GetMyInfoResponseMessage();
            Get_my_info_resp.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Win_count = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Lose_count = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.UTF8) {
            Url = iprot.ReadString();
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
  /// Emits fields in ID order, each only if its flag is set and, for strings and the nested struct,
  /// only if the value is non-null. Example: a new object with only Win_count = 0 assigned writes
  /// field 4 with the value 0, then Stop.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("SSOSignInResponseMessage");
    oprot.WriteStructBegin(struc);
    // One TField is refilled with a name, type and ID before each WriteFieldBegin.
    TField field = new TField();
    if (Desc != null && __isset.desc) {
      field.Name = "desc";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Desc);
      oprot.WriteFieldEnd();
    }
    if (__isset.result_code) {
      field.Name = "result_code";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Result_code);
      oprot.WriteFieldEnd();
    }
    if (Get_my_info_resp != null && __isset.get_my_info_resp) {
      field.Name = "get_my_info_resp";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      Get_my_info_resp.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (__isset.win_count) {
      field.Name = "win_count";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Win_count);
      oprot.WriteFieldEnd();
    }
    if (__isset.lose_count) {
      field.Name = "lose_count";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Lose_count);
      oprot.WriteFieldEnd();
    }
    if (Url != null && __isset.url) {
      field.Name = "url";
      field.Type = TType.UTF8;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Url);
      oprot.WriteFieldEnd();
    }
    // The Stop marker is what ends the reading loop on the receiving side.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints every value whether or not its flag is set, so an unset int shows 0 and a null string
  /// appends nothing.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("SSOSignInResponseMessage(");
    sb.Append("Desc: ");
    sb.Append(Desc);
    sb.Append(",Result_code: ");
    sb.Append(Result_code);
    sb.Append(",Get_my_info_resp: ");
    sb.Append(Get_my_info_resp== null ? "<null>" : Get_my_info_resp.ToString());
    sb.Append(",Win_count: ");
    sb.Append(Win_count);
    sb.Append(",Lose_count: ");
    sb.Append(Lose_count);
    sb.Append(",Url: ");
    sb.Append(Url);
    sb.Append(")");
    return sb.ToString();
  }

}
