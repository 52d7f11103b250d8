/*
 * Server reply to a layer unlock, carrying the resulting CityState as struct field 1. Read and
 * Write hand the nested struct's body to CityState's own Read and Write, so this class only frames
 * that field and the surrounding struct. The city is written only when it is non-null and its flag
 * is set.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[Serializable]
public class LayerUnlockActionMessageResponseMessage : TBase
{
  private CityState _city;
  public Isset __isset;

  public LayerUnlockActionMessageResponseMessage()
  {
  }

  public CityState City
  {
    get
    {
      return this._city;
    }
    set
    {
      this.__isset.city = true;
      this._city = value;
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
      if (tfield.ID == 1)
      {
        if (tfield.Type == TType.Struct)
        {
          // A new CityState is created each time field 1 appears, so a duplicate field replaces
          // the earlier city instead of updating it.
          this.City = new CityState();
          this.City.Read(iprot);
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
    TStruct struc = new TStruct(nameof (LayerUnlockActionMessageResponseMessage));
    oprot.WriteStructBegin(struc);
    TField tfield = new TField();
    if (this.City != null && this.__isset.city)
    {
      tfield.Name = "city";
      tfield.Type = TType.Struct;
      tfield.ID = 1;
      oprot.WriteFieldBegin(tfield);
      this.City.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString()
  {
    StringBuilder stringBuilder = new StringBuilder("LayerUnlockActionMessageResponseMessage(");
    stringBuilder.Append("City: ");
    // A missing city is shown as <null>, so ToString never dereferences a null City.
    stringBuilder.Append(this.City == null ? "<null>" : this.City.ToString());
    stringBuilder.Append(")");
    return stringBuilder.ToString();
  }

  [Serializable]
  public struct Isset
  {
    public bool city;
  }
}
