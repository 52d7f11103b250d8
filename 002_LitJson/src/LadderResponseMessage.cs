/*
 * A ladder, its top ten and the player's country.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A Thrift struct with two lists of TPlayerLadderInfo (IDs 1 and 5), two strings (IDs 2 and 4) and
/// an enum code (ID 3). Each list element reads and writes itself through its own Read and Write,
/// inside this struct's stream.
/// </summary>
[System.SerializableAttribute]
public class LadderResponseMessage : TBase
{
  /// <summary>
  /// Ladder and Top10 share an element type but are separate lists. Each is filled only from its
  /// own field ID.
  /// </summary>
  private List<TPlayerLadderInfo> _ladder;
  private string _country_name;
  private LADDER_CODE _code;
  private string _desc;
  private List<TPlayerLadderInfo> _top10;

  public LadderResponseMessage() {
  }

  public List<TPlayerLadderInfo> Ladder
  {
    get
    {
      return _ladder;
    }
    set
    {
      __isset.ladder = true;
      this._ladder = value;
    }
  }

  public string Country_name
  {
    get
    {
      return _country_name;
    }
    set
    {
      __isset.country_name = true;
      this._country_name = value;
    }
  }

  public LADDER_CODE Code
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

  public string Desc
  {
    get
    {
      return _desc;
    }
    set
    {
      __isset.desc = true;
      this._desc = value;
    }
  }

  public List<TPlayerLadderInfo> Top10
  {
    get
    {
      return _top10;
    }
    set
    {
      __isset.top10 = true;
      this._top10 = value;
    }
  }

  /// <summary>
  /// A list property set to null still has its flag raised. Write then leaves that list out because
  /// of its null check.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool ladder;
    public bool country_name;
    public bool code;
    public bool desc;
    public bool top10;
  }

  /// <summary>
  /// Reads until Stop. Fields whose wire type does not match, and unknown IDs, are skipped so the
  /// next field starts at the right place.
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
          if (field.Type == TType.List) {
            {
              // A new list is made each time field 1 is read, so a repeated field 1 replaces the
              // earlier list and does not extend it. An empty list on the wire gives an empty,
              // non-null Ladder with its flag raised.
              Ladder = new List<TPlayerLadderInfo>();
              // The loop runs exactly the count from the list header, reading one
              // TPlayerLadderInfo per entry. ReadListEnd must close the list before ReadFieldEnd
              // closes the field.
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TPlayerLadderInfo _elem3;
                _elem3 = new TPlayerLadderInfo();
                _elem3.Read(iprot);
                Ladder.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Country_name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Code = (LADDER_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.UTF8) {
            Desc = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.List) {
            {
              // Same steps as field 1, but they fill Top10. The two lists are built independently,
              // so nothing here keeps one player from appearing in both.
              Top10 = new List<TPlayerLadderInfo>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                TPlayerLadderInfo _elem6;
                _elem6 = new TPlayerLadderInfo();
                _elem6.Read(iprot);
                Top10.Add(_elem6);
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
    TStruct struc = new TStruct("LadderResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A list is written only when it is flagged and non-null. Its header gives element type Struct
    // and the count, and then each element writes itself. For example, three entries in Ladder
    // give a header with count 3, followed by three struct bodies.
    if (Ladder != null && __isset.ladder) {
      field.Name = "ladder";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Ladder.Count));
        foreach (TPlayerLadderInfo _iter7 in Ladder)
        {
          _iter7.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Country_name != null && __isset.country_name) {
      field.Name = "country_name";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Country_name);
      oprot.WriteFieldEnd();
    }
    // The enum code is written whenever it is flagged, as its int value, even when that value
    // names no member.
    if (__isset.code) {
      field.Name = "code";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Code);
      oprot.WriteFieldEnd();
    }
    if (Desc != null && __isset.desc) {
      field.Name = "desc";
      field.Type = TType.UTF8;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Desc);
      oprot.WriteFieldEnd();
    }
    // Top10 follows the same rule as Ladder. An empty but non-null list is still written, as a
    // header with count 0.
    if (Top10 != null && __isset.top10) {
      field.Name = "top10";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Top10.Count));
        foreach (TPlayerLadderInfo _iter8 in Top10)
        {
          _iter8.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("LadderResponseMessage(");
    sb.Append("Ladder: ");
    sb.Append(Ladder);
    sb.Append(",Country_name: ");
    sb.Append(Country_name);
    sb.Append(",Code: ");
    sb.Append(Code);
    sb.Append(",Desc: ");
    sb.Append(Desc);
    sb.Append(",Top10: ");
    sb.Append(Top10);
    sb.Append(")");
    return sb.ToString();
  }

}
