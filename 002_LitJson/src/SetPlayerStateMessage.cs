/*
 * Tells the server the player's own presence state (HNPlayerStateManager's PRESENCE_STATE as an
 * int).
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class SetPlayerStateMessage : TBase
{
  /// <summary>
  /// The state travels as a plain int, and neither Read nor Write checks its range.
  /// </summary>
  private int _state;

  public SetPlayerStateMessage() {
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

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool state;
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
          // A field 1 of any other wire type is skipped, so State stays 0 with its flag false, the
          // same as if it were absent.
          if (field.Type == TType.I32) {
            State = iprot.ReadI32();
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
    TStruct struc = new TStruct("SetPlayerStateMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // The state is sent only once assigned, so a fresh message writes just the Stop marker and the
    // reader then sees 0 with the flag clear.
    if (__isset.state) {
      field.Name = "state";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(State);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// State is shown whether or not it was set, so 0 here does not tell whether it was received.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("SetPlayerStateMessage(");
    sb.Append("State: ");
    sb.Append(State);
    sb.Append(")");
    return sb.ToString();
  }

}
