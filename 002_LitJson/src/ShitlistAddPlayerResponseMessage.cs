/*
 * The result of adding a player to the shitlist.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class ShitlistAddPlayerResponseMessage : TBase
{
  /// <summary>
  /// All six fields are optional independently, since Read and Write handle each through its own
  /// __isset flag, so any subset may travel.
  /// </summary>
  private GENERIC_CODE _code;
  private TPlayer _shitlist_player;
  private long _player_id;
  private string _title;
  private string _message;
  private string _button;

  public ShitlistAddPlayerResponseMessage() {
  }

  public GENERIC_CODE Code
  {
    get
    {
      return _code;
    }
    set
    {
      __isset.code = true;
      this._code = value;
    }
  }

  public TPlayer Shitlist_player
  {
    get
    {
      return _shitlist_player;
    }
    set
    {
      // The setter keeps the given TPlayer reference, and the object is not copied.
      __isset.shitlist_player = true;
      this._shitlist_player = value;
    }
  }

  public long Player_id
  {
    get
    {
      return _player_id;
    }
    set
    {
      __isset.player_id = true;
      this._player_id = value;
    }
  }

  public string Title
  {
    get
    {
      return _title;
    }
    set
    {
      __isset.title = true;
      this._title = value;
    }
  }

  public string Message
  {
    get
    {
      return _message;
    }
    set
    {
      __isset.message = true;
      this._message = value;
    }
  }

  public string Button
  {
    get
    {
      return _button;
    }
    set
    {
      __isset.button = true;
      this._button = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool code;
    public bool shitlist_player;
    public bool player_id;
    public bool title;
    public bool message;
    public bool button;
  }

  /// <summary>
  /// Reading runs until the Stop marker, skipping unknown IDs and fields whose wire type is not the
  /// one listed for that ID.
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
            // The int is cast to GENERIC_CODE with no range check, so an unnamed value is kept and
            // sent back unchanged.
            Code = (GENERIC_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            // A new TPlayer is made for each field 2 and reads its own nested struct from the same
            // protocol, consuming up to its own Stop and struct end before this loop resumes.
            Shitlist_player = new TPlayer();
            Shitlist_player.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I64) {
            // Player_id must arrive as I64, and as any other type it is skipped and stays 0.
            Player_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.UTF8) {
            Title = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.UTF8) {
            Message = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.UTF8) {
            Button = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // This is called after every field, including skipped ones and the nested player.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("ShitlistAddPlayerResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Code is a value type and is sent as its int whenever the flag is set, including the enum's 0
    // value.
    if (__isset.code) {
      field.Name = "code";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Code);
      oprot.WriteFieldEnd();
    }
    // The nested player writes itself between the field begin and end, and a null player stays out
    // even with its flag set.
    if (Shitlist_player != null && __isset.shitlist_player) {
      field.Name = "shitlist_player";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Shitlist_player.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (__isset.player_id) {
      field.Name = "player_id";
      field.Type = TType.I64;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Player_id);
      oprot.WriteFieldEnd();
    }
    // Title, Message and Button each go out only when non-null and set, so any mix of the three
    // can be present.
    if (Title != null && __isset.title) {
      field.Name = "title";
      field.Type = TType.UTF8;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Title);
      oprot.WriteFieldEnd();
    }
    if (Message != null && __isset.message) {
      field.Name = "message";
      field.Type = TType.UTF8;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Message);
      oprot.WriteFieldEnd();
    }
    if (Button != null && __isset.button) {
      field.Name = "button";
      field.Type = TType.UTF8;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Button);
      oprot.WriteFieldEnd();
    }
    // The Stop marker after the last field is what ends the reader's loop.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("ShitlistAddPlayerResponseMessage(");
    sb.Append("Code: ");
    sb.Append(Code);
    sb.Append(",Shitlist_player: ");
    // The player is null-checked and shown as "<null>", while null strings append nothing after
    // their labels.
    sb.Append(Shitlist_player== null ? "<null>" : Shitlist_player.ToString());
    sb.Append(",Player_id: ");
    sb.Append(Player_id);
    sb.Append(",Title: ");
    sb.Append(Title);
    sb.Append(",Message: ");
    sb.Append(Message);
    sb.Append(",Button: ");
    sb.Append(Button);
    sb.Append(")");
    return sb.ToString();
  }

}
