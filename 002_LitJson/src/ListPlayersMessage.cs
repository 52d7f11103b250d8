/*
 * Asks for the players in the saloon, with the board and duration items requests.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A request that carries a 64-bit version as ID 1 and two nested request structs,
/// GetBoardPlayersBriefMessage as ID 2 and ListDurationItemsMessage as ID 3, so a single message
/// can bundle them. Read creates each nested message and lets it consume its own fields from the
/// same protocol. Write wraps each nested Write in field begin and end. Every field is optional: a
/// setter raises its __isset flag, and Write also requires the nested objects to be non-null.
/// </summary>
[System.SerializableAttribute]
public class ListPlayersMessage : TBase
{
  /// <summary>
  /// Stays 0 until set or read, and Write sends it only when __isset.version is raised.
  /// </summary>
  private long _version;
  private GetBoardPlayersBriefMessage _board_message;
  private ListDurationItemsMessage _duration_items_msg;

  public ListPlayersMessage() {
  }

  public long Version
  {
    get
    {
      return _version;
    }
    set
    {
      __isset.version = true;
      this._version = value;
    }
  }

  public GetBoardPlayersBriefMessage Board_message
  {
    get
    {
      return _board_message;
    }
    set
    {
      __isset.board_message = true;
      this._board_message = value;
    }
  }

  public ListDurationItemsMessage Duration_items_msg
  {
    get
    {
      return _duration_items_msg;
    }
    set
    {
      __isset.duration_items_msg = true;
      this._duration_items_msg = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool version;
    public bool board_message;
    public bool duration_items_msg;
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
          if (field.Type == TType.Struct) {
            // A new instance is made each time field 2 arrives, so a repeated field replaces the
            // earlier one instead of merging with it.
            Board_message = new GetBoardPlayersBriefMessage();
            // The nested Read has to consume up to and including its own stop marker; otherwise
            // this loop's next ReadFieldBegin would start inside the nested struct.
            Board_message.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Struct) {
            Duration_items_msg = new ListDurationItemsMessage();
            Duration_items_msg.Read(iprot);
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
    TStruct struc = new TStruct("ListPlayersMessage");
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
    // Both the flag and a non-null reference are required, so after Board_message = null the flag
    // is set but nothing is written.
    if (Board_message != null && __isset.board_message) {
      field.Name = "board_message";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Board_message.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Duration_items_msg != null && __isset.duration_items_msg) {
      field.Name = "duration_items_msg";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      Duration_items_msg.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("ListPlayersMessage(");
    sb.Append("Version: ");
    sb.Append(Version);
    sb.Append(",Board_message: ");
    // Nested messages print through their own ToString, or as "<null>" when absent. The version,
    // by contrast, prints 0 even when it was never set.
    sb.Append(Board_message== null ? "<null>" : Board_message.ToString());
    sb.Append(",Duration_items_msg: ");
    sb.Append(Duration_items_msg== null ? "<null>" : Duration_items_msg.ToString());
    sb.Append(")");
    return sb.ToString();
  }

}
