/*
 * One row of a ladder: rank, player and score.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A Thrift struct of six optional fields with ids 1 to 6: Id as a 64-bit integer, Name as a
/// string, and Rank, Level, Bounty and Money as 32-bit integers. Each property setter marks its
/// flag in __isset, and Write sends only the fields whose flag is set, so a field left at its
/// default is absent from the wire rather than sent as zero.
/// </summary>
[System.SerializableAttribute]
public class TPlayerLadderInfo : TBase
{
  private long _id;
  private int _rank;
  private string _name;
  private int _level;
  private int _bounty;
  private int _money;

  public TPlayerLadderInfo() {
  }

  public long Id
  {
    get
    {
      return _id;
    }
    set
    {
      // The flag is set on any assignment, so even Id = 0 makes Write emit field 1.
      __isset.id = true;
      this._id = value;
    }
  }

  public int Rank
  {
    get
    {
      return _rank;
    }
    set
    {
      __isset.rank = true;
      this._rank = value;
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

  public int Level
  {
    get
    {
      return _level;
    }
    set
    {
      __isset.level = true;
      this._level = value;
    }
  }

  public int Bounty
  {
    get
    {
      return _bounty;
    }
    set
    {
      __isset.bounty = true;
      this._bounty = value;
    }
  }

  public int Money
  {
    get
    {
      return _money;
    }
    set
    {
      __isset.money = true;
      this._money = value;
    }
  }

  /// <summary>
  /// A value-type set of flags that are all false on a new object. Clearing one by hand stops Write
  /// from sending that field, while its value stays in place.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool id;
    public bool rank;
    public bool name;
    public bool level;
    public bool bounty;
    public bool money;
  }

  /// <summary>
  /// Reads fields until the Stop marker, in whatever order they arrive. A field is taken only when
  /// both its id and its wire type match; otherwise, and for unknown ids, Skip consumes the value
  /// so the stream stays aligned for the next field. Fields absent from the input keep their
  /// current values and flags.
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
          if (field.Type == TType.I32) {
            Rank = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            Name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Bounty = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Money = iprot.ReadI32();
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
    TStruct struc = new TStruct("TPlayerLadderInfo");
    oprot.WriteStructBegin(struc);
    // One TField is reused for every field. Each block sets Name, Type and ID before
    // WriteFieldBegin, so nothing carries over from the previous field.
    TField field = new TField();
    if (__isset.id) {
      field.Name = "id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Id);
      oprot.WriteFieldEnd();
    }
    if (__isset.rank) {
      field.Name = "rank";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Rank);
      oprot.WriteFieldEnd();
    }
    // Name needs both a set flag and a non-null value. Name = null marks the flag, but the field
    // is still left out.
    if (Name != null && __isset.name) {
      field.Name = "name";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
    }
    if (__isset.level) {
      field.Name = "level";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Level);
      oprot.WriteFieldEnd();
    }
    if (__isset.bounty) {
      field.Name = "bounty";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Bounty);
      oprot.WriteFieldEnd();
    }
    if (__isset.money) {
      field.Name = "money";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Money);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints every value whether or not it is set, so unset fields show their defaults. For example,
  /// with only Rank = 3 set the result is "TPlayerLadderInfo(Id: 0,Rank: 3,Name: ,Level: 0,Bounty:
  /// 0,Money: 0)".
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("TPlayerLadderInfo(");
    sb.Append("Id: ");
    sb.Append(Id);
    sb.Append(",Rank: ");
    sb.Append(Rank);
    sb.Append(",Name: ");
    sb.Append(Name);
    sb.Append(",Level: ");
    sb.Append(Level);
    sb.Append(",Bounty: ");
    sb.Append(Bounty);
    sb.Append(",Money: ");
    sb.Append(Money);
    sb.Append(")");
    return sb.ToString();
  }

}
