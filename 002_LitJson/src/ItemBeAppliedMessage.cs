/*
 * Tells the player that the opponent applied an item during a duel.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A Thrift struct with a single optional string field, ID 1.
/// </summary>
[System.SerializableAttribute]
public class ItemBeAppliedMessage : TBase
{
  private string _item_slug;

  public ItemBeAppliedMessage() {
  }

  public string Item_slug
  {
    get
    {
      return _item_slug;
    }
    set
    {
      __isset.item_slug = true;
      this._item_slug = value;
    }
  }

  /// <summary>
  /// The flag rises on any call to the setter, including with null.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool item_slug;
  }

  /// <summary>
  /// An empty struct (Stop right away) leaves Item_slug null and its flag false. A field 1 of any
  /// wire type other than UTF8 is skipped in the same way as an unknown ID.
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
            Item_slug = iprot.ReadString();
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
  /// Field 1 is written only when it is flagged and non-null. A message whose slug was never set
  /// serializes as just Stop inside the struct frame.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("ItemBeAppliedMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Item_slug != null && __isset.item_slug) {
      field.Name = "item_slug";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Item_slug);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("ItemBeAppliedMessage(");
    sb.Append("Item_slug: ");
    sb.Append(Item_slug);
    sb.Append(")");
    return sb.ToString();
  }

}
