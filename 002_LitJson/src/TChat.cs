/*
 * One telegram between the player and another player.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A message record with eight optional fields, IDs 1 to 8, read and written through Thrift. The
/// wire types are mixed: two Bool, three UTF8 strings, two I32 and one I64.
/// </summary>
[System.SerializableAttribute]
public class TChat : TBase
{
  private bool _is_read;
  private bool _is_send_from_me;
  private string _opponent_name;
  /// <summary>
  /// Carried as a 32-bit I32 on the wire, so only values in the int range can be represented.
  /// </summary>
  private int _timestamp;
  private string _content;
  /// <summary>
  /// The only 64-bit field here, sent as I64. Chat_id, by contrast, is an I32.
  /// </summary>
  private long _opponent_id;
  private int _chat_id;
  private string _rgba;

  public TChat() {
  }

  /// <summary>
  /// Like every setter in this class, assigning marks the matching __isset flag. So setting Is_read
  /// = false still makes Write send field 1 with the value false.
  /// </summary>
  public bool Is_read
  {
    get
    {
      return _is_read;
    }
    set
    {
      __isset.is_read = true;
      this._is_read = value;
    }
  }

  public bool Is_send_from_me
  {
    get
    {
      return _is_send_from_me;
    }
    set
    {
      __isset.is_send_from_me = true;
      this._is_send_from_me = value;
    }
  }

  public string Opponent_name
  {
    get
    {
      return _opponent_name;
    }
    set
    {
      __isset.opponent_name = true;
      this._opponent_name = value;
    }
  }

  public int Timestamp
  {
    get
    {
      return _timestamp;
    }
    set
    {
      __isset.timestamp = true;
      this._timestamp = value;
    }
  }

  public string Content
  {
    get
    {
      return _content;
    }
    set
    {
      __isset.content = true;
      this._content = value;
    }
  }

  public long Opponent_id
  {
    get
    {
      return _opponent_id;
    }
    set
    {
      __isset.opponent_id = true;
      this._opponent_id = value;
    }
  }

  public int Chat_id
  {
    get
    {
      return _chat_id;
    }
    set
    {
      __isset.chat_id = true;
      this._chat_id = value;
    }
  }

  public string Rgba
  {
    get
    {
      return _rgba;
    }
    set
    {
      __isset.rgba = true;
      this._rgba = value;
    }
  }

  /// <summary>
  /// Presence flags for the eight fields. For the bool and numeric fields, which cannot be null,
  /// the flag alone decides whether Write sends the value.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool is_read;
    public bool is_send_from_me;
    public bool opponent_name;
    public bool timestamp;
    public bool content;
    public bool opponent_id;
    public bool chat_id;
    public bool rgba;
  }

  /// <summary>
  /// Reads fields until the Stop marker, matching each one by ID and expected wire type. A type
  /// mismatch or an unknown ID is passed to TProtocolUtil.Skip, which leaves that property and its
  /// flag untouched.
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
          // Field 1 must arrive as Bool. If it arrives as another type, for example I32, the value
          // is discarded and Is_read keeps its earlier value.
          if (field.Type == TType.Bool) {
            Is_read = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Bool) {
            Is_send_from_me = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            Opponent_name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Timestamp = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.UTF8) {
            Content = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I64) {
            Opponent_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            Chat_id = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.UTF8) {
            Rgba = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // ReadFieldEnd runs after every field, including skipped ones, so the protocol stays in step
      // with the field markers.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes fields 1 to 8 in ascending order, then the Stop marker. An object with no flags set
  /// writes only the struct begin, the Stop marker and the struct end.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TChat");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Value-type fields are gated on their flag only. A newly constructed TChat has Is_read false
    // and the flag false, so nothing is written. After Is_read = false is assigned, field 1 is
    // written.
    if (__isset.is_read) {
      field.Name = "is_read";
      field.Type = TType.Bool;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_read);
      oprot.WriteFieldEnd();
    }
    if (__isset.is_send_from_me) {
      field.Name = "is_send_from_me";
      field.Type = TType.Bool;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_send_from_me);
      oprot.WriteFieldEnd();
    }
    // String fields need both checks. A property set to null has its flag true but is skipped, so
    // a reader never sees field 3 at all.
    if (Opponent_name != null && __isset.opponent_name) {
      field.Name = "opponent_name";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Opponent_name);
      oprot.WriteFieldEnd();
    }
    if (__isset.timestamp) {
      field.Name = "timestamp";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Timestamp);
      oprot.WriteFieldEnd();
    }
    if (Content != null && __isset.content) {
      field.Name = "content";
      field.Type = TType.UTF8;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Content);
      oprot.WriteFieldEnd();
    }
    if (__isset.opponent_id) {
      field.Name = "opponent_id";
      field.Type = TType.I64;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Opponent_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.chat_id) {
      field.Name = "chat_id";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Chat_id);
      oprot.WriteFieldEnd();
    }
    if (Rgba != null && __isset.rgba) {
      field.Name = "rgba";
      field.Type = TType.UTF8;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Rgba);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints every property regardless of __isset, so unset values appear as their defaults, for
  /// example Timestamp: 0. Bools print as True or False, and null strings append nothing.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("TChat(");
    sb.Append("Is_read: ");
    sb.Append(Is_read);
    sb.Append(",Is_send_from_me: ");
    sb.Append(Is_send_from_me);
    sb.Append(",Opponent_name: ");
    sb.Append(Opponent_name);
    sb.Append(",Timestamp: ");
    sb.Append(Timestamp);
    sb.Append(",Content: ");
    sb.Append(Content);
    sb.Append(",Opponent_id: ");
    sb.Append(Opponent_id);
    sb.Append(",Chat_id: ");
    sb.Append(Chat_id);
    sb.Append(",Rgba: ");
    sb.Append(Rgba);
    sb.Append(")");
    return sb.ToString();
  }

}
