/*
 * Tells the server the player is ready to duel, with the weapon and item chosen.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Each property setter below raises its flag in __isset, and Write sends only flagged fields. A
/// field that was never assigned is therefore left out of the wire data.
/// </summary>
[System.SerializableAttribute]
public class DuelReadyMessage : TBase
{
  private string _weapon_slug;
  private string _secondary_item_slug;
  private PLAYER_DEVICE_TYPE _device_type;

  public DuelReadyMessage() {
  }

  public string Weapon_slug
  {
    get
    {
      return _weapon_slug;
    }
    set
    {
      // The flag is raised even when value is null. Write still skips a null string, so assigning
      // null marks the slug as set without it ever being sent.
      __isset.weapon_slug = true;
      this._weapon_slug = value;
    }
  }

  public string Secondary_item_slug
  {
    get
    {
      return _secondary_item_slug;
    }
    set
    {
      __isset.secondary_item_slug = true;
      this._secondary_item_slug = value;
    }
  }

  public PLAYER_DEVICE_TYPE Device_type
  {
    get
    {
      return _device_type;
    }
    set
    {
      __isset.device_type = true;
      this._device_type = value;
    }
  }

  /// <summary>
  /// This is a public field, not a property, so a caller can clear a flag directly
  /// (msg.__isset.device_type = false). Write then leaves that value out.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool weapon_slug;
    public bool secondary_item_slug;
    public bool device_type;
  }

  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    // Read loops until the Stop marker, so fields may arrive in any order. Read does not reset
    // anything first: a field missing from a second read keeps its value from the first.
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
            Weapon_slug = iprot.ReadString();
          } else { 
            // If the ID matches but the wire type does not, the value is skipped so the stream
            // stays on the next field header. Weapon_slug then stays unset.
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Secondary_item_slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            // The cast accepts any 32-bit number, even one that has no named member in
            // PLAYER_DEVICE_TYPE.
            Device_type = (PLAYER_DEVICE_TYPE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped rather than rejected, so data with extra fields still parses.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("DuelReadyMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Weapon_slug != null && __isset.weapon_slug) {
      field.Name = "weapon_slug";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Weapon_slug);
      oprot.WriteFieldEnd();
    }
    if (Secondary_item_slug != null && __isset.secondary_item_slug) {
      field.Name = "secondary_item_slug";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Secondary_item_slug);
      oprot.WriteFieldEnd();
    }
    // There is no null check because this is a value type. It is sent whenever flagged, including
    // the value 0.
    if (__isset.device_type) {
      field.Name = "device_type";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Device_type);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// A null string appends nothing, so an unset slug shows as an empty gap after its label.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("DuelReadyMessage(");
    sb.Append("Weapon_slug: ");
    sb.Append(Weapon_slug);
    sb.Append(",Secondary_item_slug: ");
    sb.Append(Secondary_item_slug);
    sb.Append(",Device_type: ");
    sb.Append(Device_type);
    sb.Append(")");
    return sb.ToString();
  }

}
