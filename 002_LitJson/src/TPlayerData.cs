/*
 * Carries one player's combat figures and equipment as fourteen optional fields and serialises
 * them with Thrift. As in TPlayerBrief, setters raise per-field flags in __isset, and Write emits
 * only flagged fields, and only non-null reference fields. Read dispatches on field ID and skips
 * unknown IDs and mismatched wire types. The weapon, the two item slots and each element of the
 * city item list are nested structs that read and write themselves.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[Serializable]
public class TPlayerData : TBase
{
	private long _player_id;
	/// <summary>
	/// A plain int rather than an enum: Read stores whatever I32 arrives, and Write sends it back
	/// unchanged.
	/// </summary>
	private int _state;
	private double _hp;
	private double _max_hp;
	private double _base_hp;
	private double _protection;
	private double _mv;
	/// <summary>
	/// Nothing here keeps the minimum at or below the maximum; the two values are stored and sent
	/// independently.
	/// </summary>
	private double _stand_state_duration_min;
	private double _stand_state_duration_max;
	private double _dodge_ratio;
	private Gun _weapon;
	private TItemDesc _luck_item;
	private TItemDesc _secondary_item;
	private List<CityItemDesc> _city_items;

	public long Player_id
	{
		get
		{
			return _player_id;
		}
		set
		{
			// Assigning any value, including 0, raises the flag, so Write will include the field.
			// Every setter below follows this pattern.
			__isset.player_id = true;
			this._player_id = value;
		}
	}

	public int State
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

	public double Hp
	{
		get
		{
			return _hp;
		}
		set
		{
			__isset.hp = true;
			this._hp = value;
		}
	}

	public double Max_hp
	{
		get
		{
			return _max_hp;
		}
		set
		{
			__isset.max_hp = true;
			this._max_hp = value;
		}
	}

	public double Base_hp
	{
		get
		{
			return _base_hp;
		}
		set
		{
			__isset.base_hp = true;
			this._base_hp = value;
		}
	}

	public double Protection
	{
		get
		{
			return _protection;
		}
		set
		{
			__isset.protection = true;
			this._protection = value;
		}
	}

	public double Mv
	{
		get
		{
			return _mv;
		}
		set
		{
			__isset.mv = true;
			this._mv = value;
		}
	}

	public double Stand_state_duration_min
	{
		get
		{
			return _stand_state_duration_min;
		}
		set
		{
			__isset.stand_state_duration_min = true;
			this._stand_state_duration_min = value;
		}
	}

	public double Stand_state_duration_max
	{
		get
		{
			return _stand_state_duration_max;
		}
		set
		{
			__isset.stand_state_duration_max = true;
			this._stand_state_duration_max = value;
		}
	}

	public double Dodge_ratio
	{
		get
		{
			return _dodge_ratio;
		}
		set
		{
			__isset.dodge_ratio = true;
			this._dodge_ratio = value;
		}
	}

	public Gun Weapon
	{
		get
		{
			return _weapon;
		}
		set
		{
			__isset.weapon = true;
			this._weapon = value;
		}
	}

	public TItemDesc Luck_item
	{
		get
		{
			return _luck_item;
		}
		set
		{
			__isset.luck_item = true;
			this._luck_item = value;
		}
	}

	public TItemDesc Secondary_item
	{
		get
		{
			return _secondary_item;
		}
		set
		{
			__isset.secondary_item = true;
			this._secondary_item = value;
		}
	}

	public List<CityItemDesc> City_items
	{
		get
		{
			return _city_items;
		}
		set
		{
			__isset.city_items = true;
			this._city_items = value;
		}
	}


	/// <summary>
	/// One flag per field, all false on a new instance, so a fresh TPlayerData writes only a Stop
	/// marker until its properties are assigned.
	/// </summary>
	[Serializable]
	public struct Isset {
		public bool player_id;
		public bool state;
		public bool hp;
		public bool max_hp;
		public bool base_hp;
		public bool protection;
		public bool mv;
		public bool stand_state_duration_min;
		public bool stand_state_duration_max;
		public bool dodge_ratio;
		public bool weapon;
		public bool luck_item;
		public bool secondary_item;
		public bool city_items;
	}
	/// <summary>
	/// Public and mutable in place, so a caller can clear a single flag to leave that field out of
	/// the next Write.
	/// </summary>
	public Isset __isset;

	public TPlayerData() {
	}

	/// <summary>
	/// Reads fields until Stop. Fields missing from the stream keep their current values and flags,
	/// because nothing is cleared first. Any known ID that arrives with a different wire type is
	/// skipped.
	/// </summary>
	public void Read (TProtocol iprot)
	{
		iprot.ReadStructBegin();
		while (true)
		{
			TField field = iprot.ReadFieldBegin();
			if (field.Type == TType.Stop) { 
				break;
			}
			// IDs fall in the groups 1-2, 16-19, 32-35 and 48-51, and must match the IDs used in
			// Write.
			switch (field.ID)
			{
				case 1:
					if (field.Type == TType.I64) {
						Player_id = iprot.ReadI64();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == TType.I32) {
						State = iprot.ReadI32();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				// Hp, Max_hp and Base_hp are each read on their own; no relation between them is
				// checked or derived here.
				case 16:
					if (field.Type == TType.Double) {
						Hp = iprot.ReadDouble();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 17:
					if (field.Type == TType.Double) {
						Max_hp = iprot.ReadDouble();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 18:
					if (field.Type == TType.Double) {
						Base_hp = iprot.ReadDouble();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 19:
					if (field.Type == TType.Double) {
						Protection = iprot.ReadDouble();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 32:
					if (field.Type == TType.Double) {
						Mv = iprot.ReadDouble();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 33:
					if (field.Type == TType.Double) {
						Stand_state_duration_min = iprot.ReadDouble();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 34:
					if (field.Type == TType.Double) {
						Stand_state_duration_max = iprot.ReadDouble();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 35:
					if (field.Type == TType.Double) {
						Dodge_ratio = iprot.ReadDouble();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 48:
					if (field.Type == TType.Struct) {
						// A fresh Gun replaces any earlier weapon and consumes its own nested
						// fields up to its Stop marker.
						Weapon = new Gun();
						Weapon.Read(iprot);
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 49:
					if (field.Type == TType.Struct) {
						Luck_item = new TItemDesc();
						Luck_item.Read(iprot);
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 50:
					if (field.Type == TType.Struct) {
						Secondary_item = new TItemDesc();
						Secondary_item.Read(iprot);
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 51:
					if (field.Type == TType.List) {
						{
							// A new list replaces any earlier one. The header's element type is
							// not checked; for a Count of 2, two new CityItemDesc objects each
							// read one nested struct in turn.
							City_items = new List<CityItemDesc>();
							TList _list8 = iprot.ReadListBegin();
							for( int _i9 = 0; _i9 < _list8.Count; ++_i9)
							{
								CityItemDesc _elem10 = new CityItemDesc();
								_elem10 = new CityItemDesc();
								_elem10.Read(iprot);
								City_items.Add(_elem10);
							}
							iprot.ReadListEnd();
						}
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				// Unknown IDs are skipped whole, nested data included, so the next ReadFieldBegin
				// starts at a field boundary.
				default: 
					TProtocolUtil.Skip(iprot, field.Type);
					break;
			}
			iprot.ReadFieldEnd();
		}
		iprot.ReadStructEnd();
	}

	/// <summary>
	/// Writes the flagged fields in ascending ID order, reusing one TField whose Name, Type and ID
	/// are overwritten before each field.
	/// </summary>
	public void Write(TProtocol oprot) {
		TStruct struc = new TStruct("TPlayerData");
		oprot.WriteStructBegin(struc);
		TField field = new TField();
		// A value field with its flag set is written even when zero, so a receiver can tell an
		// explicit 0 apart from an omitted field.
		if (__isset.player_id) {
			field.Name = "player_id";
			field.Type = TType.I64;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI64(Player_id);
			oprot.WriteFieldEnd();
		}
		if (__isset.state) {
			field.Name = "state";
			field.Type = TType.I32;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(State);
			oprot.WriteFieldEnd();
		}
		if (__isset.hp) {
			field.Name = "hp";
			field.Type = TType.Double;
			field.ID = 16;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(Hp);
			oprot.WriteFieldEnd();
		}
		if (__isset.max_hp) {
			field.Name = "max_hp";
			field.Type = TType.Double;
			field.ID = 17;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(Max_hp);
			oprot.WriteFieldEnd();
		}
		if (__isset.base_hp) {
			field.Name = "base_hp";
			field.Type = TType.Double;
			field.ID = 18;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(Base_hp);
			oprot.WriteFieldEnd();
		}
		if (__isset.protection) {
			field.Name = "protection";
			field.Type = TType.Double;
			field.ID = 19;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(Protection);
			oprot.WriteFieldEnd();
		}
		if (__isset.mv) {
			field.Name = "mv";
			field.Type = TType.Double;
			field.ID = 32;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(Mv);
			oprot.WriteFieldEnd();
		}
		if (__isset.stand_state_duration_min) {
			field.Name = "stand_state_duration_min";
			field.Type = TType.Double;
			field.ID = 33;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(Stand_state_duration_min);
			oprot.WriteFieldEnd();
		}
		if (__isset.stand_state_duration_max) {
			field.Name = "stand_state_duration_max";
			field.Type = TType.Double;
			field.ID = 34;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(Stand_state_duration_max);
			oprot.WriteFieldEnd();
		}
		if (__isset.dodge_ratio) {
			field.Name = "dodge_ratio";
			field.Type = TType.Double;
			field.ID = 35;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(Dodge_ratio);
			oprot.WriteFieldEnd();
		}
		// Nested structs are written only when the reference is non-null as well as flagged; each
		// writes its own fields and Stop marker.
		if (Weapon != null && __isset.weapon) {
			field.Name = "weapon";
			field.Type = TType.Struct;
			field.ID = 48;
			oprot.WriteFieldBegin(field);
			Weapon.Write(oprot);
			oprot.WriteFieldEnd();
		}
		if (Luck_item != null && __isset.luck_item) {
			field.Name = "luck_item";
			field.Type = TType.Struct;
			field.ID = 49;
			oprot.WriteFieldBegin(field);
			Luck_item.Write(oprot);
			oprot.WriteFieldEnd();
		}
		if (Secondary_item != null && __isset.secondary_item) {
			field.Name = "secondary_item";
			field.Type = TType.Struct;
			field.ID = 50;
			oprot.WriteFieldBegin(field);
			Secondary_item.Write(oprot);
			oprot.WriteFieldEnd();
		}
		if (City_items != null && __isset.city_items) {
			field.Name = "city_items";
			field.Type = TType.List;
			field.ID = 51;
			oprot.WriteFieldBegin(field);
			{
				// The header declares Struct elements and the list length. Two items give a header
				// of 2 followed by two nested structs, each ended by its own Stop marker.
				oprot.WriteListBegin(new TList(TType.Struct, City_items.Count));
				foreach (CityItemDesc _iter11 in City_items)
				{
					_iter11.Write(oprot);
				}
				oprot.WriteListEnd();
			}
			oprot.WriteFieldEnd();
		}
		// This Stop marker is what ends the loop in Read.
		oprot.WriteFieldStop();
		oprot.WriteStructEnd();
	}

	/// <summary>
	/// Prints all fields whatever their flags. The nested structs print "&lt;null&gt;" when absent;
	/// City_items goes through Append(object), which appends nothing for null.
	/// </summary>
	public override string ToString() {
		StringBuilder __sb = new StringBuilder("TPlayerData(");
		__sb.Append("Player_id: ");
		__sb.Append(Player_id);
		__sb.Append(",State: ");
		__sb.Append(State);
		__sb.Append(",Hp: ");
		__sb.Append(Hp);
		__sb.Append(",Max_hp: ");
		__sb.Append(Max_hp);
		__sb.Append(",Base_hp: ");
		__sb.Append(Base_hp);
		__sb.Append(",Protection: ");
		__sb.Append(Protection);
		__sb.Append(",Mv: ");
		__sb.Append(Mv);
		__sb.Append(",Stand_state_duration_min: ");
		__sb.Append(Stand_state_duration_min);
		__sb.Append(",Stand_state_duration_max: ");
		__sb.Append(Stand_state_duration_max);
		__sb.Append(",Dodge_ratio: ");
		__sb.Append(Dodge_ratio);
		__sb.Append(",Weapon: ");
		__sb.Append(Weapon== null ? "<null>" : Weapon.ToString());
		__sb.Append(",Luck_item: ");
		__sb.Append(Luck_item== null ? "<null>" : Luck_item.ToString());
		__sb.Append(",Secondary_item: ");
		__sb.Append(Secondary_item== null ? "<null>" : Secondary_item.ToString());
		__sb.Append(",City_items: ");
		__sb.Append(City_items);
		__sb.Append(")");
		return __sb.ToString();
	}

}
