/*
 * Stores the player's tutorial step on the server.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class SetHNUTutorialFixedStepMessage : TBase
{
  /// <summary>
  /// The step is held as a string, and no format is checked on reading or writing.
  /// </summary>
  private string _hnu_tutorial_fixed_step;

  public SetHNUTutorialFixedStepMessage() {
  }

  public string Hnu_tutorial_fixed_step
  {
    get
    {
      return _hnu_tutorial_fixed_step;
    }
    set
    {
      // The flag is set even when null is assigned, but Write also needs a non-null value to send
      // the step.
      __isset.hnu_tutorial_fixed_step = true;
      this._hnu_tutorial_fixed_step = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool hnu_tutorial_fixed_step;
  }

  /// <summary>
  /// Only field 1 sent as UTF8 is taken, and anything else is skipped, so the step stays null and
  /// unset.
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
          if (field.Type == TType.UTF8) {
            Hnu_tutorial_fixed_step = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // This runs after every field, skipped ones too, so the next ReadFieldBegin starts at a
      // field boundary.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("SetHNUTutorialFixedStepMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // If either check fails, the encoded message holds nothing but the Stop marker.
    if (Hnu_tutorial_fixed_step != null && __isset.hnu_tutorial_fixed_step) {
      field.Name = "hnu_tutorial_fixed_step";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Hnu_tutorial_fixed_step);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// An unset or null step appends nothing, giving
  /// "SetHNUTutorialFixedStepMessage(Hnu_tutorial_fixed_step: )".
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("SetHNUTutorialFixedStepMessage(");
    sb.Append("Hnu_tutorial_fixed_step: ");
    sb.Append(Hnu_tutorial_fixed_step);
    sb.Append(")");
    return sb.ToString();
  }

}
