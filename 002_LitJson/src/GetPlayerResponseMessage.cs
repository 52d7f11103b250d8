/*
 * One player's profile and whether that player is on the asker's shitlist.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class GetPlayerResponseMessage : TBase
{
  /// <summary>
  /// The nested profile. It is null until set or read, and Write omits it while null.
  /// </summary>
  private TPlayer _player;
  private bool _is_in_shitlist;

  public GetPlayerResponseMessage() {
  }

  public TPlayer Player
  {
    get
    {
      return _player;
    }
    set
    {
      // Assigning null still raises this flag, but Write's null check keeps field 1 off the wire
      // anyway.
      __isset.player = true;
      this._player = value;
    }
  }

  public bool Is_in_shitlist
  {
    get
    {
      return _is_in_shitlist;
    }
    set
    {
      __isset.is_in_shitlist = true;
      this._is_in_shitlist = value;
    }
  }

  /// <summary>
  /// One flag per field. Read sets these through the property setters, so only fields actually
  /// received are marked.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool player;
    public bool is_in_shitlist;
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
          if (field.Type == TType.Struct) {
            // Each field 1 seen creates a fresh TPlayer that reads its own nested struct through
            // to its stop marker. Any earlier Player object is replaced, not merged.
            Player = new TPlayer();
            Player.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Bool) {
            // A false read here still counts as present, so Write will send field 2 again.
            Is_in_shitlist = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          // Unknown IDs, such as 3, are skipped with their whole value, nested structs included.
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("GetPlayerResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Both checks are needed. The flag alone could point at null, and the null check alone would
    // send a Player that was never assigned.
    if (Player != null && __isset.player) {
      field.Name = "player";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Player.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // A false Is_in_shitlist is written only if it was assigned. Otherwise field 2 is absent, and
    // a reader of this class leaves its own value at false.
    if (__isset.is_in_shitlist) {
      field.Name = "is_in_shitlist";
      field.Type = TType.Bool;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_in_shitlist);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("GetPlayerResponseMessage(");
    sb.Append("Player: ");
    // Null is shown as "<null>" rather than an empty string.
    sb.Append(Player== null ? "<null>" : Player.ToString());
    sb.Append(",Is_in_shitlist: ");
    sb.Append(Is_in_shitlist);
    sb.Append(")");
    return sb.ToString();
  }

}
