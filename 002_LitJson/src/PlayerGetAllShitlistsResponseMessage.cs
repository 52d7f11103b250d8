/*
 * The shitlists a player is on, as JSON.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries one optional byte array under ID 1, sent with Thrift's String wire type as raw binary.
/// </summary>
[System.SerializableAttribute]
public class PlayerGetAllShitlistsResponseMessage : TBase
{
  private byte[] _shitlists;

  public PlayerGetAllShitlistsResponseMessage() {
  }

  /// <summary>
  /// The array reference is stored as given. Assigning null raises the flag, but Write skips a null
  /// array.
  /// </summary>
  public byte[] Shitlists
  {
    get
    {
      return _shitlists;
    }
    set
    {
      __isset.shitlists = true;
      this._shitlists = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool shitlists;
  }

  /// <summary>
  /// Field 1 is accepted only with wire type String and read by ReadBinary, so the bytes are kept
  /// without any text decoding. Other IDs or types are skipped.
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
          if (field.Type == TType.String) {
            Shitlists = iprot.ReadBinary();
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
    TStruct struc = new TStruct("PlayerGetAllShitlistsResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Both a non-null array and the flag are needed. An empty array passes both checks and is sent
    // as zero bytes.
    if (Shitlists != null && __isset.shitlists) {
      field.Name = "shitlists";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Shitlists);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("PlayerGetAllShitlistsResponseMessage(");
    sb.Append("Shitlists: ");
    // Append(object) on a byte array prints its type name, not its contents.
    sb.Append(Shitlists);
    sb.Append(")");
    return sb.ToString();
  }

}
