/*
 * The result of changing the player's name, with the player's new name and money.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Reply to a username change, with five optional fields: a result code (1), the resulting name
/// (2), two integer balances (3 and 4) and a dialog (5).
/// </summary>
[System.SerializableAttribute]
public class ChangeUsernameResponseMessage : TBase
{
  /// <summary>
  /// GENERIC_CODE travels on the wire as a plain I32.
  /// </summary>
  private GENERIC_CODE _code;
  private string _username;
  private int _money;
  private int _wampum;
  private TDialog _dialog;

  public ChangeUsernameResponseMessage() {
  }

  public GENERIC_CODE Code
  {
    get
    {
      return _code;
    }
    set
    {
      __isset.code = true;
      this._code = value;
    }
  }

  public string Username
  {
    get
    {
      return _username;
    }
    set
    {
      __isset.username = true;
      this._username = value;
    }
  }

  public int Money
  {
    get
    {
      return _money;
    }
    set
    {
      __isset.money = true;
      this._money = value;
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

  public TDialog Dialog
  {
    get
    {
      return _dialog;
    }
    set
    {
      __isset.dialog = true;
      this._dialog = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool code;
    public bool username;
    public bool money;
    public bool wampum;
    public bool dialog;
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
            // The cast from the read int does not check the enum's members, so an unknown code is
            // kept as its raw number.
            Code = (GENERIC_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Username = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Money = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Wampum = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Struct) {
            // A new TDialog is created for each field 5 that is read, then filled by its own Read.
            Dialog = new TDialog();
            Dialog.Read(iprot);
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
    TStruct struc = new TStruct("ChangeUsernameResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Code is an enum, which is a value type, so only its flag decides whether it is written. An
    // unset Code is left out rather than sent as 0.
    if (__isset.code) {
      field.Name = "code";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // Code is cast back to int here, which mirrors the cast from int in Read.
      oprot.WriteI32((int)Code);
      oprot.WriteFieldEnd();
    }
    // The name is written only if it is non-null and flagged; an empty string is still sent.
    if (Username != null && __isset.username) {
      field.Name = "username";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Username);
      oprot.WriteFieldEnd();
    }
    if (__isset.money) {
      field.Name = "money";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      // Money and Wampum are each written once flagged, even when the value is 0 or negative.
      oprot.WriteI32(Money);
      oprot.WriteFieldEnd();
    }
    if (__isset.wampum) {
      field.Name = "wampum";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Wampum);
      oprot.WriteFieldEnd();
    }
    // Dialog goes last as a nested struct. Its Write emits its own stop marker before
    // WriteFieldEnd closes field 5.
    if (Dialog != null && __isset.dialog) {
      field.Name = "dialog";
      field.Type = TType.Struct;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      Dialog.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("ChangeUsernameResponseMessage(");
    sb.Append("Code: ");
    // An enum appends its member name, or the number if no member matches.
    sb.Append(Code);
    sb.Append(",Username: ");
    sb.Append(Username);
    sb.Append(",Money: ");
    sb.Append(Money);
    sb.Append(",Wampum: ");
    sb.Append(Wampum);
    sb.Append(",Dialog: ");
    // A null dialog prints as <null> instead of calling TDialog.ToString.
    sb.Append(Dialog== null ? "<null>" : Dialog.ToString());
    sb.Append(")");
    return sb.ToString();
  }

}
