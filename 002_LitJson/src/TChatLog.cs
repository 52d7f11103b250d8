/*
 * The telegrams the client keeps between sessions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Wraps a single list of TChat records as Thrift field 1, so the whole log is read or written as
/// one struct.
/// </summary>
[System.SerializableAttribute]
public class TChatLog : TBase
{
  private List<TChat> _chats;

  public TChatLog() {
  }

  public List<TChat> Chats
  {
    get
    {
      return _chats;
    }
    set
    {
      // Setting Chats flags it even when the value is null. Write still needs a non-null list
      // before it emits anything.
      __isset.chats = true;
      this._chats = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool chats;
  }

  /// <summary>
  /// Reads until the Stop marker. Field 1 must be a List; otherwise it is skipped and Chats keeps
  /// its earlier value.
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
              // A new list replaces the old one, so reading into an existing log discards its
              // chats rather than appending to them.
              Chats = new List<TChat>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TChat _elem3;
                _elem3 = new TChat();
                // Each TChat.Read consumes one complete nested struct, including its own Stop
                // marker.
                _elem3.Read(iprot);
                Chats.Add(_elem3);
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
    TStruct struc = new TStruct("TChatLog");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Chats != null && __isset.chats) {
      field.Name = "chats";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The count in the header is taken from the same list the loop walks. For example, two
        // chats give a header of (Struct, 2) followed by two nested TChat structs.
        oprot.WriteListBegin(new TList(TType.Struct, Chats.Count));
        foreach (TChat _iter4 in Chats)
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
    StringBuilder sb = new StringBuilder("TChatLog(");
    sb.Append("Chats: ");
    sb.Append(Chats);
    sb.Append(")");
    return sb.ToString();
  }

}
