/*
 * Request for the list of timed items, carrying a version number as field 1 with type I64 and a
 * byte blob as field 2 with binary type. Setters raise the matching flags in __isset. Read decodes
 * by field ID and type through those setters, and Write sends only flagged fields, with the blob
 * also required to be non-null.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[Serializable]
public class ListDurationItemsMessage : TBase
{
  /// <summary>
  /// A 64-bit value; Read accepts it only under wire type I64, and Write always emits it with
  /// WriteI64.
  /// </summary>
  private long _duration_items_version;
  private byte[] _dressing;
  public Isset __isset;

  public ListDurationItemsMessage()
  {
  }

  public long Duration_items_version
  {
    get
    {
      return this._duration_items_version;
    }
    set
    {
      this.__isset.duration_items_version = true;
      this._duration_items_version = value;
    }
  }

  public byte[] Dressing
  {
    get
    {
      return this._dressing;
    }
    set
    {
      this.__isset.dressing = true;
      this._dressing = value;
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
      switch (tfield.ID)
      {
        case 1:
          // A version sent as I32 does not match this check, so it is skipped and the field stays
          // unset.
          if (tfield.Type == TType.I64)
          {
            this.Duration_items_version = iprot.ReadI64();
            break;
          }
          TProtocolUtil.Skip(iprot, tfield.Type);
          break;
        case 2:
          if (tfield.Type == TType.String)
          {
            // Binary data arrives under the String wire type, which is why the check above tests
            // TType.String.
            this.Dressing = iprot.ReadBinary();
            break;
          }
          TProtocolUtil.Skip(iprot, tfield.Type);
          break;
        default:
          TProtocolUtil.Skip(iprot, tfield.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot)
  {
    TStruct struc = new TStruct(nameof (ListDurationItemsMessage));
    oprot.WriteStructBegin(struc);
    TField tfield = new TField();
    // Only the flag is checked, so a version of 0 is still sent when it was set explicitly.
    if (this.__isset.duration_items_version)
    {
      tfield.Name = "duration_items_version";
      tfield.Type = TType.I64;
      tfield.ID = 1;
      oprot.WriteFieldBegin(tfield);
      oprot.WriteI64(this.Duration_items_version);
      oprot.WriteFieldEnd();
    }
    // A blob that is flagged but null is left out rather than written as empty.
    if (this.Dressing != null && this.__isset.dressing)
    {
      tfield.Name = "dressing";
      tfield.Type = TType.String;
      tfield.ID = 2;
      oprot.WriteFieldBegin(tfield);
      oprot.WriteBinary(this.Dressing);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString()
  {
    StringBuilder stringBuilder = new StringBuilder("ListDurationItemsMessage(");
    stringBuilder.Append("Duration_items_version: ");
    stringBuilder.Append(this.Duration_items_version);
    stringBuilder.Append(",Dressing: ");
    stringBuilder.Append(this.Dressing);
    stringBuilder.Append(")");
    return stringBuilder.ToString();
  }

  [Serializable]
  public struct Isset
  {
    public bool duration_items_version;
    public bool dressing;
  }
}
