/*
 * The player's items and guns that expire, with the list's version.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries three optional fields: a list of ExpiredItem as ID 1, a list of Gun as ID 2 and a 64-bit
/// version as ID 3. Each property setter raises its own __isset flag. Read sets a property only
/// when its ID arrives with the expected wire type and skips mismatches and unknown IDs. Write
/// emits the fields in ID order, each only when its flag is set and, for the lists, when the list
/// is non-null. List elements read and write themselves against the same protocol, so their bytes
/// nest inside this struct's field.
/// </summary>
[System.SerializableAttribute]
public class ListDurationItemsResponseMessage : TBase
{
  private List<ExpiredItem> _duration_items;
  private List<Gun> _duration_guns;
  /// <summary>
  /// Defaults to 0; whether a version was actually received shows only in
  /// __isset.duration_items_version.
  /// </summary>
  private long _duration_items_version;

  public ListDurationItemsResponseMessage() {
  }

  public List<ExpiredItem> Duration_items
  {
    get
    {
      return _duration_items;
    }
    set
    {
      __isset.duration_items = true;
      this._duration_items = value;
    }
  }

  public List<Gun> Duration_guns
  {
    get
    {
      return _duration_guns;
    }
    set
    {
      __isset.duration_guns = true;
      this._duration_guns = value;
    }
  }

  public long Duration_items_version
  {
    get
    {
      return _duration_items_version;
    }
    set
    {
      __isset.duration_items_version = true;
      this._duration_items_version = value;
    }
  }

  /// <summary>
  /// The flags are public, so clearing one directly leaves that field out of Write without touching
  /// its stored value.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool duration_items;
    public bool duration_guns;
    public bool duration_items_version;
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
              // A new list is made for each occurrence of field 1, so if it came twice the later
              // list replaces the earlier one instead of adding to it.
              Duration_items = new List<ExpiredItem>();
              TList _list1 = iprot.ReadListBegin();
              // The loop count comes from the list header. For example, a header with count 3
              // reads three ExpiredItem structs one after another from the stream.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                ExpiredItem _elem3;
                _elem3 = new ExpiredItem();
                _elem3.Read(iprot);
                Duration_items.Add(_elem3);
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
              Duration_guns = new List<Gun>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                Gun _elem6;
                _elem6 = new Gun();
                _elem6.Read(iprot);
                Duration_guns.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I64) {
            // Reading through the property raises the flag, so a later Write sends the received
            // version back out.
            Duration_items_version = iprot.ReadI64();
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
    TStruct struc = new TStruct("ListDurationItemsResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Duration_items != null && __isset.duration_items) {
      field.Name = "duration_items";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Duration_items.Count));
        foreach (ExpiredItem _iter7 in Duration_items)
        {
          _iter7.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Duration_guns != null && __isset.duration_guns) {
      field.Name = "duration_guns";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Duration_guns.Count));
        foreach (Gun _iter8 in Duration_guns)
        {
          _iter8.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Unlike the lists, the version needs no null check and only the flag decides, so an assigned
    // value of 0 is still sent.
    if (__isset.duration_items_version) {
      field.Name = "duration_items_version";
      field.Type = TType.I64;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Duration_items_version);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Each list is appended through List's own ToString, which gives the type name rather than the
  /// elements, and a null list appends nothing.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("ListDurationItemsResponseMessage(");
    sb.Append("Duration_items: ");
    sb.Append(Duration_items);
    sb.Append(",Duration_guns: ");
    sb.Append(Duration_guns);
    sb.Append(",Duration_items_version: ");
    sb.Append(Duration_items_version);
    sb.Append(")");
    return sb.ToString();
  }

}
