/*
 * The result of registering for push notifications.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries one optional 32-bit Result_code as field 1. The meaning of its values is not defined in
/// this class.
/// </summary>
[System.SerializableAttribute]
public class PNRegisterResponseMessage : TBase
{
  private int _result_code;

  public PNRegisterResponseMessage() {
  }

  /// <summary>
  /// Because an int cannot be null, the flag alone marks presence. Assigning 0 sends a 0, while
  /// never assigning sends nothing.
  /// </summary>
  public int Result_code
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

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool result_code;
  }

  /// <summary>
  /// Field 1 is accepted only as I32, and any other field or type is skipped. Without field 1,
  /// Result_code stays at its previous value, 0 on a new instance.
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
            Result_code = iprot.ReadI32();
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
    TStruct struc = new TStruct("PNRegisterResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // There is no null check for a value type, so the flag is the only condition.
    if (__isset.result_code) {
      field.Name = "result_code";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Result_code);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("PNRegisterResponseMessage(");
    sb.Append("Result_code: ");
    // Prints the number even when the flag is false, so an unset code shows as 0.
    sb.Append(Result_code);
    sb.Append(")");
    return sb.ToString();
  }

}
