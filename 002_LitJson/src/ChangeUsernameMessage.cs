/*
 * Changes the player's name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Asks for a new username, sent as one UTF8 string in field 1.
/// </summary>
[System.SerializableAttribute]
public class ChangeUsernameMessage : TBase
{
  private string _username;

  public ChangeUsernameMessage() {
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

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool username;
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
          // Any other type under ID 1 is skipped, so Username keeps its previous value and flag.
          if (field.Type == TType.UTF8) {
            Username = iprot.ReadString();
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
    TStruct struc = new TStruct("ChangeUsernameMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // An empty string passes this check and is sent. Only a null name, or one never set, is left
    // out.
    if (Username != null && __isset.username) {
      field.Name = "username";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Username);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("ChangeUsernameMessage(");
    sb.Append("Username: ");
    // A null name prints nothing after "Username: ".
    sb.Append(Username);
    sb.Append(")");
    return sb.ToString();
  }

}
