/*
 * The result of setting the player's name, with the player's startup data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries a CHANGE_USERNAME_CODE, a nested GetMyInfoResponseMessage and a string as Thrift fields
/// 1 to 3. The nested message is read and written by calling its own Read and Write on the same
/// protocol, so its fields sit inside this struct on the wire. Setters raise __isset, and Write
/// sends only flagged fields; the two reference-typed fields also need to be non-null.
/// </summary>
[System.SerializableAttribute]
public class SSOChangeNameResponseMessage : TBase
{
  private CHANGE_USERNAME_CODE _result_code;
  /// <summary>
  /// Stays null when field 2 is missing from the stream or arrives with another wire type.
  /// </summary>
  private GetMyInfoResponseMessage _get_my_info_resp;
  private string _desc;

  public SSOChangeNameResponseMessage() {
  }

  public CHANGE_USERNAME_CODE Result_code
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
    public bool result_code;
    public bool get_my_info_resp;
    public bool desc;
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
            // Codes with no named member pass through as plain integers.
            Result_code = (CHANGE_USERNAME_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            // A fresh instance is made for each field 2 that is read, so a repeated field replaces
            // the earlier nested message instead of merging into it.
            Get_my_info_resp = new GetMyInfoResponseMessage();
            // The nested Read consumes the inner struct through its own stop marker, which leaves
            // the protocol at this field's end.
            Get_my_info_resp.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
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

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("SSOChangeNameResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.result_code) {
      field.Name = "result_code";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Result_code);
      oprot.WriteFieldEnd();
    }
    if (Get_my_info_resp != null && __isset.get_my_info_resp) {
      field.Name = "get_my_info_resp";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      // The nested Write emits the inner struct's begin, fields, stop marker and end within this
      // field.
      Get_my_info_resp.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Desc != null && __isset.desc) {
      field.Name = "desc";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Desc);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("SSOChangeNameResponseMessage(");
    sb.Append("Result_code: ");
    sb.Append(Result_code);
    sb.Append(",Get_my_info_resp: ");
    // The nested message is printed through its own ToString, or as <null> when absent.
    sb.Append(Get_my_info_resp== null ? "<null>" : Get_my_info_resp.ToString());
    sb.Append(",Desc: ");
    sb.Append(Desc);
    sb.Append(")");
    return sb.ToString();
  }

}
