/*
 * Holds one player's record for a group robbery and converts it to and from Apache Thrift. Each
 * property setter also raises a matching flag in __isset. Write sends only the flagged fields, and
 * for the four struct fields only the non-null ones, so an unset field is left out of the message
 * instead of being sent as zero. Read walks the tagged fields until a Stop marker, picks the field
 * by its ID and assigns it through the setters, so every field it decodes is flagged too and a
 * read followed by a write sends the same set of fields. Reader and writer must agree on the field
 * IDs (1–2, 16–19, 32–35, 48–51), not on the order of declaration here.
 */
using System;
using System.Text;
using Thrift.Protocol;
using Thrift.Transport;

[Serializable]
public class TGangRobberyPlayerData : TBase
{
	/// <summary>
	/// Backing fields keep their defaults (0, 0.0 or null) until assigned, and a default alone
	/// cannot tell an unset field from a real zero; __isset records which is which.
	/// </summary>
	private long _player_id;
	private int _state;
	private double _hp;
	private double _max_hp;
	private double _base_hp;
	private double _protection;
	private double _mv;
	private double _stand_state_duration_min;
	private double _stand_state_duration_max;
	private double _dodge_ratio;
	private Gun _weapon;
	private TItemDesc _luck_item;
	private TItemDesc _secondary_item;
	private Gun _secondary_weapon;

	/// <summary>
	/// One flag per field, set to true by the setters and never cleared by anything in this class.
	/// Clearing a flag by hand drops that field from Write but keeps its value in memory and in
	/// ToString.
	/// </summary>
	public Isset __isset;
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
		public bool secondary_weapon;
	}

	/// <summary>
	/// A fresh instance has every flag false, so writing it straight away produces only the struct
	/// wrapper and the Stop marker.
	/// </summary>
	public TGangRobberyPlayerData() {
	}

	public long Player_id
	{
		get
		{
			return _player_id;
		}
		set
		{
			// Any assignment flags the field, even assigning 0 or the value it already holds, so
			// that value will then be written.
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
		// Assigning null still raises the flag; Write then leaves the field out because of its
		// null check, and ToString shows <null>.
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

	public Gun Secondary_weapon
	{
		get
		{
			return _secondary_weapon;
		}
		set
		{
			__isset.secondary_weapon = true;
			this._secondary_weapon = value;
		}
	}

	/// <summary>
	/// Expects the protocol to be positioned at the start of this struct. Nothing is reset first,
	/// so fields missing from the message keep their earlier values and flags.
	/// </summary>
	public void Read (TProtocol iprot)
	{
		iprot.ReadStructBegin();
		while (true)
		{
			TField field = iprot.ReadFieldBegin();
			// The Stop marker is the only way out of the loop; it is the marker Write emits last.
			if (field.Type == TType.Stop) { 
				break;
			}
			switch (field.ID)
			{
				case 1:
					// A known ID that arrives with an unexpected wire type is skipped instead of
					// misread; for example, field 1 sent as I32 leaves Player_id and its flag
					// unchanged.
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
						// A new Gun is created before its contents are read, so nested data
						// replaces any earlier object instead of merging into it, and the flag is
						// already raised before the nested Read starts.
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
					if (field.Type == TType.Struct) {
						Secondary_weapon = new Gun();
						Secondary_weapon.Read(iprot);
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				// Unknown IDs are skipped whole, so a message carrying extra fields still decodes
				// the known ones.
				default: 
					TProtocolUtil.Skip(iprot, field.Type);
					break;
			}
			// Every field, whether read or skipped, must be closed before the next field header is
			// read.
			iprot.ReadFieldEnd();
		}
		iprot.ReadStructEnd();
	}

	/// <summary>
	/// Fields go out in ascending ID order, each one guarded by its flag.
	/// </summary>
	public void Write(TProtocol oprot) {
		TStruct struc = new TStruct("TGangRobberyPlayerData");
		oprot.WriteStructBegin(struc);
		// One TField is reused for every field; each block overwrites Name, Type and ID before
		// WriteFieldBegin, so all three must be set in any new block.
		TField field = new TField();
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
		// Both checks are needed: the flag alone would call Write on null, and the null check
		// alone would send objects that were never assigned through the setter.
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
		if (Secondary_weapon != null && __isset.secondary_weapon) {
			field.Name = "secondary_weapon";
			field.Type = TType.Struct;
			field.ID = 51;
			oprot.WriteFieldBegin(field);
			Secondary_weapon.Write(oprot);
			oprot.WriteFieldEnd();
		}
		// The Stop marker is what ends the loop in Read; leaving it out would make the reader run
		// on into whatever follows.
		oprot.WriteFieldStop();
		oprot.WriteStructEnd();
	}

	/// <summary>
	/// Prints every field whatever its flag, so an unset scalar shows as 0 and cannot be told apart
	/// from a real 0. Doubles are formatted with the current culture, so Hp of 12.5 may come out as
	/// "12.5" or "12,5".
	/// </summary>
	public override string ToString() {
		StringBuilder __sb = new StringBuilder("TGangRobberyPlayerData(");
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
		// Nested objects are printed through their own ToString, and null is shown as <null>.
		__sb.Append(Weapon == null ? "<null>" : Weapon.ToString());
		__sb.Append(",Luck_item: ");
		__sb.Append(Luck_item == null ? "<null>" : Luck_item.ToString());
		__sb.Append(",Secondary_item: ");
		__sb.Append(Secondary_item == null ? "<null>" : Secondary_item.ToString());
		__sb.Append(",Secondary_weapon: ");
		__sb.Append(Secondary_weapon == null ? "<null>" : Secondary_weapon.ToString());
		__sb.Append(")");
		return __sb.ToString();
	}

}
