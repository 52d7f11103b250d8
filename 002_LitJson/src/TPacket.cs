/*
 * The socket envelope around every message: session, message id and the (maybe compressed) payload.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class TPacket : TBase
{
  /// <summary>
  /// The two ids are 64-bit and travel as I64. An I32-tagged field 1 or 2 would be skipped by Read.
  /// </summary>
  private long _session_id;
  private long _reserve_id;
  private byte[] _msg_payload;
  private int _msg_id;
  private bool _is_compressed;

  public TPacket() {
  }

  public long Session_id
  {
    get
    {
      return _session_id;
    }
    set
    {
      __isset.session_id = true;
      this._session_id = value;
    }
  }

  public long Reserve_id
  {
    get
    {
      return _reserve_id;
    }
    set
    {
      __isset.reserve_id = true;
      this._reserve_id = value;
    }
  }

  public byte[] Msg_payload
  {
    get
    {
      return _msg_payload;
    }
    // The setter keeps the array reference it is given. Later changes to that array's contents
    // show up in the next Write.
    set
    {
      __isset.msg_payload = true;
      this._msg_payload = value;
    }
  }

  public int Msg_id
  {
    get
    {
      return _msg_id;
    }
    set
    {
      __isset.msg_id = true;
      this._msg_id = value;
    }
  }

  /// <summary>
  /// The flag only travels alongside the payload. Nothing in this class compresses or decompresses
  /// Msg_payload.
  /// </summary>
  public bool Is_compressed
  {
    get
    {
      return _is_compressed;
    }
    set
    {
      __isset.is_compressed = true;
      this._is_compressed = value;
    }
  }

  /// <summary>
  /// Presence flags for the five fields, raised by the setters and checked by Write.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool session_id;
    public bool reserve_id;
    public bool msg_payload;
    public bool msg_id;
    public bool is_compressed;
  }

  public void Read (TProtocol iprot)
  {
    TField field;
    // Each field is dispatched by id in whatever order it arrives. Ids not read keep their
    // previous values.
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
            Session_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            Reserve_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // The payload travels under TType.String but is read with ReadBinary, so the bytes are
          // taken as they are, with no text decoding.
          if (field.Type == TType.String) {
            Msg_payload = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Msg_id = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          // A field 5 tagged with any type other than Bool is skipped, leaving Is_compressed false
          // on a fresh instance.
          if (field.Type == TType.Bool) {
            Is_compressed = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Paired with every ReadFieldBegin except the Stop one.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TPacket");
    oprot.WriteStructBegin(struc);
    // A single TField is reused and refilled before each field is written.
    TField field = new TField();
    // Fields go out in id order and only when flagged. Value fields are written even when 0 or
    // false.
    if (__isset.session_id) {
      field.Name = "session_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Session_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.reserve_id) {
      field.Name = "reserve_id";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Reserve_id);
      oprot.WriteFieldEnd();
    }
    // A null payload is never written even if flagged. After Msg_payload = null the output has no
    // field 3, and a reader's Msg_payload stays null.
    if (Msg_payload != null && __isset.msg_payload) {
      field.Name = "msg_payload";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Msg_payload);
      oprot.WriteFieldEnd();
    }
    if (__isset.msg_id) {
      field.Name = "msg_id";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Msg_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.is_compressed) {
      field.Name = "is_compressed";
      field.Type = TType.Bool;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_compressed);
      oprot.WriteFieldEnd();
    }
    // The Stop marker ends the reader's field loop.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// The byte array goes through Append(object), which adds the array's type name rather than its
  /// bytes. A null payload adds nothing.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("TPacket(");
    sb.Append("Session_id: ");
    sb.Append(Session_id);
    sb.Append(",Reserve_id: ");
    sb.Append(Reserve_id);
    sb.Append(",Msg_payload: ");
    sb.Append(Msg_payload);
    sb.Append(",Msg_id: ");
    sb.Append(Msg_id);
    sb.Append(",Is_compressed: ");
    sb.Append(Is_compressed);
    sb.Append(")");
    return sb.ToString();
  }

}
