/*
 * Sets the push notification types the player turned off.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries the list of push notification kinds the player has turned off, as field 1.
/// </summary>
[System.SerializableAttribute]
public class ChangeAPNSettingsMessage : TBase
{
  /// <summary>
  /// An empty list and a null list differ on the wire: an empty list writes a zero-length list,
  /// while null writes nothing.
  /// </summary>
  private List<APNS_TYPE> _off_apns;

  public ChangeAPNSettingsMessage() {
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

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool off_apns;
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
              // Read always starts a new list, so decoding replaces any list already held instead
              // of appending to it.
              Off_apns = new List<APNS_TYPE>();
              // The element count in the list header drives the loop. The header's element type is
              // not checked before each value is read as I32.
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                APNS_TYPE _elem3;
                // The cast accepts any int, so a value with no matching APNS_TYPE member is still
                // kept in the list.
                _elem3 = (APNS_TYPE)iprot.ReadI32();
                Off_apns.Add(_elem3);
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
    TStruct struc = new TStruct("ChangeAPNSettingsMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Off_apns != null && __isset.off_apns) {
      field.Name = "off_apns";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header declares I32 elements and the current count. For example, three entries write
        // a header with count 3, followed by three ints.
        oprot.WriteListBegin(new TList(TType.I32, Off_apns.Count));
        foreach (APNS_TYPE _iter4 in Off_apns)
        {
          oprot.WriteI32((int)_iter4);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("ChangeAPNSettingsMessage(");
    sb.Append("Off_apns: ");
    // Append(object) uses the List's own ToString, which gives the type name rather than the
    // entries.
    sb.Append(Off_apns);
    sb.Append(")");
    return sb.ToString();
  }

}
