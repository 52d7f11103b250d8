/*
 * Asks for the server's settings, with the client's details as JSON.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class GetServerSettingsMessage : TBase
{
  /// <summary>
  /// Client details as JSON text. This class sends and receives it as a plain UTF-8 string and
  /// neither parses nor checks it.
  /// </summary>
  private string _client_info;

  public GetServerSettingsMessage() {
  }

  public string Client_info
  {
    get
    {
      return _client_info;
    }
    set
    {
      // Assigning null flags the field, but Write still omits it.
      __isset.client_info = true;
      this._client_info = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool client_info;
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
          // The string is taken only when the field is tagged UTF8. Other types under ID 1 are
          // skipped, and Client_info keeps its prior value.
          if (field.Type == TType.UTF8) {
            Client_info = iprot.ReadString();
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
    TStruct struc = new TStruct("GetServerSettingsMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // An empty string passes this check and is written as a zero-length string. Only null is
    // omitted.
    if (Client_info != null && __isset.client_info) {
      field.Name = "client_info";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Client_info);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("GetServerSettingsMessage(");
    sb.Append("Client_info: ");
    // A null Client_info appends nothing, giving "Client_info: )".
    sb.Append(Client_info);
    sb.Append(")");
    return sb.ToString();
  }

}
