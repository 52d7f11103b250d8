/*
 * Finishes a paid Google Play purchase: the purchase's signed data (with the start's payload) and its signature.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A Thrift struct with two optional string fields, IDs 1 and 2, both sent as UTF8 strings. Setting
/// a property raises its flag in __isset.
/// </summary>
[System.SerializableAttribute]
public class IABv3FinishTransactionMessage : TBase
{
  private string _signed_data;
  private string _signature;

  public IABv3FinishTransactionMessage() {
  }

  public string Signed_data
  {
    get
    {
      return _signed_data;
    }
    set
    {
      __isset.signed_data = true;
      this._signed_data = value;
    }
  }

  public string Signature
  {
    get
    {
      return _signature;
    }
    set
    {
      __isset.signature = true;
      this._signature = value;
    }
  }

  /// <summary>
  /// Setting a property to null still raises its flag. Write also checks for null, so such a field
  /// is left out of the output.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool signed_data;
    public bool signature;
  }

  /// <summary>
  /// Loops field by field until Stop. A string field that arrives under another wire type, or a
  /// field with an unknown ID, is passed over with TProtocolUtil.Skip, so the reader stays aligned
  /// on the next field.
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
            Signed_data = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Signature = iprot.ReadString();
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
  /// A field is written only when it is both flagged and non-null. The Stop marker always closes
  /// the struct, so a message with nothing set serializes as the struct frame and Stop alone.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("IABv3FinishTransactionMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Signed_data != null && __isset.signed_data) {
      field.Name = "signed_data";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Signed_data);
      oprot.WriteFieldEnd();
    }
    if (Signature != null && __isset.signature) {
      field.Name = "signature";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Signature);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// StringBuilder.Append adds nothing for a null string. An unset message therefore prints as the
  /// bare labels with empty values.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("IABv3FinishTransactionMessage(");
    sb.Append("Signed_data: ");
    sb.Append(Signed_data);
    sb.Append(",Signature: ");
    sb.Append(Signature);
    sb.Append(")");
    return sb.ToString();
  }

}
