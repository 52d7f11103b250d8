/*
 * Level-up notice with seven optional fields: the new level, two byte blobs, a health increase,
 * current energy, collected bounty and a list of gifted TItemDesc entries. Each property setter
 * raises the matching flag in __isset. Write emits a field only when its flag is set, and for the
 * two byte arrays and the gift list it also requires the value to be non-null. Read dispatches on
 * field ID and checks the wire type before decoding, skipping mismatched types and unknown IDs.
 * Gift entries read and write themselves through TItemDesc's own methods, so this class only
 * frames the list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[Serializable]
public class LevelUpMessage : TBase
{
  /// <summary>
  /// Sent with wire type I16, so a level is limited to the short range of −32768 to 32767.
  /// </summary>
  private short _level;
  /// <summary>
  /// Raw bytes sent as a Thrift binary with wire type String; they are stored exactly as given and
  /// are not decoded here.
  /// </summary>
  private byte[] _wear_slugs;
  private byte[] _equip_slugs;
  private short _hp_increase;
  private short _current_energy;
  /// <summary>
  /// Bounty uses I32 on the wire, while the other numeric fields here use I16.
  /// </summary>
  private int _collected_bounty;
  private List<TItemDesc> _gifts;
  /// <summary>
  /// Needed because value-type fields such as Level cannot mark themselves as absent by being null.
  /// </summary>
  public Isset __isset;

  public LevelUpMessage()
  {
  }

  public short Level
  {
    get
    {
      return this._level;
    }
    set
    {
      this.__isset.level = true;
      this._level = value;
    }
  }

  public byte[] Wear_slugs
  {
    get
    {
      return this._wear_slugs;
    }
    set
    {
      this.__isset.wear_slugs = true;
      this._wear_slugs = value;
    }
  }

  public byte[] Equip_slugs
  {
    get
    {
      return this._equip_slugs;
    }
    set
    {
      this.__isset.equip_slugs = true;
      this._equip_slugs = value;
    }
  }

  public short Hp_increase
  {
    get
    {
      return this._hp_increase;
    }
    set
    {
      this.__isset.hp_increase = true;
      this._hp_increase = value;
    }
  }

  public short Current_energy
  {
    get
    {
      return this._current_energy;
    }
    set
    {
      this.__isset.current_energy = true;
      this._current_energy = value;
    }
  }

  public int Collected_bounty
  {
    get
    {
      return this._collected_bounty;
    }
    set
    {
      this.__isset.collected_bounty = true;
      this._collected_bounty = value;
    }
  }

  public List<TItemDesc> Gifts
  {
    get
    {
      return this._gifts;
    }
    set
    {
      this.__isset.gifts = true;
      this._gifts = value;
    }
  }

  public void Read(TProtocol iprot)
  {
    TField tfield;
    iprot.ReadStructBegin();
    while (true)
    {
      tfield = iprot.ReadFieldBegin();
      if (tfield.Type == TType.Stop)
        break;
      switch (tfield.ID)
      {
        case 1:
          // Both the ID and the wire type must match; a field 1 sent with another type is skipped,
          // leaving Level at its previous value and its flag unchanged.
          if (tfield.Type == TType.I16)
          {
            this.Level = iprot.ReadI16();
            break;
          }
          TProtocolUtil.Skip(iprot, tfield.Type);
          break;
        case 2:
          // Binary fields travel under the String wire type, which is why this case checks
          // TType.String but reads with ReadBinary.
          if (tfield.Type == TType.String)
          {
            this.Wear_slugs = iprot.ReadBinary();
            break;
          }
          TProtocolUtil.Skip(iprot, tfield.Type);
          break;
        case 3:
          if (tfield.Type == TType.String)
          {
            this.Equip_slugs = iprot.ReadBinary();
            break;
          }
          TProtocolUtil.Skip(iprot, tfield.Type);
          break;
        case 4:
          if (tfield.Type == TType.I16)
          {
            this.Hp_increase = iprot.ReadI16();
            break;
          }
          TProtocolUtil.Skip(iprot, tfield.Type);
          break;
        case 5:
          if (tfield.Type == TType.I16)
          {
            this.Current_energy = iprot.ReadI16();
            break;
          }
          TProtocolUtil.Skip(iprot, tfield.Type);
          break;
        case 6:
          if (tfield.Type == TType.I32)
          {
            this.Collected_bounty = iprot.ReadI32();
            break;
          }
          TProtocolUtil.Skip(iprot, tfield.Type);
          break;
        case 7:
          if (tfield.Type == TType.List)
          {
            // The list is rebuilt from scratch, so a repeated field 7 keeps only the last list.
            // For example, a header with count 3 makes the loop read exactly three TItemDesc
            // structs, in order.
            this.Gifts = new List<TItemDesc>();
            TList tlist = iprot.ReadListBegin();
            for (int index = 0; index < tlist.Count; ++index)
            {
              // Each entry gets its own instance, so the list elements never share state.
              TItemDesc titemDesc2 = new TItemDesc();
              titemDesc2.Read(iprot);
              this.Gifts.Add(titemDesc2);
            }
            iprot.ReadListEnd();
            break;
          }
          TProtocolUtil.Skip(iprot, tfield.Type);
          break;
        default:
          TProtocolUtil.Skip(iprot, tfield.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot)
  {
    TStruct struc = new TStruct(nameof (LevelUpMessage));
    oprot.WriteStructBegin(struc);
    TField tfield = new TField();
    // A short needs no null check; a Level of 0 is written if it was set explicitly and left out
    // if it was not.
    if (this.__isset.level)
    {
      tfield.Name = "level";
      tfield.Type = TType.I16;
      tfield.ID = 1;
      oprot.WriteFieldBegin(tfield);
      oprot.WriteI16(this.Level);
      oprot.WriteFieldEnd();
    }
    // Both conditions are required, because an explicitly assigned null array raises the flag; in
    // that case the field is left out.
    if (this.Wear_slugs != null && this.__isset.wear_slugs)
    {
      tfield.Name = "wear_slugs";
      tfield.Type = TType.String;
      tfield.ID = 2;
      oprot.WriteFieldBegin(tfield);
      oprot.WriteBinary(this.Wear_slugs);
      oprot.WriteFieldEnd();
    }
    if (this.Equip_slugs != null && this.__isset.equip_slugs)
    {
      tfield.Name = "equip_slugs";
      tfield.Type = TType.String;
      tfield.ID = 3;
      oprot.WriteFieldBegin(tfield);
      oprot.WriteBinary(this.Equip_slugs);
      oprot.WriteFieldEnd();
    }
    if (this.__isset.hp_increase)
    {
      tfield.Name = "hp_increase";
      tfield.Type = TType.I16;
      tfield.ID = 4;
      oprot.WriteFieldBegin(tfield);
      oprot.WriteI16(this.Hp_increase);
      oprot.WriteFieldEnd();
    }
    if (this.__isset.current_energy)
    {
      tfield.Name = "current_energy";
      tfield.Type = TType.I16;
      tfield.ID = 5;
      oprot.WriteFieldBegin(tfield);
      oprot.WriteI16(this.Current_energy);
      oprot.WriteFieldEnd();
    }
    // Written with WriteI32 to match the I32 type that Read expects for ID 6; if only one side
    // were changed, the reader would skip the value.
    if (this.__isset.collected_bounty)
    {
      tfield.Name = "collected_bounty";
      tfield.Type = TType.I32;
      tfield.ID = 6;
      oprot.WriteFieldBegin(tfield);
      oprot.WriteI32(this.Collected_bounty);
      oprot.WriteFieldEnd();
    }
    if (this.Gifts != null && this.__isset.gifts)
    {
      tfield.Name = "gifts";
      tfield.Type = TType.List;
      tfield.ID = 7;
      oprot.WriteFieldBegin(tfield);
      // The element type is Struct, and the count is taken from the list before writing, so the
      // entries written must match that count.
      oprot.WriteListBegin(new TList(TType.Struct, this.Gifts.Count));
      using (List<TItemDesc>.Enumerator enumerator = this.Gifts.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          TItemDesc current = enumerator.Current;
          current.Write(oprot);
        }
      }
      oprot.WriteListEnd();
      oprot.WriteFieldEnd();
    }
    // Fields go out in ascending ID order, and the stop marker closes the struct for the reader's
    // loop.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString()
  {
    StringBuilder stringBuilder = new StringBuilder("LevelUpMessage(");
    stringBuilder.Append("Level: ");
    stringBuilder.Append(this.Level);
    stringBuilder.Append(",Wear_slugs: ");
    stringBuilder.Append(this.Wear_slugs);
    stringBuilder.Append(",Equip_slugs: ");
    stringBuilder.Append(this.Equip_slugs);
    stringBuilder.Append(",Hp_increase: ");
    stringBuilder.Append(this.Hp_increase);
    stringBuilder.Append(",Current_energy: ");
    stringBuilder.Append(this.Current_energy);
    stringBuilder.Append(",Collected_bounty: ");
    stringBuilder.Append(this.Collected_bounty);
    stringBuilder.Append(",Gifts: ");
    stringBuilder.Append(this.Gifts);
    stringBuilder.Append(")");
    return stringBuilder.ToString();
  }

  [Serializable]
  public struct Isset
  {
    public bool level;
    public bool wear_slugs;
    public bool equip_slugs;
    public bool hp_increase;
    public bool current_energy;
    public bool collected_bounty;
    public bool gifts;
  }
}
