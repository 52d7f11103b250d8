/*
 * A player's mission rank: title, level and the points towards the next rank.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class TMissionRankInfo : TBase
{
  /// <summary>
  /// Each backing field stays at its default (0 or null) until a property setter or Read assigns
  /// it, and that assignment also raises the matching presence flag in __isset.
  /// </summary>
  private int _current_points;
  private int _max_points;
  private int _rank_level;
  private string _rank_title;

  public TMissionRankInfo() {
  }

  public int Current_points
  {
    get
    {
      return _current_points;
    }
    // Every assignment marks the field present, zero included. Setting Current_points to 0 still
    // makes Write emit field 1 with the value 0.
    set
    {
      __isset.current_points = true;
      this._current_points = value;
    }
  }

  public int Max_points
  {
    get
    {
      return _max_points;
    }
    set
    {
      __isset.max_points = true;
      this._max_points = value;
    }
  }

  public int Rank_level
  {
    get
    {
      return _rank_level;
    }
    set
    {
      __isset.rank_level = true;
      this._rank_level = value;
    }
  }

  public string Rank_title
  {
    get
    {
      return _rank_title;
    }
    set
    {
      __isset.rank_title = true;
      this._rank_title = value;
    }
  }

  /// <summary>
  /// Write reads these presence flags. They start false on a new instance. Only direct assignment
  /// to __isset clears one, so a field set once is written from then on.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool current_points;
    public bool max_points;
    public bool rank_level;
    public bool rank_title;
  }

  public void Read (TProtocol iprot)
  {
    TField field;
    // Fields missing from the input keep whatever the instance already held. Reading into a reused
    // instance can therefore mix old and new values.
    iprot.ReadStructBegin();
    // Fields may arrive in any order. The loop dispatches each one by id until the Stop marker
    // appears.
    while (true)
    {
      field = iprot.ReadFieldBegin();
      // A Stop field has no body, so the loop leaves without calling ReadFieldEnd and goes
      // straight to ReadStructEnd.
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          // A known id with an unexpected wire type is skipped rather than misread. The property
          // and its flag stay unchanged.
          if (field.Type == TType.I32) {
            Current_points = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Max_points = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Rank_level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.UTF8) {
            Rank_title = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Ids not listed here are skipped whole, so input carrying extra fields still parses.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // This runs after every consumed field, skipped ones included, so each ReadFieldBegin is
      // paired with an end.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TMissionRankInfo");
    oprot.WriteStructBegin(struc);
    // One TField instance is reused. Its name, type and id are overwritten before each
    // WriteFieldBegin.
    TField field = new TField();
    if (__isset.current_points) {
      field.Name = "current_points";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Current_points);
      oprot.WriteFieldEnd();
    }
    if (__isset.max_points) {
      field.Name = "max_points";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Max_points);
      oprot.WriteFieldEnd();
    }
    if (__isset.rank_level) {
      field.Name = "rank_level";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Rank_level);
      oprot.WriteFieldEnd();
    }
    // The title needs both its flag and a non-null value. Assigning null raises the flag, yet no
    // field 4 is written.
    if (Rank_title != null && __isset.rank_title) {
      field.Name = "rank_title";
      field.Type = TType.UTF8;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Rank_title);
      oprot.WriteFieldEnd();
    }
    // The Stop marker is what ends the reader's loop on the other side.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// All four values are printed whether flagged or not. An unset number shows as 0, and a null
  /// title leaves nothing after its label.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("TMissionRankInfo(");
    sb.Append("Current_points: ");
    sb.Append(Current_points);
    sb.Append(",Max_points: ");
    sb.Append(Max_points);
    sb.Append(",Rank_level: ");
    sb.Append(Rank_level);
    sb.Append(",Rank_title: ");
    sb.Append(Rank_title);
    sb.Append(")");
    return sb.ToString();
  }

}
