/*
 * Carries the signed-in player's startup data as thirteen optional fields and moves it to and from
 * a Thrift protocol stream. Each property setter stores its value and raises the matching flag in
 * __isset. Write emits only fields whose flag is up, and for reference types only when the value
 * is also non-null. Read walks the incoming fields by numeric id until the Stop marker, builds
 * nested messages and lists through the setters, and skips any unknown id or unexpected type.
 * ToString renders every field, present or not, as one line of text.
 */
using System;
using System.Collections.Generic;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// The ids 1 to 13 in Read and Write must agree with the peer. An unknown id sent by a peer is
/// skipped rather than rejected, so a sender can add fields without breaking this reader.
/// </summary>
[System.SerializableAttribute]
public class GetMyInfoResponseMessage : TBase
{
  /// <summary>
  /// Backing fields are always filled through their properties in this class. Assigning one
  /// directly leaves its __isset flag false, and Write would then leave that field out.
  /// </summary>
  private TPlayer _player;
  private RankResponseMessage _rank_resp;
  private ListPlayersResponseMessage _list_players_resp;
  private ShitlistGetPlayersResponseMessage _shitlist_resp;
  private List<long> _shitlist_ids_resp;
  private List<long> _facebook_friend_ids;
  private GetBlockedPlayersResponseMessage _blocked_players_resp;
  private List<string> _hn_agc_friend_agc_ids;
  private ListGunResponseMessage _list_gun_resp;
  private string _country_name;
  private ListDurationItemsResponseMessage _duration_items_resp;
  private bool _daily_first_play_slot_machine;
  private string _hnu_tutorial_fixed_step;
  /// <summary>
  /// A new instance has every reference null, the bool false and every flag false, so writing it at
  /// once sends only the struct frame and the Stop marker.
  /// </summary>
  public GetMyInfoResponseMessage() {
  }
  /// <summary>
  /// The setter raises the flag even when given null. Write still omits the field in that case,
  /// because it also checks for null.
  /// </summary>
  public TPlayer Player {
    get {
      return _player;
    }
    set {
      __isset.player = true;
      this._player = value;
    }
  }
  public RankResponseMessage Rank_resp {
    get {
      return _rank_resp;
    }
    set {
      __isset.rank_resp = true;
      this._rank_resp = value;
    }
  }
  public ListPlayersResponseMessage List_players_resp {
    get {
      return _list_players_resp;
    }
    set {
      __isset.list_players_resp = true;
      this._list_players_resp = value;
    }
  }
  public ShitlistGetPlayersResponseMessage Shitlist_resp {
    get {
      return _shitlist_resp;
    }
    set {
      __isset.shitlist_resp = true;
      this._shitlist_resp = value;
    }
  }
  /// <summary>
  /// The setter keeps the caller's list reference itself. Later changes to that list therefore show
  /// up in the next Write or ToString.
  /// </summary>
  public List<long> Shitlist_ids_resp {
    get {
      return _shitlist_ids_resp;
    }
    set {
      __isset.shitlist_ids_resp = true;
      this._shitlist_ids_resp = value;
    }
  }
  public List<long> Facebook_friend_ids {
    get {
      return _facebook_friend_ids;
    }
    set {
      __isset.facebook_friend_ids = true;
      this._facebook_friend_ids = value;
    }
  }
  public GetBlockedPlayersResponseMessage Blocked_players_resp {
    get {
      return _blocked_players_resp;
    }
    set {
      __isset.blocked_players_resp = true;
      this._blocked_players_resp = value;
    }
  }
  public List<string> Hn_agc_friend_agc_ids {
    get {
      return _hn_agc_friend_agc_ids;
    }
    set {
      __isset.hn_agc_friend_agc_ids = true;
      this._hn_agc_friend_agc_ids = value;
    }
  }
  public ListGunResponseMessage List_gun_resp {
    get {
      return _list_gun_resp;
    }
    set {
      __isset.list_gun_resp = true;
      this._list_gun_resp = value;
    }
  }
  public string Country_name {
    get {
      return _country_name;
    }
    set {
      __isset.country_name = true;
      this._country_name = value;
    }
  }
  public ListDurationItemsResponseMessage Duration_items_resp {
    get {
      return _duration_items_resp;
    }
    set {
      __isset.duration_items_resp = true;
      this._duration_items_resp = value;
    }
  }
  /// <summary>
  /// Being a value type, this has no null to signal absence. Only
  /// __isset.daily_first_play_slot_machine tells whether false was sent or simply never set.
  /// </summary>
  public bool Daily_first_play_slot_machine {
    get {
      return _daily_first_play_slot_machine;
    }
    set {
      __isset.daily_first_play_slot_machine = true;
      this._daily_first_play_slot_machine = value;
    }
  }
  public string Hnu_tutorial_fixed_step {
    get {
      return _hnu_tutorial_fixed_step;
    }
    set {
      __isset.hnu_tutorial_fixed_step = true;
      this._hnu_tutorial_fixed_step = value;
    }
  }
  /// <summary>
  /// One flag per field, named after the wire field. As a struct it is copied by value, so a copy
  /// of __isset does not follow later changes to this message.
  /// </summary>
  [System.SerializableAttribute]
  public struct Isset {
    public bool player;
    public bool rank_resp;
    public bool list_players_resp;
    public bool shitlist_resp;
    public bool shitlist_ids_resp;
    public bool facebook_friend_ids;
    public bool blocked_players_resp;
    public bool hn_agc_friend_agc_ids;
    public bool list_gun_resp;
    public bool country_name;
    public bool duration_items_resp;
    public bool daily_first_play_slot_machine;
    public bool hnu_tutorial_fixed_step;
  }

  /// <summary>
  /// This field is public, so a caller can clear a flag to drop that field from Write without
  /// touching the stored value.
  /// </summary>
  public Isset __isset;
  #region Standard Thrift Object Procedures
  /// <summary>
  /// Read does not reset the instance first. A field missing from the stream keeps whatever value
  /// and flag it had before the call.
  /// </summary>
  public void Read(TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      // Each pass reads one field header. The Stop type marks the end of the struct and is the
      // only way out of the loop.
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          // When the type on the wire differs from the expected one, the value is skipped instead
          // of misread, and the property keeps its earlier value.
          if (field.Type == TType.Struct) {
            // The nested object is assigned through the property before its own Read runs. So the
            // flag is already set even if reading the nested struct throws partway.
            Player = new TPlayer();
            Player.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            Rank_resp = new RankResponseMessage();
            Rank_resp.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Struct) {
            List_players_resp = new ListPlayersResponseMessage();
            List_players_resp.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Struct) {
            Shitlist_resp = new ShitlistGetPlayersResponseMessage();
            Shitlist_resp.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.List) {
            {
              // A fresh list replaces any earlier one, and the count in the list header drives the
              // loop. For example, a header count of 3 means exactly three ReadI64 calls.
              Shitlist_ids_resp = new List<long>();
              TList _list682 = iprot.ReadListBegin();
              for( int _i683 = 0; _i683 < _list682.Count; ++_i683)
              {
                long _elem684;
                _elem684 = iprot.ReadI64();
                Shitlist_ids_resp.Add(_elem684);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.List) {
            {
              // Read the same way as field 5: a new list, then as many 64-bit values as the header
              // count.
              Facebook_friend_ids = new List<long>();
              TList _list685 = iprot.ReadListBegin();
              for( int _i686 = 0; _i686 < _list685.Count; ++_i686)
              {
                long _elem687;
                _elem687 = iprot.ReadI64();
                Facebook_friend_ids.Add(_elem687);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.Struct) {
            Blocked_players_resp = new GetBlockedPlayersResponseMessage();
            Blocked_players_resp.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.List) {
            {
              // Same pattern as the id lists, except that each element is read with ReadString.
              Hn_agc_friend_agc_ids = new List<string>();
              TList _list688 = iprot.ReadListBegin();
              for( int _i689 = 0; _i689 < _list688.Count; ++_i689)
              {
                string _elem690;
                _elem690 = iprot.ReadString();
                Hn_agc_friend_agc_ids.Add(_elem690);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.Struct) {
            List_gun_resp = new ListGunResponseMessage();
            List_gun_resp.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          // TType.UTF8 is the type tag the string fields carry both here and in Write, so the two
          // sides match.
          if (field.Type == TType.UTF8) {
            Country_name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.Struct) {
            Duration_items_resp = new ListDurationItemsResponseMessage();
            Duration_items_resp.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          // Assigning through the setter raises the flag, so a received false stays
          // distinguishable from a field that never arrived.
          if (field.Type == TType.Bool) {
            Daily_first_play_slot_machine = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.UTF8) {
            Hnu_tutorial_fixed_step = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown ids are skipped whole, nested contents included, so the stream stays aligned for
        // the next field header.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Called after every field, including skipped ones, to close the header opened by
      // ReadFieldBegin.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Fields are written in ascending id order. One TField object is reused, and each block
  /// overwrites its Name, Type and ID before WriteFieldBegin.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("GetMyInfoResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Player != null && __isset.player) {
      field.Name = "player";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Player.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Rank_resp != null && __isset.rank_resp) {
      field.Name = "rank_resp";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Rank_resp.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (List_players_resp != null && __isset.list_players_resp) {
      field.Name = "list_players_resp";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      List_players_resp.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Shitlist_resp != null && __isset.shitlist_resp) {
      field.Name = "shitlist_resp";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      Shitlist_resp.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Shitlist_ids_resp != null && __isset.shitlist_ids_resp) {
      field.Name = "shitlist_ids_resp";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        // The header carries the element type and the count taken from the list at this moment.
        // Two ids, for example, give the header (I64, 2) followed by two WriteI64 calls, so the
        // list must not change while Write runs.
        oprot.WriteListBegin(new TList(TType.I64, Shitlist_ids_resp.Count));
        foreach (long _iter691 in Shitlist_ids_resp)
        {
          oprot.WriteI64(_iter691);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Facebook_friend_ids != null && __isset.facebook_friend_ids) {
      field.Name = "facebook_friend_ids";
      field.Type = TType.List;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I64, Facebook_friend_ids.Count));
        foreach (long _iter692 in Facebook_friend_ids)
        {
          oprot.WriteI64(_iter692);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Blocked_players_resp != null && __isset.blocked_players_resp) {
      field.Name = "blocked_players_resp";
      field.Type = TType.Struct;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      Blocked_players_resp.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Hn_agc_friend_agc_ids != null && __isset.hn_agc_friend_agc_ids) {
      field.Name = "hn_agc_friend_agc_ids";
      field.Type = TType.List;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      {
        // The element type is UTF8 so the reader can pass each element to ReadString.
        oprot.WriteListBegin(new TList(TType.UTF8, Hn_agc_friend_agc_ids.Count));
        foreach (string _iter693 in Hn_agc_friend_agc_ids)
        {
          oprot.WriteString(_iter693);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (List_gun_resp != null && __isset.list_gun_resp) {
      field.Name = "list_gun_resp";
      field.Type = TType.Struct;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      List_gun_resp.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Country_name != null && __isset.country_name) {
      field.Name = "country_name";
      field.Type = TType.UTF8;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Country_name);
      oprot.WriteFieldEnd();
    }
    if (Duration_items_resp != null && __isset.duration_items_resp) {
      field.Name = "duration_items_resp";
      field.Type = TType.Struct;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      Duration_items_resp.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // Only the flag is checked here, since a bool cannot be null. Setting the property to false
    // still sends the field.
    if (__isset.daily_first_play_slot_machine) {
      field.Name = "daily_first_play_slot_machine";
      field.Type = TType.Bool;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Daily_first_play_slot_machine);
      oprot.WriteFieldEnd();
    }
    if (Hnu_tutorial_fixed_step != null && __isset.hnu_tutorial_fixed_step) {
      field.Name = "hnu_tutorial_fixed_step";
      field.Type = TType.UTF8;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Hnu_tutorial_fixed_step);
      oprot.WriteFieldEnd();
    }
    // The Stop marker is what ends the reader's field loop. Without it, a reader would go on into
    // whatever bytes follow.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Fields print in wire order and regardless of their __isset flags. Nested messages print
  /// through their own ToString, and null ones print as "&lt;null&gt;".
  /// </summary>
  public override string ToString() {
    System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetMyInfoResponseMessage(");
    __sb.Append("Player: ");
    __sb.Append(Player== null ? "<null>" : Player.ToString());
    __sb.Append(",Rank_resp: ");
    __sb.Append(Rank_resp== null ? "<null>" : Rank_resp.ToString());
    __sb.Append(",List_players_resp: ");
    __sb.Append(List_players_resp== null ? "<null>" : List_players_resp.ToString());
    __sb.Append(",Shitlist_resp: ");
    __sb.Append(Shitlist_resp== null ? "<null>" : Shitlist_resp.ToString());
    __sb.Append(",Shitlist_ids_resp: ");
    // The list is appended as an object, so the text shows the list's type name, not its elements.
    // A null list appends nothing.
    __sb.Append(Shitlist_ids_resp);
    __sb.Append(",Facebook_friend_ids: ");
    __sb.Append(Facebook_friend_ids);
    __sb.Append(",Blocked_players_resp: ");
    __sb.Append(Blocked_players_resp== null ? "<null>" : Blocked_players_resp.ToString());
    __sb.Append(",Hn_agc_friend_agc_ids: ");
    __sb.Append(Hn_agc_friend_agc_ids);
    __sb.Append(",List_gun_resp: ");
    __sb.Append(List_gun_resp== null ? "<null>" : List_gun_resp.ToString());
    __sb.Append(",Country_name: ");
    // A null string appends nothing, so an absent country shows as an empty value rather than
    // "<null>".
    __sb.Append(Country_name);
    __sb.Append(",Duration_items_resp: ");
    __sb.Append(Duration_items_resp== null ? "<null>" : Duration_items_resp.ToString());
    __sb.Append(",Daily_first_play_slot_machine: ");
    // The bool prints as True or False, including when the field was never set.
    __sb.Append(Daily_first_play_slot_machine);
    __sb.Append(",Hnu_tutorial_fixed_step: ");
    __sb.Append(Hnu_tutorial_fixed_step);
    // The closing parenthesis matches the one opened with the class name in the constructor
    // string.
    __sb.Append(")");
    return __sb.ToString();
  }

  #endregion

}
