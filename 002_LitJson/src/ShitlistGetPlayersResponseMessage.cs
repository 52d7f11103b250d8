/*
 * The shitlist part of the player's startup data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class ShitlistGetPlayersResponseMessage : TBase
{

  public ShitlistGetPlayersResponseMessage() {
  }

  /// <summary>
  /// No fields are declared, so each incoming field is skipped whatever its ID and type, and
  /// reading stops at the Stop marker.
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
      // This must follow each skipped field before the next header is read.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// The result is an empty struct, just the Stop marker between struct begin and end.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("ShitlistGetPlayersResponseMessage");
    oprot.WriteStructBegin(struc);
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// This always yields "ShitlistGetPlayersResponseMessage()".
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("ShitlistGetPlayersResponseMessage(");
    sb.Append(")");
    return sb.ToString();
  }

}
