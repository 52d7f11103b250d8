/*
 * The result of finishing a Google Play purchase, with the player's wampum after it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries an enum code as field 1 and an int as field 2, both as Thrift I32 on the wire. Neither
/// can be null, so Write checks only the __isset flags.
/// </summary>
[System.SerializableAttribute]
public class IABv3FinishTransactionResponseMessage : TBase
{
  private IAB_FINISH_TRANS_CODE _result_code;
  private int _wampum;

  public IABv3FinishTransactionResponseMessage() {
  }

  public IAB_FINISH_TRANS_CODE Result_code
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

  public int Wampum
  {
    get
    {
      return _wampum;
    }
    set
    {
      __isset.wampum = true;
      this._wampum = value;
    }
  }

  /// <summary>
  /// A zero Wampum and a Wampum that was never received read the same through the property. Only
  /// this flag tells them apart.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool result_code;
    public bool wampum;
  }

  /// <summary>
  /// Field 1's int is cast to IAB_FINISH_TRANS_CODE with no range check. A number that names no
  /// member of the enum is kept as that number and is not rejected.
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
            Result_code = (IAB_FINISH_TRANS_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Wampum = iprot.ReadI32();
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
  /// The enum is cast back to int for the wire. For example, a Result_code cast from 3 and a Wampum
  /// of 250 give field 1 = 3, then field 2 = 250, then Stop.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("IABv3FinishTransactionResponseMessage");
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
    if (__isset.wampum) {
      field.Name = "wampum";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Wampum);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Result_code prints as its enum member name, or as the bare number when the value names no
  /// member.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("IABv3FinishTransactionResponseMessage(");
    sb.Append("Result_code: ");
    sb.Append(Result_code);
    sb.Append(",Wampum: ");
    sb.Append(Wampum);
    sb.Append(")");
    return sb.ToString();
  }

}
