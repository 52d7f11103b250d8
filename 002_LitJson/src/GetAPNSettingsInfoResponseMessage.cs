/*
 * The push notification types by section and the ones the player turned off.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Response with a list of TAPNsList entries and a list of APNS_TYPE values, both optional.
/// </summary>
[System.SerializableAttribute]
public class GetAPNSettingsInfoResponseMessage : TBase
{
  /// <summary>
  /// Each TAPNsList element reads and writes itself as a nested struct.
  /// </summary>
  private List<TAPNsList> _apns_info;
  /// <summary>
  /// On the wire the elements travel as i32 values and are cast to APNS_TYPE when read.
  /// </summary>
  private List<APNS_TYPE> _off_apns;

  public GetAPNSettingsInfoResponseMessage() {
  }

  public List<TAPNsList> Apns_info
  {
    get
    {
      return _apns_info;
    }
    set
    {
      // Raises the flag that Write checks, so assigning through this property is what gets the
      // list sent.
      __isset.apns_info = true;
      this._apns_info = value;
    }
  }

  public List<APNS_TYPE> Off_apns
  {
    get
    {
      return _off_apns;
    }
    set
    {
      __isset.off_apns = true;
      this._off_apns = value;
    }
  }

  /// <summary>
  /// One flag per list; both lists are reference fields, so Write also requires them to be
  /// non-null.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool apns_info;
    public bool off_apns;
  }

  /// <summary>
  /// Lists missing from the stream keep their earlier contents, because Read clears nothing first.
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
          if (field.Type == TType.List) {
            {
              // A new list is made on each read of ID 1, so a repeated field replaces earlier
              // entries.
              Apns_info = new List<TAPNsList>();
              // The header gives the element count; a count of 0 leaves an empty but non-null list
              // that is still marked as set.
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TAPNsList _elem3;
                _elem3 = new TAPNsList();
                _elem3.Read(iprot);
                Apns_info.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              Off_apns = new List<APNS_TYPE>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                APNS_TYPE _elem6;
                // No range check is made, so an i32 outside APNS_TYPE is kept as its raw number.
                _elem6 = (APNS_TYPE)iprot.ReadI32();
                Off_apns.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped whole, keeping the stream aligned.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("GetAPNSettingsInfoResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A null list is left out even if flagged; an empty list is sent with a count of 0.
    if (Apns_info != null && __isset.apns_info) {
      field.Name = "apns_info";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header declares the struct element type and the count before the elements, so the
        // list must stay unchanged while it is written.
        oprot.WriteListBegin(new TList(TType.Struct, Apns_info.Count));
        foreach (TAPNsList _iter7 in Apns_info)
        {
          _iter7.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Off_apns != null && __isset.off_apns) {
      field.Name = "off_apns";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // Each enum is written back as its int value under the i32 element type.
        oprot.WriteListBegin(new TList(TType.I32, Off_apns.Count));
        foreach (APNS_TYPE _iter8 in Off_apns)
        {
          oprot.WriteI32((int)_iter8);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("GetAPNSettingsInfoResponseMessage(");
    sb.Append("Apns_info: ");
    // List<T>.ToString gives the type name, so neither list shows its elements here.
    sb.Append(Apns_info);
    sb.Append(",Off_apns: ");
    sb.Append(Off_apns);
    sb.Append(")");
    return sb.ToString();
  }

}
