/*
 * The players in the saloon, with the list's version.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries a 64-bit version as ID 1 and a list of TPlayer as ID 2 across a Thrift protocol. Each
/// setter raises its __isset flag. Read fills a property only when its ID arrives with the expected
/// wire type and skips anything else. Write sends the version when it is flagged and the players
/// when they are flagged and non-null, with each TPlayer reading or writing itself inside the list.
/// </summary>
[System.SerializableAttribute]
public class ListPlayersResponseMessage : TBase
{
  private long _version;
  private List<TPlayer> _players;

  public ListPlayersResponseMessage() {
  }

  public long Version
  {
    get
    {
      return _version;
    }
    set
    {
      // An assigned or received 0 still counts as set, so only the flag, not the value, tells that
      // no version was given.
      __isset.version = true;
      this._version = value;
    }
  }

  public List<TPlayer> Players
  {
    get
    {
      return _players;
    }
    set
    {
      __isset.players = true;
      this._players = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool version;
    public bool players;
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
          if (field.Type == TType.I64) {
            Version = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              // A new list is built for each occurrence, and a header with count 0 leaves an empty
              // list that is still flagged as present.
              Players = new List<TPlayer>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TPlayer _elem3;
                _elem3 = new TPlayer();
                _elem3.Read(iprot);
                Players.Add(_elem3);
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
    TStruct struc = new TStruct("ListPlayersResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.version) {
      field.Name = "version";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Version);
      oprot.WriteFieldEnd();
    }
    if (Players != null && __isset.players) {
      field.Name = "players";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // The count goes into the list header before the elements, so the receiver's loop runs
        // exactly that many TPlayer reads.
        oprot.WriteListBegin(new TList(TType.Struct, Players.Count));
        foreach (TPlayer _iter4 in Players)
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
    StringBuilder sb = new StringBuilder("ListPlayersResponseMessage(");
    sb.Append("Version: ");
    sb.Append(Version);
    sb.Append(",Players: ");
    // This appends the list's type name, or nothing when the list is null, rather than each
    // player.
    sb.Append(Players);
    sb.Append(")");
    return sb.ToString();
  }

}
