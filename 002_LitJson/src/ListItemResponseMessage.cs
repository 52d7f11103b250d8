/*
 * The store's items.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Holds an optional list of TItem and moves it through a Thrift protocol as field 1. Read makes a
/// new list when field 1 arrives with list type and lets each TItem read itself from the same
/// protocol. Write sends the count and then each item. The field is written only when the Items
/// setter has raised __isset.items and the list is non-null.
/// </summary>
[System.SerializableAttribute]
public class ListItemResponseMessage : TBase
{
  private List<TItem> _items;

  public ListItemResponseMessage() {
  }

  public List<TItem> Items
  {
    get
    {
      return _items;
    }
    set
    {
      __isset.items = true;
      this._items = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool items;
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
              // Assigning through the property replaces any list already held and raises the flag,
              // even when the header count is zero.
              Items = new List<TItem>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TItem _elem3;
                _elem3 = new TItem();
                _elem3.Read(iprot);
                Items.Add(_elem3);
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
    TStruct struc = new TStruct("ListItemResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Setting Items to null raises the flag but still writes no field, so Count is never read on a
    // null list.
    if (Items != null && __isset.items) {
      field.Name = "items";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Items.Count));
        foreach (TItem _iter4 in Items)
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
    StringBuilder sb = new StringBuilder("ListItemResponseMessage(");
    sb.Append("Items: ");
    sb.Append(Items);
    sb.Append(")");
    return sb.ToString();
  }

}
