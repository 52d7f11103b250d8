/*
 * Corrects both players' hit points during a duel.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries two hit points as Thrift fields 1 and 2, both doubles. A field counts as present only
/// after its property setter has run, and Write sends only the fields that are present.
/// </summary>
[System.SerializableAttribute]
public class UpdateTPlayerHpMessage : TBase
{
  private double _my_hp;
  private double _opp_corrected_hp;

  public UpdateTPlayerHpMessage() {
  }

  public double My_hp
  {
    get
    {
      return _my_hp;
    }
    set
    {
      // Setting the property marks the field present, even when the value is 0. Assigning _my_hp
      // directly would leave the flag false, and Write would then drop the field.
      __isset.my_hp = true;
      this._my_hp = value;
    }
  }

  public double Opp_corrected_hp
  {
    get
    {
      return _opp_corrected_hp;
    }
    set
    {
      __isset.opp_corrected_hp = true;
      this._opp_corrected_hp = value;
    }
  }

  /// <summary>
  /// Holds one presence flag per field. Both start false, so Write on a new message sends only the
  /// stop marker.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool my_hp;
    public bool opp_corrected_hp;
  }

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    // Reads field headers until the Stop marker. Each field is dispatched by its ID, so the order
    // of fields in the input does not matter.
    while (true)
    {
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          // If field 1 arrives with any other wire type, it is skipped rather than read, and My_hp
          // and its flag stay unchanged.
          if (field.Type == TType.Double) {
            My_hp = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Double) {
            Opp_corrected_hp = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped, so a message from a sender with extra fields still parses.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("UpdateTPlayerHpMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // For example, after only My_hp = 35.5, Write sends field 1 holding 35.5 and then the stop
    // marker. The reader then sees Opp_corrected_hp as 0 with its flag false.
    if (__isset.my_hp) {
      field.Name = "my_hp";
      field.Type = TType.Double;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(My_hp);
      oprot.WriteFieldEnd();
    }
    if (__isset.opp_corrected_hp) {
      field.Name = "opp_corrected_hp";
      field.Type = TType.Double;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Opp_corrected_hp);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints both values whether or not they are flagged, so an unset field shows as 0.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("UpdateTPlayerHpMessage(");
    sb.Append("My_hp: ");
    sb.Append(My_hp);
    sb.Append(",Opp_corrected_hp: ");
    sb.Append(Opp_corrected_hp);
    sb.Append(")");
    return sb.ToString();
  }

}
