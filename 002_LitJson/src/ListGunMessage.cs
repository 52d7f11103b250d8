/*
 * Asks for the store's guns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// An empty request. Write sends only the struct's stop marker. Read walks any incoming struct and
/// skips every field until the stop marker, so it accepts extra fields without failing.
/// </summary>
[System.SerializableAttribute]
public class ListGunMessage : TBase
{

  public ListGunMessage() {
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
        // Every field ID ends up here, because none is defined for this message.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("ListGunMessage");
    oprot.WriteStructBegin(struc);
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("ListGunMessage(");
    sb.Append(")");
    return sb.ToString();
  }

}
