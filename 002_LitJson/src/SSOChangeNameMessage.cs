/*
 * Sets the player's name and gender.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries a string and a bool as Thrift fields 1 and 2, each sent only after its setter has run.
/// Because the bool is also guarded by __isset, a false assigned on purpose is sent. A false that
/// was never assigned is left out, and a reader of this class then sees false with the flag still
/// clear.
/// </summary>
[System.SerializableAttribute]
public class SSOChangeNameMessage : TBase
{
  private string _username;
  private bool _is_female;

  public SSOChangeNameMessage() {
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

  public bool Is_female
  {
    get
    {
      return _is_female;
    }
    set
    {
      __isset.is_female = true;
      this._is_female = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool username;
    public bool is_female;
  }

  /// <summary>
  /// Field order on the wire doesn't matter: each id is dispatched as it comes, and the loop stops
  /// at the stop marker.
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
            Username = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          // Only a Bool wire type fills Is_female; any other type under id 2 is skipped.
          if (field.Type == TType.Bool) {
            Is_female = iprot.ReadBool();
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
    TStruct struc = new TStruct("SSOChangeNameMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // The name needs both its flag and a non-null value to be written.
    if (Username != null && __isset.username) {
      field.Name = "username";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Username);
      oprot.WriteFieldEnd();
    }
    if (__isset.is_female) {
      field.Name = "is_female";
      field.Type = TType.Bool;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_female);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Is_female prints False both when false was sent and when it was never set.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("SSOChangeNameMessage(");
    sb.Append("Username: ");
    sb.Append(Username);
    sb.Append(",Is_female: ");
    sb.Append(Is_female);
    sb.Append(")");
    return sb.ToString();
  }

}
