/*
 * A two-component vector in the server's settings and weapon descriptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A Thrift struct of two independent optional 32-bit integers, X with id 1 and Y with id 2.
/// </summary>
[System.SerializableAttribute]
public class TVector : TBase
{
  private int _x;
  private int _y;

  public TVector() {
  }

  public int X
  {
    get
    {
      return _x;
    }
    set
    {
      // Each component has its own flag, so a vector can carry only X or only Y. For example,
      // setting X = 5 alone makes Write send field 1 and then Stop. Reading that back leaves Y at
      // 0 with __isset.y false.
      __isset.x = true;
      this._x = value;
    }
  }

  public int Y
  {
    get
    {
      return _y;
    }
    set
    {
      __isset.y = true;
      this._y = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool x;
    public bool y;
  }

  /// <summary>
  /// Fields are matched by id, not by position, so X and Y may arrive in either order. A component
  /// sent as anything but I32 is skipped and keeps its previous value.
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
          if (field.Type == TType.I32) {
            X = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Y = iprot.ReadI32();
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
    TStruct struc = new TStruct("TVector");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.x) {
      field.Name = "x";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(X);
      oprot.WriteFieldEnd();
    }
    if (__isset.y) {
      field.Name = "y";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Y);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints 0 for an unset component, so the text alone cannot tell an unset value from a real
  /// zero; __isset holds that distinction.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("TVector(");
    sb.Append("X: ");
    sb.Append(X);
    sb.Append(",Y: ");
    sb.Append(Y);
    sb.Append(")");
    return sb.ToString();
  }

}
