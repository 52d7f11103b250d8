/*
 * A page of the shitlist and how many entries are left.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class ShitlistGetSomeResponseMessage : TBase
{
  private bool _is_reverse;
  private List<TPlayerInfo> _players;
  private int _number_left;

  public ShitlistGetSomeResponseMessage() {
  }

  public bool Is_reverse
  {
    get
    {
      return _is_reverse;
    }
    set
    {
      __isset.is_reverse = true;
      this._is_reverse = value;
    }
  }

  public List<TPlayerInfo> Players
  {
    get
    {
      return _players;
    }
    set
    {
      // The setter keeps the caller's list reference, so later edits to that list change what
      // Write sends.
      __isset.players = true;
      this._players = value;
    }
  }

  public int Number_left
  {
    get
    {
      return _number_left;
    }
    set
    {
      __isset.number_left = true;
      this._number_left = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool is_reverse;
    public bool players;
    public bool number_left;
  }

  /// <summary>
  /// Reading runs until the Stop marker, and IDs other than 1 to 3 and mismatched wire types are
  /// skipped and leave their property unset.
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
          if (field.Type == TType.Bool) {
            Is_reverse = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              // Each field 2 replaces Players with a new list, and the header count sets how many
              // elements follow. A count of 2 means two new TPlayerInfo objects, each reading its
              // own nested struct from the same protocol.
              Players = new List<TPlayerInfo>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TPlayerInfo _elem3;
                _elem3 = new TPlayerInfo();
                _elem3.Read(iprot);
                Players.Add(_elem3);
              }
              // ReadListEnd is called only after all counted elements are consumed.
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Number_left = iprot.ReadI32();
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
    TStruct struc = new TStruct("ShitlistGetSomeResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Is_reverse goes out as a Bool field when assigned, false included.
    if (__isset.is_reverse) {
      field.Name = "is_reverse";
      field.Type = TType.Bool;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_reverse);
      oprot.WriteFieldEnd();
    }
    // A null list is not sent, and an empty one goes out as a Struct list of count 0. Otherwise
    // each element writes itself in list order.
    if (Players != null && __isset.players) {
      field.Name = "players";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Players.Count));
        foreach (TPlayerInfo _iter4 in Players)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Number_left is sent whenever assigned, 0 included, and when unset the reader sees 0 with its
    // flag false.
    if (__isset.number_left) {
      field.Name = "number_left";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Number_left);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("ShitlistGetSomeResponseMessage(");
    sb.Append("Is_reverse: ");
    sb.Append(Is_reverse);
    sb.Append(",Players: ");
    // Appending the list uses List.ToString, which gives its type name rather than the players,
    // and a null list appends nothing.
    sb.Append(Players);
    sb.Append(",Number_left: ");
    sb.Append(Number_left);
    sb.Append(")");
    return sb.ToString();
  }

}
