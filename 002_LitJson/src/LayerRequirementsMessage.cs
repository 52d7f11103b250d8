/*
 * Asks what unlocking a city layer requires.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries one optional 32-bit integer, the layer level, and moves it through a Thrift protocol.
/// Setting Layer_level raises a mark in __isset. Write sends field 1 only when that mark is raised.
/// Read sets the property, and so the mark, only when field 1 arrives as an I32, and skips any
/// other field.
/// </summary>
[System.SerializableAttribute]
public class LayerRequirementsMessage : TBase
{
  /// <summary>
  /// Stays 0 until set, so the getter alone cannot tell 0 from unset; __isset.layer_level tells
  /// them apart.
  /// </summary>
  private int _layer_level;

  public LayerRequirementsMessage() {
  }

  public int Layer_level
  {
    get
    {
      return _layer_level;
    }
    set
    {
      // Any assignment counts as present, including 0, so after Layer_level = 0 Write still sends
      // field 1 with the value 0.
      __isset.layer_level = true;
      this._layer_level = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool layer_level;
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
            Layer_level = iprot.ReadI32();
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
    TStruct struc = new TStruct("LayerRequirementsMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.layer_level) {
      field.Name = "layer_level";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Layer_level);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("LayerRequirementsMessage(");
    sb.Append("Layer_level: ");
    sb.Append(Layer_level);
    sb.Append(")");
    return sb.ToString();
  }

}
