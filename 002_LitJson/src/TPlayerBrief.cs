/*
 * Holds a summary of one player as sixteen optional fields and converts it to and from a Thrift
 * protocol stream. Each property setter also raises the matching flag in __isset. Write emits only
 * fields whose flag is set, and reference fields must also be non-null, so an unassigned field is
 * left out rather than sent as zero. Read walks the incoming fields by numeric ID and assigns
 * through the same setters, so every field it reads will be written back out; it skips any ID or
 * wire type it does not expect. Nested gang and mission-rank data use those types' own Read and
 * Write.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[Serializable]
public class TPlayerBrief : TBase
{
	/// <summary>
	/// Backing fields are touched only by their properties. Assigning one directly would skip its
	/// __isset flag, and Write would then leave that field out.
	/// </summary>
	private long _id;
	private PLAYER_STATE _state;
	private int _bounty;
	private int _money;
	private int _energy;
	private double _energy_count_down;
	private int _collected_level_bounty;
	private double _in_duel_start_time;
	private double _away_start_time;
	/// <summary>
	/// Raw bytes, carried as a Thrift string-type field and read with ReadBinary; nothing here
	/// decodes them to text.
	/// </summary>
	private byte[] _opp_name_in_duel;
	private List<string> _head_icons;
	private TGangBrief _gang_info;
	private GANG_ROLE _gang_role;
	private List<GANG_TITLE> _gang_titles;
	private bool _is_female;
	private TMissionRankInfo _mission_rank_info;

	public long Id
	{
		get
		{
			return _id;
		}
		set
		{
			// The flag is raised on every assignment, even of 0 or of the value already held, so
			// any set marks the field for Write. The same pattern repeats in every setter below.
			__isset.id = true;
			this._id = value;
		}
	}

	public PLAYER_STATE State
	{
		get
		{
			return _state;
		}
		set
		{
			__isset.state = true;
			this._state = value;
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

	public int Energy
	{
		get
		{
			return _energy;
		}
		set
		{
			__isset.energy = true;
			this._energy = value;
		}
	}

	public double Energy_count_down
	{
		get
		{
			return _energy_count_down;
		}
		set
		{
			__isset.energy_count_down = true;
			this._energy_count_down = value;
		}
	}

	public int Collected_level_bounty
	{
		get
		{
			return _collected_level_bounty;
		}
		set
		{
			__isset.collected_level_bounty = true;
			this._collected_level_bounty = value;
		}
	}

	public double In_duel_start_time
	{
		get
		{
			return _in_duel_start_time;
		}
		set
		{
			__isset.in_duel_start_time = true;
			this._in_duel_start_time = value;
		}
	}

	public double Away_start_time
	{
		get
		{
			return _away_start_time;
		}
		set
		{
			__isset.away_start_time = true;
			this._away_start_time = value;
		}
	}

	public byte[] Opp_name_in_duel
	{
		get
		{
			return _opp_name_in_duel;
		}
		set
		{
			// The flag is raised even when the assigned array is null. Write still leaves the
			// field out in that case because it also checks for null.
			__isset.opp_name_in_duel = true;
			this._opp_name_in_duel = value;
		}
	}

	public List<string> Head_icons
	{
		get
		{
			return _head_icons;
		}
		set
		{
			__isset.head_icons = true;
			this._head_icons = value;
		}
	}

	public TGangBrief Gang_info
	{
		get
		{
			return _gang_info;
		}
		set
		{
			__isset.gang_info = true;
			this._gang_info = value;
		}
	}

	public GANG_ROLE Gang_role
	{
		get
		{
			return _gang_role;
		}
		set
		{
			__isset.gang_role = true;
			this._gang_role = value;
		}
	}

	public List<GANG_TITLE> Gang_titles
	{
		get
		{
			return _gang_titles;
		}
		set
		{
			__isset.gang_titles = true;
			this._gang_titles = value;
		}
	}

	public bool Is_female
	{
		get
		{
			return _is_female;
		}
		set
		{
			__isset.is_female = true;
			this._is_female = value;
		}
	}

	public TMissionRankInfo Mission_rank_info
	{
		get
		{
			return _mission_rank_info;
		}
		set
		{
			__isset.mission_rank_info = true;
			this._mission_rank_info = value;
		}
	}


	/// <summary>
	/// One flag per field, in the same order as the backing fields. All flags start false, so a new
	/// instance writes no fields until its properties are assigned or Read fills them.
	/// </summary>
	[Serializable]
	public struct Isset {
		public bool id;
		public bool state;
		public bool bounty;
		public bool money;
		public bool energy;
		public bool energy_count_down;
		public bool collected_level_bounty;
		public bool in_duel_start_time;
		public bool away_start_time;
		public bool opp_name_in_duel;
		public bool head_icons;
		public bool gang_info;
		public bool gang_role;
		public bool gang_titles;
		public bool is_female;
		public bool mission_rank_info;
	}
	/// <summary>
	/// A public field of struct type, so callers can clear a flag in place, for example
	/// __isset.money = false, to drop that field from the next Write without touching its value.
	/// </summary>
	public Isset __isset;

	public TPlayerBrief() {
	}

	/// <summary>
	/// Fills this instance from iprot until a Stop field arrives. Nothing is reset first, so fields
	/// absent from the stream keep their current values and flags. A known ID whose wire type
	/// differs from the expected one is skipped rather than raising an error.
	/// </summary>
	public void Read (TProtocol iprot)
	{
		iprot.ReadStructBegin();
		while (true)
		{
			TField field = iprot.ReadFieldBegin();
			// Stop marks the end of this struct and is the counterpart of the WriteFieldStop that
			// ends Write. The loop breaks before ReadFieldEnd because a Stop field has no end
			// marker.
			if (field.Type == TType.Stop) { 
				break;
			}
			// Field IDs are not contiguous (1, 11-15, 17, 46-48, 53-56, 58, 70). They must match
			// the IDs used in Write and by whatever peer produced the stream.
			switch (field.ID)
			{
				case 1:
					if (field.Type == TType.I64) {
						Id = iprot.ReadI64();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 11:
					if (field.Type == TType.I32) {
						// The int is cast straight to the enum with no range check, so an unlisted
						// number is stored as an unnamed PLAYER_STATE value.
						State = (PLAYER_STATE)iprot.ReadI32();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 12:
					if (field.Type == TType.I32) {
						Bounty = iprot.ReadI32();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 13:
					if (field.Type == TType.I32) {
						Money = iprot.ReadI32();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 14:
					if (field.Type == TType.I32) {
						Energy = iprot.ReadI32();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 15:
					if (field.Type == TType.Double) {
						Energy_count_down = iprot.ReadDouble();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 17:
					if (field.Type == TType.I32) {
						Collected_level_bounty = iprot.ReadI32();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 46:
					if (field.Type == TType.Double) {
						In_duel_start_time = iprot.ReadDouble();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 47:
					if (field.Type == TType.Double) {
						Away_start_time = iprot.ReadDouble();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 48:
					if (field.Type == TType.String) {
						Opp_name_in_duel = iprot.ReadBinary();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 53:
					if (field.Type == TType.List) {
						{
							// A new list replaces any earlier one whenever this field appears, so
							// if the field is repeated only the last occurrence survives. The
							// element type in the list header is not checked: with a header Count
							// of 3, three ReadString calls follow.
							Head_icons = new List<string>();
							TList _list0 = iprot.ReadListBegin();
							for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
							{
								string _elem2;
								_elem2 = null;
								_elem2 = iprot.ReadString();
								Head_icons.Add(_elem2);
							}
							iprot.ReadListEnd();
						}
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 54:
					if (field.Type == TType.Struct) {
						// A fresh TGangBrief reads its own nested fields up to its own Stop
						// marker, so the outer loop resumes at the next field of this struct.
						Gang_info = new TGangBrief();
						Gang_info.Read(iprot);
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 55:
					if (field.Type == TType.I32) {
						Gang_role = (GANG_ROLE)iprot.ReadI32();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 56:
					if (field.Type == TType.List) {
						{
							// Replaces any earlier list. Each element is an I32 cast to GANG_TITLE
							// without validation; the NONE assignment is overwritten straight
							// away.
							Gang_titles = new List<GANG_TITLE>();
							TList _list3 = iprot.ReadListBegin();
							for( int _i4 = 0; _i4 < _list3.Count; ++_i4)
							{
								GANG_TITLE _elem5;
								_elem5 = GANG_TITLE.NONE;
								_elem5 = (GANG_TITLE)iprot.ReadI32();
								Gang_titles.Add(_elem5);
							}
							iprot.ReadListEnd();
						}
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 58:
					if (field.Type == TType.Bool) {
						Is_female = iprot.ReadBool();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 70:
					if (field.Type == TType.Struct) {
						Mission_rank_info = new TMissionRankInfo();
						Mission_rank_info.Read(iprot);
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				// Unknown IDs are skipped whole by TProtocolUtil.Skip, including nested structs
				// and lists, so the stream stays aligned for the next field header.
				default: 
					TProtocolUtil.Skip(iprot, field.Type);
					break;
			}
			iprot.ReadFieldEnd();
		}
		iprot.ReadStructEnd();
	}

	/// <summary>
	/// Emits the set fields in ascending ID order and ends with a Stop field. A single TField
	/// instance is reused, with its Name, Type and ID overwritten before each WriteFieldBegin.
	/// </summary>
	public void Write(TProtocol oprot) {
		TStruct struc = new TStruct("TPlayerBrief");
		oprot.WriteStructBegin(struc);
		TField field = new TField();
		// Value-type fields need only their flag. An Id of 0 with the flag set is written as 0,
		// while an Id never assigned is omitted.
		if (__isset.id) {
			field.Name = "id";
			field.Type = TType.I64;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI64(Id);
			oprot.WriteFieldEnd();
		}
		if (__isset.state) {
			field.Name = "state";
			field.Type = TType.I32;
			field.ID = 11;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32((int)State);
			oprot.WriteFieldEnd();
		}
		if (__isset.bounty) {
			field.Name = "bounty";
			field.Type = TType.I32;
			field.ID = 12;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(Bounty);
			oprot.WriteFieldEnd();
		}
		if (__isset.money) {
			field.Name = "money";
			field.Type = TType.I32;
			field.ID = 13;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(Money);
			oprot.WriteFieldEnd();
		}
		if (__isset.energy) {
			field.Name = "energy";
			field.Type = TType.I32;
			field.ID = 14;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(Energy);
			oprot.WriteFieldEnd();
		}
		if (__isset.energy_count_down) {
			field.Name = "energy_count_down";
			field.Type = TType.Double;
			field.ID = 15;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(Energy_count_down);
			oprot.WriteFieldEnd();
		}
		if (__isset.collected_level_bounty) {
			field.Name = "collected_level_bounty";
			field.Type = TType.I32;
			field.ID = 17;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(Collected_level_bounty);
			oprot.WriteFieldEnd();
		}
		if (__isset.in_duel_start_time) {
			field.Name = "in_duel_start_time";
			field.Type = TType.Double;
			field.ID = 46;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(In_duel_start_time);
			oprot.WriteFieldEnd();
		}
		if (__isset.away_start_time) {
			field.Name = "away_start_time";
			field.Type = TType.Double;
			field.ID = 47;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(Away_start_time);
			oprot.WriteFieldEnd();
		}
		// Reference fields also need to be non-null, so a property set to null is left out even
		// though its flag is true.
		if (Opp_name_in_duel != null && __isset.opp_name_in_duel) {
			field.Name = "opp_name_in_duel";
			field.Type = TType.String;
			field.ID = 48;
			oprot.WriteFieldBegin(field);
			oprot.WriteBinary(Opp_name_in_duel);
			oprot.WriteFieldEnd();
		}
		if (Head_icons != null && __isset.head_icons) {
			field.Name = "head_icons";
			field.Type = TType.List;
			field.ID = 53;
			oprot.WriteFieldBegin(field);
			{
				// The header declares TType.UTF8 elements and Head_icons.Count as the length; one
				// WriteString call per element follows. Two icons give a header of 2 and then two
				// strings.
				oprot.WriteListBegin(new TList(TType.UTF8, Head_icons.Count));
				foreach (string _iter6 in Head_icons)
				{
					oprot.WriteString(_iter6);
				}
				oprot.WriteListEnd();
			}
			oprot.WriteFieldEnd();
		}
		if (Gang_info != null && __isset.gang_info) {
			field.Name = "gang_info";
			field.Type = TType.Struct;
			field.ID = 54;
			oprot.WriteFieldBegin(field);
			Gang_info.Write(oprot);
			oprot.WriteFieldEnd();
		}
		if (__isset.gang_role) {
			field.Name = "gang_role";
			field.Type = TType.I32;
			field.ID = 55;
			oprot.WriteFieldBegin(field);
			// The enum is written as its underlying int, matching the cast in Read.
			oprot.WriteI32((int)Gang_role);
			oprot.WriteFieldEnd();
		}
		if (Gang_titles != null && __isset.gang_titles) {
			field.Name = "gang_titles";
			field.Type = TType.List;
			field.ID = 56;
			oprot.WriteFieldBegin(field);
			{
				oprot.WriteListBegin(new TList(TType.I32, Gang_titles.Count));
				foreach (GANG_TITLE _iter7 in Gang_titles)
				{
					oprot.WriteI32((int)_iter7);
				}
				oprot.WriteListEnd();
			}
			oprot.WriteFieldEnd();
		}
		if (__isset.is_female) {
			field.Name = "is_female";
			field.Type = TType.Bool;
			field.ID = 58;
			oprot.WriteFieldBegin(field);
			oprot.WriteBool(Is_female);
			oprot.WriteFieldEnd();
		}
		if (Mission_rank_info != null && __isset.mission_rank_info) {
			field.Name = "mission_rank_info";
			field.Type = TType.Struct;
			field.ID = 70;
			oprot.WriteFieldBegin(field);
			Mission_rank_info.Write(oprot);
			oprot.WriteFieldEnd();
		}
		// The Stop marker is what ends the reader's loop; without it Read would run on into
		// whatever data follows.
		oprot.WriteFieldStop();
		oprot.WriteStructEnd();
	}

	/// <summary>
	/// Prints every field whatever its __isset flag, so unset fields show defaults. Only the nested
	/// structs get an explicit "&lt;null&gt;"; the byte array and lists go through Append(object),
	/// which appends nothing for null and otherwise appends the object's own ToString.
	/// </summary>
	public override string ToString() {
		StringBuilder __sb = new StringBuilder("TPlayerBrief(");
		__sb.Append("Id: ");
		__sb.Append(Id);
		__sb.Append(",State: ");
		__sb.Append(State);
		__sb.Append(",Bounty: ");
		__sb.Append(Bounty);
		__sb.Append(",Money: ");
		__sb.Append(Money);
		__sb.Append(",Energy: ");
		__sb.Append(Energy);
		__sb.Append(",Energy_count_down: ");
		__sb.Append(Energy_count_down);
		__sb.Append(",Collected_level_bounty: ");
		__sb.Append(Collected_level_bounty);
		__sb.Append(",In_duel_start_time: ");
		__sb.Append(In_duel_start_time);
		__sb.Append(",Away_start_time: ");
		__sb.Append(Away_start_time);
		__sb.Append(",Opp_name_in_duel: ");
		__sb.Append(Opp_name_in_duel);
		__sb.Append(",Head_icons: ");
		__sb.Append(Head_icons);
		__sb.Append(",Gang_info: ");
		__sb.Append(Gang_info== null ? "<null>" : Gang_info.ToString());
		__sb.Append(",Gang_role: ");
		__sb.Append(Gang_role);
		__sb.Append(",Gang_titles: ");
		__sb.Append(Gang_titles);
		__sb.Append(",Is_female: ");
		__sb.Append(Is_female);
		__sb.Append(",Mission_rank_info: ");
		__sb.Append(Mission_rank_info== null ? "<null>" : Mission_rank_info.ToString());
		__sb.Append(")");
		return __sb.ToString();
	}

}
