/*
 * A titled section of push notification types in the notification settings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Holds a title and an ordered list of TAPN entries. They travel through the Thrift protocol as
/// field 1, a UTF8 string, and field 2, a list of nested structs.
/// </summary>
[System.SerializableAttribute]
public class TAPNsList : TBase
{
  private string _title;
  private List<TAPN> _apns;

  public TAPNsList() {
  }

  /// <summary>
  /// The setter marks __isset.title even when the value is null. Read assigns through these
  /// setters, so every decoded field is flagged as present.
  /// </summary>
  public string Title
  {
    get
    {
      return _title;
    }
    set
    {
      __isset.title = true;
      this._title = value;
    }
  }

  public List<TAPN> Apns
  {
    get
    {
      return _apns;
    }
    set
    {
      __isset.apns = true;
      this._apns = value;
    }
  }

  /// <summary>
  /// Per-field presence flags. A new object starts with both flags false. Only the property setters
  /// set them, and nothing in this class clears them.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool title;
    public bool apns;
  }

  /// <summary>
  /// Decodes one struct from iprot by looping over fields until the Stop marker. Unknown IDs, and
  /// fields whose wire type does not match, are skipped. Fields that are absent from the input keep
  /// whatever value they held before.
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
          if (field.Type == TType.UTF8) {
            Title = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              // A fresh list replaces any earlier one, so if field 2 appears twice only the last
              // list is kept. A count of 0 yields an empty list, not null.
              Apns = new List<TAPN>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TAPN _elem3;
                _elem3 = new TAPN();
                // Each element's Read consumes its whole nested struct, including its Stop marker.
                // That leaves iprot positioned at the next element.
                _elem3.Read(iprot);
                Apns.Add(_elem3);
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

  /// <summary>
  /// Emits the fields that are flagged and non-null, in ID order, then the Stop marker that ends
  /// Read's loop. A Title assigned null is flagged but still left out.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TAPNsList");
    oprot.WriteStructBegin(struc);
    // One TField instance is refilled for each field. Every block sets Name, Type and ID before
    // WriteFieldBegin, so no value carries over from the previous field.
    TField field = new TField();
    if (Title != null && __isset.title) {
      field.Name = "title";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Title);
      oprot.WriteFieldEnd();
    }
    if (Apns != null && __isset.apns) {
      field.Name = "apns";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // The list header carries the element type Struct and the count, which a reader uses as
        // its loop bound. For example, three entries give TList(Struct, 3) followed by three
        // nested structs.
        oprot.WriteListBegin(new TList(TType.Struct, Apns.Count));
        foreach (TAPN _iter4 in Apns)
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
    StringBuilder sb = new StringBuilder("TAPNsList(");
    sb.Append("Title: ");
    sb.Append(Title);
    sb.Append(",Apns: ");
    sb.Append(Apns);
    sb.Append(")");
    return sb.ToString();
  }

}
