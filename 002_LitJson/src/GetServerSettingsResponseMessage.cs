/*
 * The server's settings as JSON.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class GetServerSettingsResponseMessage : TBase
{
  /// <summary>
  /// The settings as JSON text. It is kept as a string here, and any parsing happens in whatever
  /// reads Server_settings.
  /// </summary>
  private string _server_settings;

  public GetServerSettingsResponseMessage() {
  }

  public string Server_settings
  {
    get
    {
      return _server_settings;
    }
    set
    {
      // Only this setter raises the flag, so Read marks the field only when a UTF8 field 1
      // actually arrived.
      __isset.server_settings = true;
      this._server_settings = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool server_settings;
  }

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      field = iprot.ReadFieldBegin();
      // An empty struct reaches Stop at once, leaving Server_settings null and unflagged.
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.UTF8) {
            Server_settings = iprot.ReadString();
          } else { 
            // A field 1 of the wrong type is skipped, not converted.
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
    TStruct struc = new TStruct("GetServerSettingsResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Both conditions must hold. An assigned null is flagged yet still omitted, so the receiver
    // sees no field 1.
    if (Server_settings != null && __isset.server_settings) {
      field.Name = "server_settings";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Server_settings);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("GetServerSettingsResponseMessage(");
    sb.Append("Server_settings: ");
    // A null value appends nothing, so the output is "Server_settings: )".
    sb.Append(Server_settings);
    sb.Append(")");
    return sb.ToString();
  }

}
