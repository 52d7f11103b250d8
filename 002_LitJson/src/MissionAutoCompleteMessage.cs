/*
 * Carries a request for one mission step as three optional 32-bit integers. Each integer is paired
 * with a flag in Isset that its property setter raises. Read fills the properties from a Thrift
 * protocol, so every decoded field also sets its flag. Write emits only flagged fields, as ids 1
 * to 3, followed by a stop marker. The flags are the only record of which values are real, since
 * an unset int still reads as 0.
 */
using System;
using System.Text;
using Thrift.Protocol;
using Thrift.Transport;

[Serializable]
public class MissionAutoCompleteMessage: TBase
{
    private int _mission_id;
    private int _mission_step;
    private int _need_wampum;

    /// <summary>
    /// This field is public, so callers can clear a flag by hand. Clearing a flag drops that field
    /// from the next Write without touching the stored value.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
        public bool mission_id;
        public bool mission_step;
        public bool need_wampum;
    }

    public int Mission_id
    {
        get
        {
            return _mission_id;
        }
        set
        {
            __isset.mission_id = true;
            this._mission_id = value;
        }
    }

    public int Mission_step
    {
        get
        {
            return _mission_step;
        }
        set
        {
            __isset.mission_step = true;
            this._mission_step = value;
        }
    }

    public int Need_wampum
    {
        get
        {
            return _need_wampum;
        }
        set
        {
            __isset.need_wampum = true;
            this._need_wampum = value;
        }
    }
    /// <summary>
    /// Fields may arrive in any order, and an id seen twice keeps the later value. Fields absent
    /// from the wire keep whatever value and flag the instance already had, so a reused instance
    /// can carry values from an earlier message.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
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
                    // A field with a known id but a different wire type is skipped, not converted,
                    // and its flag stays false.
                    if (field.Type == TType.I32) {
                        Mission_id = iprot.ReadI32();
                    } else { 
                        TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == TType.I32) {
                        Mission_step = iprot.ReadI32();
                    } else { 
                        TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == TType.I32) {
                        Need_wampum = iprot.ReadI32();
                    } else { 
                        TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Unknown ids are skipped according to their wire type, so extra fields from the
                // sender do not break decoding of the rest.
                default: 
                    TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
        TStruct struc = new TStruct("MissionAutoCompleteMessage");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Example: with only Mission_id = 7 set, Write emits field 1 and then the stop marker. A
        // reader then sees Mission_step and Need_wampum as 0 with their flags false.
        if (__isset.mission_id) {
            field.Name = "mission_id";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(Mission_id);
            oprot.WriteFieldEnd();
        }
        if (__isset.mission_step) {
            field.Name = "mission_step";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(Mission_step);
            oprot.WriteFieldEnd();
        }
        if (__isset.need_wampum) {
            field.Name = "need_wampum";
            field.Type = TType.I32;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(Need_wampum);
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints every value whether or not it is flagged, so an unset field shows as 0 and cannot be
    /// told apart here from a real 0.
    /// </summary>
    public override string ToString() {
        StringBuilder __sb = new StringBuilder("MissionAutoCompleteMessage(");
  __sb.Append("Mission_id: ");
  __sb.Append(Mission_id);
  __sb.Append(",Mission_step: ");
  __sb.Append(Mission_step);
  __sb.Append(",Need_wampum: ");
  __sb.Append(Need_wampum);
        __sb.Append(")");
        return __sb.ToString();
    }

}
