/*
 * The reward of reaching level 2.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A Thrift struct with an optional 32-bit Reward_wampum as field 1 and an optional list of
/// TItemDesc as field 2.
/// </summary>
[System.SerializableAttribute]
public class UpToLevel2ResponseMessage : TBase
{
  private int _reward_wampum;
  private List<TItemDesc> _gifts;

  public UpToLevel2ResponseMessage() {
  }

  public int Reward_wampum
  {
    get
    {
      return _reward_wampum;
    }
    set
    {
      __isset.reward_wampum = true;
      this._reward_wampum = value;
    }
  }

  public List<TItemDesc> Gifts
  {
    get
    {
      return _gifts;
    }
    set
    {
      __isset.gifts = true;
      this._gifts = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool reward_wampum;
    public bool gifts;
  }

  /// <summary>
  /// Fields are matched by id and wire type. Field 1 must arrive as I32 and field 2 as a list;
  /// anything else, and unknown ids, is skipped and leaves that property unchanged.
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
            Reward_wampum = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              // A new list is built each time field 2 arrives, so a repeated field replaces the
              // earlier gifts instead of adding to them.
              Gifts = new List<TItemDesc>();
              TList _list1 = iprot.ReadListBegin();
              // The count comes from the list header, and each TItemDesc reads itself through its
              // own Read, leaving the stream at the next element. For example, a header of 2
              // yields two Read calls and a list of two items.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TItemDesc _elem3;
                _elem3 = new TItemDesc();
                _elem3.Read(iprot);
                Gifts.Add(_elem3);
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
    TStruct struc = new TStruct("UpToLevel2ResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Reward_wampum needs only its flag, so a reward of 0 is sent once assigned.
    if (__isset.reward_wampum) {
      field.Name = "reward_wampum";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Reward_wampum);
      oprot.WriteFieldEnd();
    }
    // Gifts needs a set flag and a non-null list. An empty list is still written with count 0 and
    // reads back as an empty list, not as an unset field.
    if (Gifts != null && __isset.gifts) {
      field.Name = "gifts";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Gifts.Count));
        foreach (TItemDesc _iter4 in Gifts)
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
  /// The gifts list prints through the list's ToString, which shows its type name rather than the
  /// items. Reward_wampum prints 0 when unset.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("UpToLevel2ResponseMessage(");
    sb.Append("Reward_wampum: ");
    sb.Append(Reward_wampum);
    sb.Append(",Gifts: ");
    sb.Append(Gifts);
    sb.Append(")");
    return sb.ToString();
  }

}
