/*
 * A shot in a duel: the part hit and the hit points left.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Serializes one shot over Thrift. Its fields are hit points as a double (field 1), the hit part's
/// colour as an I32 enum (2), an int of client data (3) and an optional nested ReloadBulletMessage
/// (4). Setters raise the matching __isset flag. Write emits only the flagged fields, in ID order,
/// and Read fills fields through the setters until the Stop marker. The nested message is read and
/// written by its own Read and Write on the same protocol, so its fields sit inside field 4.
/// </summary>
[System.SerializableAttribute]
public class ShootMessage : TBase
{
  /// <summary>
  /// Hp, Hit_part_color and Client_data are value types that read as 0 when never set; check
  /// __isset to tell an unset field from a real 0.
  /// </summary>
  private double _hp;
  private PLAYER_PART_COLOR _hit_part_color;
  private int _client_data;
  private ReloadBulletMessage _reload_msg;

  public ShootMessage() {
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

  public PLAYER_PART_COLOR Hit_part_color
  {
    get
    {
      return _hit_part_color;
    }
    set
    {
      __isset.hit_part_color = true;
      this._hit_part_color = value;
    }
  }

  public int Client_data
  {
    get
    {
      return _client_data;
    }
    set
    {
      __isset.client_data = true;
      this._client_data = value;
    }
  }

  public ReloadBulletMessage Reload_msg
  {
    get
    {
      return _reload_msg;
    }
    set
    {
      __isset.reload_msg = true;
      this._reload_msg = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool hp;
    public bool hit_part_color;
    public bool client_data;
    public bool reload_msg;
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
          if (field.Type == TType.Double) {
            Hp = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            // The I32 is cast to PLAYER_PART_COLOR without a check, so an unnamed number is kept
            // as is.
            Hit_part_color = (PLAYER_PART_COLOR)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Client_data = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Struct) {
            // A fresh ReloadBulletMessage is built for each field 4 met, replacing any earlier one
            // rather than merging into it.
            Reload_msg = new ReloadBulletMessage();
            Reload_msg.Read(iprot);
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
    TStruct struc = new TStruct("ShootMessage");
    oprot.WriteStructBegin(struc);
    // One TField is reused for every field, with its Name, Type and ID overwritten before each
    // WriteFieldBegin.
    TField field = new TField();
    if (__isset.hp) {
      field.Name = "hp";
      field.Type = TType.Double;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Hp);
      oprot.WriteFieldEnd();
    }
    if (__isset.hit_part_color) {
      field.Name = "hit_part_color";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Hit_part_color);
      oprot.WriteFieldEnd();
    }
    if (__isset.client_data) {
      field.Name = "client_data";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Client_data);
      oprot.WriteFieldEnd();
    }
    // Both the flag and a non-null value are needed: assigning null to Reload_msg raises the flag,
    // but the field is then left out rather than written empty.
    if (Reload_msg != null && __isset.reload_msg) {
      field.Name = "reload_msg";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      Reload_msg.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("ShootMessage(");
    sb.Append("Hp: ");
    sb.Append(Hp);
    sb.Append(",Hit_part_color: ");
    sb.Append(Hit_part_color);
    sb.Append(",Client_data: ");
    sb.Append(Client_data);
    sb.Append(",Reload_msg: ");
    // Prints every field whether or not its flag is set, so an unset Hp shows as 0 and a missing
    // reload message shows as <null>.
    sb.Append(Reload_msg== null ? "<null>" : Reload_msg.ToString());
    sb.Append(")");
    return sb.ToString();
  }

}
