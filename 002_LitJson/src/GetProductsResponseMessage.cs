/*
 * The wampum packs the server sells, with its result code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class GetProductsResponseMessage : TBase
{
  /// <summary>
  /// Carried on the wire as an I32. Its default before assignment is the enum's zero value.
  /// </summary>
  private GET_PRODUCTS_CODE _result_code;
  /// <summary>
  /// Null until set or read. Write sends it only when it is both non-null and flagged.
  /// </summary>
  private List<TWampum> _wampums;

  public GetProductsResponseMessage() {
  }

  public GET_PRODUCTS_CODE Result_code
  {
    get
    {
      return _result_code;
    }
    set
    {
      __isset.result_code = true;
      this._result_code = value;
    }
  }

  public List<TWampum> Wampums
  {
    get
    {
      return _wampums;
    }
    set
    {
      __isset.wampums = true;
      this._wampums = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool result_code;
    public bool wampums;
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
            // The cast does not check that the int names a defined GET_PRODUCTS_CODE member, so an
            // unknown number is kept as a raw enum value.
            Result_code = (GET_PRODUCTS_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              // A new list replaces any previous one before elements are added. A header count of
              // 0 leaves an empty list that is still flagged as set.
              Wampums = new List<TWampum>();
              // The list header supplies the element count, and the loop reads exactly that many
              // TWampum structs.
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TWampum _elem3;
                _elem3 = new TWampum();
                // Each element reads its own nested struct. A failure there aborts the whole Read
                // and leaves Wampums partly filled.
                _elem3.Read(iprot);
                Wampums.Add(_elem3);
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
    TStruct struc = new TStruct("GetProductsResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.result_code) {
      field.Name = "result_code";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Result_code);
      oprot.WriteFieldEnd();
    }
    // Setting Wampums to null flags it but sends nothing. An empty list, by contrast, is written
    // as a zero-length list.
    if (Wampums != null && __isset.wampums) {
      field.Name = "wampums";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // The count is taken at write time. For example, three packs produce a header of Struct,3
        // followed by three struct bodies. The list must not change during the loop, or the
        // foreach throws.
        oprot.WriteListBegin(new TList(TType.Struct, Wampums.Count));
        foreach (TWampum _iter4 in Wampums)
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

  public override string ToString() {
    StringBuilder sb = new StringBuilder("GetProductsResponseMessage(");
    sb.Append("Result_code: ");
    sb.Append(Result_code);
    sb.Append(",Wampums: ");
    // The list is appended as an object, so the text comes from List<TWampum>.ToString rather than
    // from each pack.
    sb.Append(Wampums);
    sb.Append(")");
    return sb.ToString();
  }

}
