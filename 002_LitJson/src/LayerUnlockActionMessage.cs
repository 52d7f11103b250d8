/*
 * Client request to unlock a city layer, carrying only the layer level as field 1 with type I32.
 * The setter raises __isset.layer_level, and Write sends the field only when that flag is set, so
 * a new instance with no level assigned serializes as an empty struct. Read goes through the same
 * setter, so a decoded message writes the level back out.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[Serializable]
public class LayerUnlockActionMessage : TBase
{
  private int _layer_level;
  public Isset __isset;

  public LayerUnlockActionMessage()
  {
  }

  public int Layer_level
  {
    get
    {
      return this._layer_level;
    }
    set
    {
      this.__isset.layer_level = true;
      this._layer_level = value;
    }
  }

  public void Read(TProtocol iprot)
  {
    TField tfield;
    iprot.ReadStructBegin();
    while (true)
    {
      tfield = iprot.ReadFieldBegin();
      if (tfield.Type == TType.Stop)
        break;
      // Any field other than ID 1, or ID 1 arriving with a type other than I32, is skipped, so an
      // unexpected field does not stop decoding.
      if (tfield.ID == 1)
      {
        if (tfield.Type == TType.I32)
        {
          this.Layer_level = iprot.ReadI32();
        }
        else
        {
          TProtocolUtil.Skip(iprot, tfield.Type);
        }
      }
      else
      {
        TProtocolUtil.Skip(iprot, tfield.Type);
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot)
  {
    TStruct struc = new TStruct(nameof (LayerUnlockActionMessage));
    oprot.WriteStructBegin(struc);
    TField tfield = new TField();
    if (this.__isset.layer_level)
    {
      tfield.Name = "layer_level";
      tfield.Type = TType.I32;
      tfield.ID = 1;
      oprot.WriteFieldBegin(tfield);
      oprot.WriteI32(this.Layer_level);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString()
  {
    StringBuilder stringBuilder = new StringBuilder("LayerUnlockActionMessage(");
    stringBuilder.Append("Layer_level: ");
    stringBuilder.Append(this.Layer_level);
    stringBuilder.Append(")");
    return stringBuilder.ToString();
  }

  [Serializable]
  public struct Isset
  {
    public bool layer_level;
  }
}
