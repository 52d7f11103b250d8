/*
 * The result of starting a Google Play purchase, with the payload to pass on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Mixes one enum field (ID 1, sent as I32) with two string fields (IDs 2 and 3). Each setter
/// raises its flag in __isset.
/// </summary>
[System.SerializableAttribute]
public class IABv3StartTransactionResponseMessage : TBase
{
  private IAB_START_TRANS_CODE _result_code;
  private string _desc;
  private string _payload;

  public IABv3StartTransactionResponseMessage() {
  }

  public IAB_START_TRANS_CODE Result_code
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

  public string Payload
  {
    get
    {
      return _payload;
    }
    set
    {
      __isset.payload = true;
      this._payload = value;
    }
  }

  /// <summary>
  /// For Result_code the flag is the only sign of presence, since the enum's default value reads
  /// the same as an unsent one.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool result_code;
    public bool desc;
    public bool payload;
  }

  /// <summary>
  /// Reads until the Stop marker. The cast on field 1 keeps any int, whether or not it names a
  /// member of IAB_START_TRANS_CODE. Fields of an unexpected wire type and unknown IDs are skipped,
  /// so the reader stays aligned.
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
            Result_code = (IAB_START_TRANS_CODE)iprot.ReadI32();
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
        case 3:
          if (field.Type == TType.UTF8) {
            Payload = iprot.ReadString();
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
  /// The enum field needs only its flag, while Desc and Payload must also be non-null. For example,
  /// with Result_code set and Payload set to null, only field 1 is written before Stop.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("IABv3StartTransactionResponseMessage");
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
    if (Desc != null && __isset.desc) {
      field.Name = "desc";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Desc);
      oprot.WriteFieldEnd();
    }
    if (Payload != null && __isset.payload) {
      field.Name = "payload";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Payload);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Desc and Payload append nothing when null. Result_code prints by member name, or as a number
  /// when no member has that value.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("IABv3StartTransactionResponseMessage(");
    sb.Append("Result_code: ");
    sb.Append(Result_code);
    sb.Append(",Desc: ");
    sb.Append(Desc);
    sb.Append(",Payload: ");
    sb.Append(Payload);
    sb.Append(")");
    return sb.ToString();
  }

}
