/*
 * The App Store products the client keeps.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A Thrift struct wrapping one optional list of TSKProductInfo as field id 1, written as a list of
/// structs.
/// </summary>
[System.SerializableAttribute]
public class TSKProductInfos : TBase
{
  private List<TSKProductInfo> _skproduct_infos;

  public TSKProductInfos() {
  }

  public List<TSKProductInfo> Skproduct_infos
  {
    get
    {
      return _skproduct_infos;
    }
    set
    {
      __isset.skproduct_infos = true;
      this._skproduct_infos = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool skproduct_infos;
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
          if (field.Type == TType.List) {
            {
              // A fresh list is created each time field 1 arrives. A repeated field therefore
              // replaces the earlier list rather than extending it, and the caller's previous list
              // object is not changed.
              Skproduct_infos = new List<TSKProductInfo>();
              TList _list1 = iprot.ReadListBegin();
              // The element count comes from the list header. Each element reads itself through
              // TSKProductInfo.Read, which stops at its own Stop marker and leaves the stream at
              // the next element.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TSKProductInfo _elem3;
                _elem3 = new TSKProductInfo();
                _elem3.Read(iprot);
                Skproduct_infos.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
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
    TStruct struc = new TStruct("TSKProductInfos");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A list that is set but empty is still written, as a header with count 0, and Read turns it
    // back into an empty list with the flag set. The field is left out only when the list is null
    // or unset.
    if (Skproduct_infos != null && __isset.skproduct_infos) {
      field.Name = "skproduct_infos";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header declares the element type and the count, which is taken before the loop runs.
        oprot.WriteListBegin(new TList(TType.Struct, Skproduct_infos.Count));
        foreach (TSKProductInfo _iter4 in Skproduct_infos)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Appending the list uses its ToString, which gives the list's type name rather than the
  /// products.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("TSKProductInfos(");
    sb.Append("Skproduct_infos: ");
    sb.Append(Skproduct_infos);
    sb.Append(")");
    return sb.ToString();
  }

}
