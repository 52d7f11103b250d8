/// <summary>
/// Carries a list of TMissionInfo entries and moves it to and from a Thrift protocol stream as
/// field 1, a list of structs. Assigning through Mission_info_list marks the list in __isset, and
/// Write emits the field only when that flag is set and the list is non-null. An unset or null list
/// therefore sends just the stop marker. Read rebuilds the list entry by entry and skips unknown
/// fields or a field 1 of the wrong type.
/// </summary>
[System.Serializable]
public class GetMissionInfoListResponseMessage : Thrift.Protocol.TBase
{
	public GetMissionInfoListResponseMessage()
	{
	}

	public System.Collections.Generic.List<TMissionInfo> Mission_info_list {
		get {
			return this._mission_info_list;
		}
		// Any assignment, including null, sets the flag; Write still leaves out a null list.
		set {
			this.__isset.mission_info_list = true;
			this._mission_info_list = value;
		}
	}

	public void Read (Thrift.Protocol.TProtocol iprot)
	{
		iprot.ReadStructBegin ();
		// Loops until the stop field, and each pass consumes exactly one field, so ReadFieldEnd
		// must follow every branch.
		for (;;) {
			Thrift.Protocol.TField field = iprot.ReadFieldBegin ();
			if (field.Type == Thrift.Protocol.TType.Stop) { 
				break;
			}

			Thrift.Protocol.TList _list10;
			int _i11;
			TMissionInfo elem13;

			switch (field.ID)
			{
				case 1:
					if (field.Type == Thrift.Protocol.TType.List) {
						{
							// Going through the setter replaces any earlier list and marks it set
							// even when the incoming list has zero entries, so an empty list
							// writes back as a zero-count list.
							Mission_info_list = new System.Collections.Generic.List<TMissionInfo>();
							_list10 = iprot.ReadListBegin();
							for( _i11 = 0; _i11 < _list10.Count; ++_i11)
							{
								elem13 = new TMissionInfo();
								elem13 = new TMissionInfo();
								elem13.Read (iprot);
								Mission_info_list.Add(elem13);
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
		Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GetMissionInfoListResponseMessage");
		oprot.WriteStructBegin(struc);
		Thrift.Protocol.TField field = new Thrift.Protocol.TField();
		if (Mission_info_list != null && __isset.mission_info_list) {
			field.Name = "mission_info_list";
			field.Type = Thrift.Protocol.TType.List;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			{
				// The header gives the element type and count before the elements; 3 entries give
				// a count of 3 followed by three struct bodies.
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Mission_info_list.Count));
				foreach (TMissionInfo _iter19 in Mission_info_list)
				{
					_iter19.Write(oprot);
				}
				oprot.WriteListEnd();
			}
			oprot.WriteFieldEnd();
		}
		oprot.WriteFieldStop();
		oprot.WriteStructEnd();
	}

	public override string ToString() {
		System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetMissionInfoListResponseMessage(");
		__sb.Append("Mission_info_list: ");
		// Appends the list's own ToString, so the entries are not printed one by one.
		__sb.Append(Mission_info_list);
		__sb.Append(")");
		return __sb.ToString();
	}

	/// <summary>
	/// Records which fields were assigned; a default instance has every flag false.
	/// </summary>
	public Isset __isset;
	[System.Serializable]
	public struct Isset {
		public bool mission_info_list;
	}

	private System.Collections.Generic.List<TMissionInfo> _mission_info_list;

}
