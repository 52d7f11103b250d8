/*
 * Asks the server for the wampum packs on sale.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class GetProductsMessage : TBase
{

  public GetProductsMessage() {
  }

  /// <summary>
  /// No field IDs are recognised here. Every incoming field is skipped until Stop, and the object
  /// holds no state afterward.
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
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes an empty struct: begin, stop marker, end. A reader of this class accepts any fields but
  /// keeps none.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("GetProductsMessage");
    oprot.WriteStructBegin(struc);
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Always yields "GetProductsMessage()".
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("GetProductsMessage(");
    sb.Append(")");
    return sb.ToString();
  }

}
