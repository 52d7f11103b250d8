using System;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;
#if !SILVERLIGHT
using System.Xml.Serialization;
#endif

[Serializable]
public class AGCChallengeMessage : Thrift.Protocol.TBase
{
	private string _player_agc_id;

	public string Player_agc_id
	{
		get 
		{
			return _player_agc_id;
		}
		set 
		{
			__isset.player_agc_id = true;
			this._player_agc_id = value;
		}
	}

	public Isset __isset;
	[Serializable]
	public struct Isset {
		public bool player_agc_id;
	}

	public AGCChallengeMessage() {
	}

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
					if (field.Type == TType.UTF8) {
						Player_agc_id = iprot.ReadString();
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
		TStruct struc = new TStruct("AGCChallengeMessage");
		oprot.WriteStructBegin(struc);
		TField field = new TField();
		if (Player_agc_id != null && __isset.player_agc_id) {
			field.Name = "player_agc_id";
			field.Type = TType.UTF8;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(Player_agc_id);
			oprot.WriteFieldEnd();
		}
		oprot.WriteFieldStop();
		oprot.WriteStructEnd();
	}

	public override string ToString() {
		StringBuilder sb = new StringBuilder("AGCChallengeMessage(");
		sb.Append("Player_agc_id: ");
		sb.Append(Player_agc_id);
		sb.Append(")");
		return sb.ToString();
	}
}
