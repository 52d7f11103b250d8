/*
 * Marks telegrams read or deleted.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class SetChatsStateMessage : TBase
{
  private List<int> _chat_ids;
  private CHAT_MESSAGE_STATE _state;
  private int _fetched_and_unread_count;

  public SetChatsStateMessage() {
  }

  /// <summary>
  /// The setter keeps the caller's list reference, so later changes to that list change what Write
  /// sends.
  /// </summary>
  public List<int> Chat_ids
  {
    get
    {
      return _chat_ids;
    }
    set
    {
      __isset.chat_ids = true;
      this._chat_ids = value;
    }
  }

  public CHAT_MESSAGE_STATE State
  {
    get
    {
      return _state;
    }
    set
    {
      __isset.state = true;
      this._state = value;
    }
  }

  public int Fetched_and_unread_count
  {
    get
    {
      return _fetched_and_unread_count;
    }
    set
    {
      __isset.fetched_and_unread_count = true;
      this._fetched_and_unread_count = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool chat_ids;
    public bool state;
    public bool fetched_and_unread_count;
  }

  /// <summary>
  /// Reading runs until the Stop marker, and unknown IDs and wire types other than the expected
  /// ones are skipped, leaving that property unset.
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
              // A fresh list replaces Chat_ids each time field 1 arrives, and its length comes
              // from the header, so a count of 3 means exactly three ReadI32 calls before
              // ReadListEnd.
              Chat_ids = new List<int>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                int _elem3;
                _elem3 = iprot.ReadI32();
                Chat_ids.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            // The int is cast to the enum with no range check, so a number with no named member is
            // kept and written back unchanged.
            State = (CHAT_MESSAGE_STATE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Fetched_and_unread_count = iprot.ReadI32();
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
    TStruct struc = new TStruct("SetChatsStateMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // The list header carries TType.I32 and Chat_ids.Count, and each id then follows in list
    // order. An empty list still goes out as a zero-count list, while a null list is not sent at
    // all.
    if (Chat_ids != null && __isset.chat_ids) {
      field.Name = "chat_ids";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, Chat_ids.Count));
        foreach (int _iter4 in Chat_ids)
        {
          oprot.WriteI32(_iter4);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // State and the count are value types, so only their flags decide whether they are written,
    // and an assigned 0 is sent.
    if (__isset.state) {
      field.Name = "state";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)State);
      oprot.WriteFieldEnd();
    }
    if (__isset.fetched_and_unread_count) {
      field.Name = "fetched_and_unread_count";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Fetched_and_unread_count);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("SetChatsStateMessage(");
    sb.Append("Chat_ids: ");
    // Appending the list calls List.ToString, which gives its type name rather than the ids, and a
    // null list appends nothing.
    sb.Append(Chat_ids);
    sb.Append(",State: ");
    sb.Append(State);
    sb.Append(",Fetched_and_unread_count: ");
    sb.Append(Fetched_and_unread_count);
    sb.Append(")");
    return sb.ToString();
  }

}
