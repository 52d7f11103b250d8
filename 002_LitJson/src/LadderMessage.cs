/*
 * Asks for a ladder, by filter and range.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Two enum fields sent as I32 (IDs 1 and 3) around a 64-bit int field (ID 2). None of them can be
/// null, so only the __isset flags decide what is written.
/// </summary>
[System.SerializableAttribute]
public class LadderMessage : TBase
{
  private LADDER_FILTER _filter;
  private long _player_id;
  private LADDER_RANGE _range;

  public LadderMessage() {
  }

  public LADDER_FILTER Filter
  {
    get
    {
      return _filter;
    }
    set
    {
      __isset.filter = true;
      this._filter = value;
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

  public LADDER_RANGE Range
  {
    get
    {
      return _range;
    }
    set
    {
      __isset.range = true;
      this._range = value;
    }
  }

  /// <summary>
  /// An enum left unset reads through its property as the enum's default value. The flag is what
  /// keeps Write from sending it.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool filter;
    public bool player_id;
    public bool range;
  }

  /// <summary>
  /// Each enum is cast from the wire int with no range check. A field 2 that arrives as I32 instead
  /// of I64 is skipped, not widened, which leaves Player_id at 0 and its flag false.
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
            Filter = (LADDER_FILTER)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            Player_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Range = (LADDER_RANGE)iprot.ReadI32();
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

  /// <summary>
  /// Output is in ID order. An unset Filter or Range is left out entirely rather than sent as its
  /// default member.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("LadderMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.filter) {
      field.Name = "filter";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Filter);
      oprot.WriteFieldEnd();
    }
    if (__isset.player_id) {
      field.Name = "player_id";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Player_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.range) {
      field.Name = "range";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Range);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// The enums print by member name, or as a number when no member has that value.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("LadderMessage(");
    sb.Append("Filter: ");
    sb.Append(Filter);
    sb.Append(",Player_id: ");
    sb.Append(Player_id);
    sb.Append(",Range: ");
    sb.Append(Range);
    sb.Append(")");
    return sb.ToString();
  }

}
