/*
 * The store's guns and secondary items.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries two optional lists across a Thrift protocol: Gun entries as field 1 and TItemDesc
/// entries as field 2. The setters raise the __isset flags. Read fills a new list only when the
/// field has list type and hands each element the protocol so it can read itself. Write sends a
/// list only when its flag is set and it is non-null, writing the count before the elements. Fields
/// may arrive in any order on Read, but Write always emits ID 1 before ID 2.
/// </summary>
[System.SerializableAttribute]
public class ListGunResponseMessage : TBase
{
  private List<Gun> _guns;
  private List<TItemDesc> _secondary_items;

  public ListGunResponseMessage() {
  }

  public List<Gun> Guns
  {
    get
    {
      return _guns;
    }
    set
    {
      __isset.guns = true;
      this._guns = value;
    }
  }

  public List<TItemDesc> Secondary_items
  {
    get
    {
      return _secondary_items;
    }
    set
    {
      __isset.secondary_items = true;
      this._secondary_items = value;
    }
  }

  /// <summary>
  /// Each flag records whether its list was assigned, not whether it holds any items, so an
  /// assigned empty list is still sent with a count of 0.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool guns;
    public bool secondary_items;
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
              Guns = new List<Gun>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                Gun _elem3;
                _elem3 = new Gun();
                _elem3.Read(iprot);
                Guns.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          // If field 2 arrives with a non-list type, for example I32, it is skipped by that type,
          // and Secondary_items and its flag stay as they were.
          if (field.Type == TType.List) {
            {
              Secondary_items = new List<TItemDesc>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                TItemDesc _elem6;
                _elem6 = new TItemDesc();
                _elem6.Read(iprot);
                Secondary_items.Add(_elem6);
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
    TStruct struc = new TStruct("ListGunResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Guns != null && __isset.guns) {
      field.Name = "guns";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The element type is declared as Struct and the count is fixed in the header before the
        // loop. Changing the list while the foreach below runs would make its enumerator throw.
        oprot.WriteListBegin(new TList(TType.Struct, Guns.Count));
        foreach (Gun _iter7 in Guns)
        {
          _iter7.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Secondary_items != null && __isset.secondary_items) {
      field.Name = "secondary_items";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Secondary_items.Count));
        foreach (TItemDesc _iter8 in Secondary_items)
        {
          _iter8.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Both lists print through List's own ToString, which gives the type name rather than the
  /// entries.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("ListGunResponseMessage(");
    sb.Append("Guns: ");
    sb.Append(Guns);
    sb.Append(",Secondary_items: ");
    sb.Append(Secondary_items);
    sb.Append(")");
    return sb.ToString();
  }

}
