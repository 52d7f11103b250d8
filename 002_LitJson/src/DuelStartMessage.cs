/*
 * Starts a duel: both players' duel data and the duel settings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Holds three nested structs. Each setter raises its flag, and Write sends a struct only when it
/// is both flagged and non-null.
/// </summary>
[System.SerializableAttribute]
public class DuelStartMessage : TBase
{
  private TDuelConf _conf;
  private TPlayerData _my_data;
  private TPlayerData _opponent_data;

  public DuelStartMessage() {
  }

  public TDuelConf Conf
  {
    get
    {
      return _conf;
    }
    set
    {
      // Assigning null still raises the flag, but Write skips null values, so the field is marked
      // set without being sent.
      __isset.conf = true;
      this._conf = value;
    }
  }

  public TPlayerData My_data
  {
    get
    {
      return _my_data;
    }
    set
    {
      __isset.my_data = true;
      this._my_data = value;
    }
  }

  public TPlayerData Opponent_data
  {
    get
    {
      return _opponent_data;
    }
    set
    {
      __isset.opponent_data = true;
      this._opponent_data = value;
    }
  }

  /// <summary>
  /// Public field, so a flag can be cleared directly to leave an assigned struct out of Write.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool conf;
    public bool my_data;
    public bool opponent_data;
  }

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    // Read resets nothing before the loop. A field absent from the stream keeps this instance's
    // earlier value.
    while (true)
    {
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.Struct) {
            // A fresh TDuelConf replaces any earlier one. Its Read consumes the nested struct
            // through its Stop marker.
            Conf = new TDuelConf();
            Conf.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            // My_data and Opponent_data share a type and are told apart only by field IDs 2 and 3,
            // so swapping those IDs swaps the two players.
            My_data = new TPlayerData();
            My_data.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Struct) {
            Opponent_data = new TPlayerData();
            Opponent_data.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped, keeping the stream on the next field header.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("DuelStartMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Both the null check and the flag are needed before writing a nested struct.
    if (Conf != null && __isset.conf) {
      field.Name = "conf";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Conf.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (My_data != null && __isset.my_data) {
      field.Name = "my_data";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      My_data.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Opponent_data != null && __isset.opponent_data) {
      field.Name = "opponent_data";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      Opponent_data.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Each missing struct prints "&lt;null&gt;" instead of throwing on ToString.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("DuelStartMessage(");
    sb.Append("Conf: ");
    sb.Append(Conf== null ? "<null>" : Conf.ToString());
    sb.Append(",My_data: ");
    sb.Append(My_data== null ? "<null>" : My_data.ToString());
    sb.Append(",Opponent_data: ");
    sb.Append(Opponent_data== null ? "<null>" : Opponent_data.ToString());
    sb.Append(")");
    return sb.ToString();
  }

}
