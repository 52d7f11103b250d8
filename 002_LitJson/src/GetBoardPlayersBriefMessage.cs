/*
 * Asks for the presence of the shitlist and Facebook players on the saloon board.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Message carrying a version number and two optional lists of TPlayerStateInfo, one for
/// Shitlist_players_info and one for Fb_players_info.
/// </summary>
[System.SerializableAttribute]
public class GetBoardPlayersBriefMessage : TBase
{
  /// <summary>
  /// Starts at 0; a long cannot be null, so only its flag decides whether Write sends it.
  /// </summary>
  private long _version;
  /// <summary>
  /// Each element is a TPlayerStateInfo that reads and writes itself as a nested struct.
  /// </summary>
  private List<TPlayerStateInfo> _shitlist_players_info;
  private List<TPlayerStateInfo> _fb_players_info;

  public GetBoardPlayersBriefMessage() {
  }

  public long Version
  {
    get
    {
      return _version;
    }
    set
    {
      // Every setter raises its flag before storing, and Write tests these flags, so values
      // assigned any other way are not sent.
      __isset.version = true;
      this._version = value;
    }
  }

  public List<TPlayerStateInfo> Shitlist_players_info
  {
    get
    {
      return _shitlist_players_info;
    }
    set
    {
      __isset.shitlist_players_info = true;
      this._shitlist_players_info = value;
    }
  }

  public List<TPlayerStateInfo> Fb_players_info
  {
    get
    {
      return _fb_players_info;
    }
    set
    {
      __isset.fb_players_info = true;
      this._fb_players_info = value;
    }
  }

  /// <summary>
  /// Read sets the flags through the properties, so after Read a raised flag shows that the field
  /// was present.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool version;
    public bool shitlist_players_info;
    public bool fb_players_info;
  }

  /// <summary>
  /// Loops over field headers until the Stop marker; fields may arrive in any order, and those
  /// missing keep their earlier values.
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
          // Accepted only with the I64 wire type; any other type under ID 1 is skipped and Version
          // stays unchanged.
          if (field.Type == TType.I64) {
            Version = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              // The list is recreated on each read of ID 2, so a repeated field replaces earlier
              // elements rather than adding to them.
              Shitlist_players_info = new List<TPlayerStateInfo>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TPlayerStateInfo _elem3;
                _elem3 = new TPlayerStateInfo();
                _elem3.Read(iprot);
                Shitlist_players_info.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.List) {
            {
              // Same pattern as ID 2, with its own list; a header count of 2 reads exactly two
              // nested structs.
              Fb_players_info = new List<TPlayerStateInfo>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                TPlayerStateInfo _elem6;
                _elem6 = new TPlayerStateInfo();
                _elem6.Read(iprot);
                Fb_players_info.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped together with their nested content, so extra fields from a peer
        // do not break reading.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes the set fields in ID order 1, 2, 3 through one reused TField header, then the Stop
  /// marker.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("GetBoardPlayersBriefMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Sent whenever flagged, even when the version is 0.
    if (__isset.version) {
      field.Name = "version";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Version);
      oprot.WriteFieldEnd();
    }
    // Requires both a raised flag and a non-null list; an empty list is sent with a count of 0.
    if (Shitlist_players_info != null && __isset.shitlist_players_info) {
      field.Name = "shitlist_players_info";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // The list header states the element type and count before the elements, so the list must
        // not change while it is written.
        oprot.WriteListBegin(new TList(TType.Struct, Shitlist_players_info.Count));
        foreach (TPlayerStateInfo _iter7 in Shitlist_players_info)
        {
          _iter7.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Same rule as ID 2: left out when null, sent even when empty.
    if (Fb_players_info != null && __isset.fb_players_info) {
      field.Name = "fb_players_info";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Fb_players_info.Count));
        foreach (TPlayerStateInfo _iter8 in Fb_players_info)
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
    StringBuilder sb = new StringBuilder("GetBoardPlayersBriefMessage(");
    sb.Append("Version: ");
    sb.Append(Version);
    sb.Append(",Shitlist_players_info: ");
    // Both lists print as their type names, since List<T>.ToString does not list elements.
    sb.Append(Shitlist_players_info);
    sb.Append(",Fb_players_info: ");
    sb.Append(Fb_players_info);
    sb.Append(")");
    return sb.ToString();
  }

}
