/*
 * Registers the device for push notifications.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries one optional UTF-8 string, Reg_id, as field 1.
/// </summary>
[System.SerializableAttribute]
public class PNRegisterMessage : TBase
{
  private string _reg_id;

  public PNRegisterMessage() {
  }

  public string Reg_id
  {
    get
    {
      return _reg_id;
    }
    // Assigning null still raises the flag, but Write sends nothing for a null value, so a reader
    // sees the field as absent.
    set
    {
      __isset.reg_id = true;
      this._reg_id = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool reg_id;
  }

  /// <summary>
  /// Field 1 is read only when it arrives as UTF8. Any other type or ID is skipped, which leaves
  /// Reg_id and its flag unchanged.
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
            Reg_id = iprot.ReadString();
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
    TStruct struc = new TStruct("PNRegisterMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Both the null check and the flag must pass before field 1 is sent. Otherwise the struct
    // holds only the Stop marker.
    if (Reg_id != null && __isset.reg_id) {
      field.Name = "reg_id";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Reg_id);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("PNRegisterMessage(");
    sb.Append("Reg_id: ");
    // Appending a null string adds nothing, so an unset Reg_id prints as "Reg_id: ".
    sb.Append(Reg_id);
    sb.Append(")");
    return sb.ToString();
  }

}
