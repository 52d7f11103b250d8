/*
 * Asks for the reward of reaching level 2.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A Thrift struct with no fields, so sending it carries nothing beyond the struct frame and a Stop
/// marker.
/// </summary>
[System.SerializableAttribute]
public class UpToLevel2Message : TBase
{

  public UpToLevel2Message() {
  }

  /// <summary>
  /// Any field in the input is skipped, so extra data from a peer is consumed without effect and
  /// the stream stays aligned.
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

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("UpToLevel2Message");
    oprot.WriteStructBegin(struc);
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("UpToLevel2Message(");
    sb.Append(")");
    return sb.ToString();
  }

}
