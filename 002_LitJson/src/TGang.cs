/*
 * A gang: its name, tag, motto, gold and members.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Six optional fields, IDs 1 to 6: an I64 Id, three UTF8 strings, an I32 count and a list of
/// nested TPlayer structs.
/// </summary>
[System.SerializableAttribute]
public class TGang : TBase
{
  private long _id;
  private string _name;
  private string _tag;
  private string _motto;
  private int _gold_bars;
  /// <summary>
  /// Each member is a full TPlayer struct, so the encoding of a member inside this struct is
  /// defined by TPlayer's own Read and Write.
  /// </summary>
  private List<TPlayer> _members;

  public TGang() {
  }

  /// <summary>
  /// Id is a long and Write checks only its flag. An Id of 0 is therefore sent once it has been
  /// assigned, and never sent if it has not.
  /// </summary>
  public long Id
  {
    get
    {
      return _id;
    }
    set
    {
      __isset.id = true;
      this._id = value;
    }
  }

  public string Name
  {
    get
    {
      return _name;
    }
    set
    {
      __isset.name = true;
      this._name = value;
    }
  }

  public string Tag
  {
    get
    {
      return _tag;
    }
    set
    {
      __isset.tag = true;
      this._tag = value;
    }
  }

  public string Motto
  {
    get
    {
      return _motto;
    }
    set
    {
      __isset.motto = true;
      this._motto = value;
    }
  }

  public int Gold_bars
  {
    get
    {
      return _gold_bars;
    }
    set
    {
      __isset.gold_bars = true;
      this._gold_bars = value;
    }
  }

  public List<TPlayer> Members
  {
    get
    {
      return _members;
    }
    set
    {
      __isset.members = true;
      this._members = value;
    }
  }

  /// <summary>
  /// Six presence flags, all false on a new object. Id and Gold_bars rely on these flags alone in
  /// Write.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool id;
    public bool name;
    public bool tag;
    public bool motto;
    public bool gold_bars;
    public bool members;
  }

  /// <summary>
  /// Reads fields until the Stop marker, accepting each ID only with its expected wire type.
  /// Mismatched or unknown fields are skipped whole. Fields absent from the input keep their
  /// earlier values and flags.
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
          if (field.Type == TType.I64) {
            Id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            Tag = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.UTF8) {
            Motto = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Gold_bars = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.List) {
            {
              // A new list replaces any previous Members, so reading into an existing gang does
              // not append to it. A count of 0 yields an empty, non-null list.
              Members = new List<TPlayer>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TPlayer _elem3;
                _elem3 = new TPlayer();
                // Each TPlayer.Read consumes one complete nested struct, leaving iprot at the next
                // element or at the list end.
                _elem3.Read(iprot);
                Members.Add(_elem3);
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

  /// <summary>
  /// Writes fields 1 to 6 in ascending order, then the Stop marker. A single TField instance is
  /// refilled for each field.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TGang");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.id) {
      field.Name = "id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Id);
      oprot.WriteFieldEnd();
    }
    if (Name != null && __isset.name) {
      field.Name = "name";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
    }
    if (Tag != null && __isset.tag) {
      field.Name = "tag";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Tag);
      oprot.WriteFieldEnd();
    }
    if (Motto != null && __isset.motto) {
      field.Name = "motto";
      field.Type = TType.UTF8;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Motto);
      oprot.WriteFieldEnd();
    }
    if (__isset.gold_bars) {
      field.Name = "gold_bars";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Gold_bars);
      oprot.WriteFieldEnd();
    }
    // The list must be both flagged and non-null. Members assigned null is flagged, but field 6 is
    // omitted.
    if (Members != null && __isset.members) {
      field.Name = "members";
      field.Type = TType.List;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      {
        // The header count comes from the list being written. For example, three members produce
        // (Struct, 3) followed by three TPlayer structs, each ending with its own Stop marker.
        oprot.WriteListBegin(new TList(TType.Struct, Members.Count));
        foreach (TPlayer _iter4 in Members)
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

  /// <summary>
  /// Prints every property regardless of its flag, so unset numbers show as 0 and unset strings
  /// append nothing.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("TGang(");
    sb.Append("Id: ");
    sb.Append(Id);
    sb.Append(",Name: ");
    sb.Append(Name);
    sb.Append(",Tag: ");
    sb.Append(Tag);
    sb.Append(",Motto: ");
    sb.Append(Motto);
    sb.Append(",Gold_bars: ");
    sb.Append(Gold_bars);
    sb.Append(",Members: ");
    sb.Append(Members);
    sb.Append(")");
    return sb.ToString();
  }

}
