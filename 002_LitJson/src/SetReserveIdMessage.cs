/*
 * Gives the client the reserve id to put on its packets.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class SetReserveIdMessage : TBase
{
  private long _reserve_id;

  public SetReserveIdMessage() {
  }

  public long Reserve_id
  {
    get
    {
      return _reserve_id;
    }
    set
    {
      // Assigning through the setter, 0 included, marks the id for sending.
      __isset.reserve_id = true;
      this._reserve_id = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool reserve_id;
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
          // Only an I64 field 1 is taken, so an id sent as I32 is skipped rather than widened, and
          // Reserve_id stays 0 and unset.
          if (field.Type == TType.I64) {
            Reserve_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // This is needed after every field, skipped ones included, to keep the stream aligned.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("SetReserveIdMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // An unassigned id is left out, and a receiver then reads Reserve_id as 0 with its flag false.
    if (__isset.reserve_id) {
      field.Name = "reserve_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Reserve_id);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// The value is printed even when unset, so 0 may mean either an assigned 0 or no id.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("SetReserveIdMessage(");
    sb.Append("Reserve_id: ");
    sb.Append(Reserve_id);
    sb.Append(")");
    return sb.ToString();
  }

}
