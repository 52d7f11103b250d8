/*
 * Converts four request and response messages about journals and player lists to and from the
 * Thrift wire format. Each class keeps its fields behind properties whose setters raise a matching
 * flag in the public `__isset` struct. Write emits only flagged fields, and for list fields only
 * non-null ones, then ends with a stop marker. Read loops over incoming fields until that stop
 * marker and dispatches on field ID and wire type. It assigns through the same properties, so
 * every field it reads is flagged for a later Write. List elements of type TJournal or
 * TPlayerBrief are read and written by their own Read and Write methods.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Thrift.Protocol;

#region ListJournalMessage
/// <summary>
/// Message carrying one optional 64-bit player ID as Thrift field 1.
/// </summary>
[Serializable]
public class ListJournalMessage : Thrift.Protocol.TBase
{

    private long _player_id;

    /// <summary>
    /// Presence flags consulted by Write; because the struct is a public field, a caller can also
    /// clear a flag directly, for example `msg.__isset.player_id = false`, to leave that field off
    /// the wire.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
        public bool player_id;
    }

    public long Player_id
    {
        get
        {
            return _player_id;
        }
        set
        {
            // Any assignment raises the flag, including 0, so a property set to its default is
            // still sent.
            __isset.player_id = true;
            this._player_id = value;
        }
    }

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        // Fields may arrive in any order; the loop runs until the protocol reports a Stop field,
        // not for a fixed count.
        while (true)
        {
            Thrift.Protocol.TField field = iprot.ReadFieldBegin();
            if (field.Type == Thrift.Protocol.TType.Stop) { 
                break;
            }
            switch (field.ID)
            {
                case 1:
                    // A field 1 with any other wire type is skipped rather than misread, leaving
                    // Player_id at 0 and its flag false.
                    if (field.Type == Thrift.Protocol.TType.I64) {
                        Player_id = iprot.ReadI64();
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Unknown field IDs are consumed and discarded, so a sender with extra fields can
                // still be read.
                default: 
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            // ReadFieldEnd runs after every field, including skipped ones, keeping begin and end
            // calls paired.
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
        TStruct struc = new TStruct("ListJournalMessage");
        oprot.WriteStructBegin(struc);
        // One TField is reused for every field, which works because each branch sets Name, Type
        // and ID before WriteFieldBegin.
        TField field = new TField();
        // When the flag is false nothing but the stop marker is written, and a reader then sees
        // Player_id as 0 with its flag false.
        if (__isset.player_id) {
            field.Name = "player_id";
            field.Type = Thrift.Protocol.TType.I64;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI64(Player_id);
            oprot.WriteFieldEnd();
        }
        // The stop marker is written even when no field was, so the reader's loop always has an
        // end.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints Player_id whether or not it is flagged, so an unset value shows as 0.
    /// </summary>
    public override string ToString() {
        StringBuilder __sb = new StringBuilder("ListJournalMessage(");
        __sb.Append("Player_id: ");
        __sb.Append(Player_id);
        __sb.Append(")");
        return __sb.ToString();
    }
}
/// <summary>
/// Response carrying a player ID as field 1 and a list of TJournal structs as field 2.
/// </summary>
[Serializable]
public class ListJournalResponseMessage : Thrift.Protocol.TBase
{

    private long _player_id;
    private List<TJournal> _journals;

    public Isset __isset;
    [Serializable]
    public struct Isset {
        public bool player_id;
        public bool journals;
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

    public List<TJournal> Journals
    {
        get
        {
            return _journals;
        }
        set
        {
            __isset.journals = true;
            this._journals = value;
        }
    }

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        while (true)
        {
            Thrift.Protocol.TField field = iprot.ReadFieldBegin();
            if (field.Type == Thrift.Protocol.TType.Stop) { 
                break;
            }
            switch (field.ID)
            {
                case 1:
                    if (field.Type == Thrift.Protocol.TType.I64) {
                        Player_id = iprot.ReadI64();
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.List) {
                        {
                            // A fresh list replaces any earlier one, so if field 2 arrives twice
                            // only the last copy's entries remain.
                            Journals = new List<TJournal>();
                            Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
                            // The element count comes from the list header. For a count of 3,
                            // TJournal.Read is called three times, and each call consumes one
                            // whole struct from the stream.
                            for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                            {
                                TJournal _elem2 = new TJournal();
                                _elem2 = new TJournal();
                                _elem2.Read(iprot);
                                Journals.Add(_elem2);
                            }
                            iprot.ReadListEnd();
                        }
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                default: 
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
        TStruct struc = new TStruct("ListJournalResponseMessage");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (__isset.player_id) {
            field.Name = "player_id";
            field.Type = Thrift.Protocol.TType.I64;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI64(Player_id);
            oprot.WriteFieldEnd();
        }
        // Both conditions must hold. A flagged but null list is omitted entirely, while an empty
        // non-null list is written as a header with count 0.
        if (Journals != null && __isset.journals) {
            field.Name = "journals";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
                // The header declares Struct elements and the count taken before the loop, and the
                // reader trusts that count. Changing Journals while this foreach runs throws
                // InvalidOperationException.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Journals.Count));
                foreach (TJournal _iter3 in Journals)
                {
                    _iter3.Write(oprot);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }

    public override string ToString() {
        StringBuilder __sb = new StringBuilder("ListJournalResponseMessage(");
        __sb.Append("Player_id: ");
        __sb.Append(Player_id);
        __sb.Append(",Journals: ");
        // Append(object) uses List's own ToString, which yields the type name rather than the
        // elements; a null list appends nothing.
        __sb.Append(Journals);
        __sb.Append(")");
        return __sb.ToString();
    }
}
#endregion


#region ListPlayersOfflineMessage
/// <summary>
/// Request carrying a list of 64-bit player IDs as Thrift field 1.
/// </summary>
[Serializable]
public class ListPlayersOfflineMessage : Thrift.Protocol.TBase
{

    private List<long> _player_ids;

    public Isset __isset;
    [Serializable]
    public struct Isset {
        public bool player_ids;
    }

    public List<long> Player_ids
    {
        get
        {
            return _player_ids;
        }
        set
        {
            __isset.player_ids = true;
            this._player_ids = value;
        }
    }

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        while (true)
        {
            Thrift.Protocol.TField field = iprot.ReadFieldBegin();
            if (field.Type == Thrift.Protocol.TType.Stop) { 
                break;
            }
            switch (field.ID)
            {
                case 1:
                    if (field.Type == Thrift.Protocol.TType.List) {
                        {
                            // Elements are plain i64 values read inline. A header count of 2 means
                            // two ReadI64 calls, each adding one ID in stream order.
                            Player_ids = new List<long>();
                            Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
                            for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                            {
                                long _elem2 = 0;
                                _elem2 = iprot.ReadI64();
                                Player_ids.Add(_elem2);
                            }
                            iprot.ReadListEnd();
                        }
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                default: 
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
        TStruct struc = new TStruct("ListPlayersOfflineMessage");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // As in the other messages, a null or unflagged list writes no field, so the message
        // carries only the stop marker.
        if (Player_ids != null && __isset.player_ids) {
            field.Name = "player_ids";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            {
                // The header declares I64 elements, matching the ReadI64 calls the reader makes
                // for each entry.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I64, Player_ids.Count));
                foreach (long _iter3 in Player_ids)
                {
                    oprot.WriteI64(_iter3);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }

    public override string ToString() {
        StringBuilder __sb = new StringBuilder("ListPlayersOfflineMessage(");
        __sb.Append("Player_ids: ");
        // As with Journals, this appends the list's type name, not the IDs.
        __sb.Append(Player_ids);
        __sb.Append(")");
        return __sb.ToString();
    }
}
#endregion

#region ListPlayersBriefMessage
/// <summary>
/// Message carrying a 64-bit version as field 1 and a list of TPlayerBrief structs as field 2.
/// </summary>
[Serializable]
public class ListPlayersBriefMessage : Thrift.Protocol.TBase
{

    private long _version;
    private List<TPlayerBrief> _players;

    public Isset __isset;
    [Serializable]
    public struct Isset {
        public bool version;
        public bool players;
    }

    /// <summary>
    /// A version of 0 is only distinguishable from "not sent" through `__isset.version`.
    /// </summary>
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

    public List<TPlayerBrief> Players
    {
        get
        {
            return _players;
        }
        set
        {
            __isset.players = true;
            this._players = value;
        }
    }

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        while (true)
        {
            Thrift.Protocol.TField field = iprot.ReadFieldBegin();
            if (field.Type == Thrift.Protocol.TType.Stop) { 
                break;
            }
            switch (field.ID)
            {
                case 1:
                    if (field.Type == Thrift.Protocol.TType.I64) {
                        // A wire-type mismatch on field 1 skips the value and leaves Version
                        // unflagged.
                        Version = iprot.ReadI64();
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.List) {
                        {
                            // As with Journals, a repeated field 2 replaces the earlier list
                            // rather than appending to it.
                            Players = new List<TPlayerBrief>();
                            // Each of the header's Count entries is handed to TPlayerBrief.Read,
                            // which must consume exactly one struct so the next element starts in
                            // the right place.
                            Thrift.Protocol.TList _list4 = iprot.ReadListBegin();
                            for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
                            {
                                TPlayerBrief _elem6 = new TPlayerBrief();
                                _elem6 = new TPlayerBrief();
                                _elem6.Read(iprot);
                                Players.Add(_elem6);
                            }
                            iprot.ReadListEnd();
                        }
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                default: 
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
        TStruct struc = new TStruct("ListPlayersBriefMessage");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (__isset.version) {
            field.Name = "version";
            field.Type = Thrift.Protocol.TType.I64;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI64(Version);
            oprot.WriteFieldEnd();
        }
        // Version and Players are checked independently, so either one, both or neither may be
        // written.
        if (Players != null && __isset.players) {
            field.Name = "players";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
                // The Struct element type and the count are written before any element, matching
                // how Read sizes its loop.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Players.Count));
                foreach (TPlayerBrief _iter7 in Players)
                {
                    _iter7.Write(oprot);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }

    public override string ToString() {
        StringBuilder __sb = new StringBuilder("ListPlayersBriefMessage(");
        __sb.Append("Version: ");
        __sb.Append(Version);
        __sb.Append(",Players: ");
        // Prints the list's type name, or nothing when Players is null.
        __sb.Append(Players);
        __sb.Append(")");
        return __sb.ToString();
    }
}
#endregion
