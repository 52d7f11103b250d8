/*
 * Holds the server's reply listing the requirements for one city layer: a list of strings and the
 * layer's level, each paired with a flag in __isset that records whether it was assigned. Read
 * fills the fields from a protocol stream through the property setters, so every field it reads
 * also raises that field's flag. Write emits only fields whose flag is set, and emits the list
 * only when it is also non-null. Fields are matched by numeric ID and wire type, so unknown IDs or
 * mismatched types are skipped instead of stopping the read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[Serializable]
public class LayerRequirementsMessageResponseMessage : TBase
{
  /// <summary>
  /// Stays null until assigned; Write leaves it out while it is null, even if its flag is set.
  /// </summary>
  private List<string> _json_requirements;
  private int _layer_level;
  public Isset __isset;

  public LayerRequirementsMessageResponseMessage()
  {
  }

  public List<string> Json_requirements
  {
    get
    {
      return this._json_requirements;
    }
    set
    {
      // Raising the flag here is what makes Write include the field; assigning null still raises
      // it, which is why Write also checks for null.
      this.__isset.json_requirements = true;
      this._json_requirements = value;
    }
  }

  public int Layer_level
  {
    get
    {
      return this._layer_level;
    }
    set
    {
      this.__isset.layer_level = true;
      this._layer_level = value;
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
          if (tfield.Type == TType.List)
          {
            // A fresh list replaces any earlier one, so if field 1 arrives twice only the last
            // list read is kept.
            this.Json_requirements = new List<string>();
            TList tlist = iprot.ReadListBegin();
            // Reads exactly the count given in the list header; a count of 0 still leaves a
            // non-null empty list with its flag set.
            for (int index = 0; index < tlist.Count; ++index)
            {
              string str = null;
              str = iprot.ReadString();
              this.Json_requirements.Add(str);
            }
            iprot.ReadListEnd();
            break;
          }
          TProtocolUtil.Skip(iprot, tfield.Type);
          break;
        case 2:
          if (tfield.Type == TType.I32)
          {
            this.Layer_level = iprot.ReadI32();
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
    TStruct struc = new TStruct(nameof (LayerRequirementsMessageResponseMessage));
    oprot.WriteStructBegin(struc);
    TField tfield = new TField();
    if (this.Json_requirements != null && this.__isset.json_requirements)
    {
      tfield.Name = "json_requirements";
      tfield.Type = TType.List;
      tfield.ID = 1;
      oprot.WriteFieldBegin(tfield);
      // The header's element count is taken before enumeration starts, so the list must not change
      // while it is being written.
      oprot.WriteListBegin(new TList(TType.UTF8, this.Json_requirements.Count));
      using (List<string>.Enumerator enumerator = this.Json_requirements.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          string current = enumerator.Current;
          oprot.WriteString(current);
        }
      }
      oprot.WriteListEnd();
      oprot.WriteFieldEnd();
    }
    // An int always holds a value, so only the flag decides whether it is sent; a level of 0 that
    // was set explicitly is written, while an unset level is left out.
    if (this.__isset.layer_level)
    {
      tfield.Name = "layer_level";
      tfield.Type = TType.I32;
      tfield.ID = 2;
      oprot.WriteFieldBegin(tfield);
      oprot.WriteI32(this.Layer_level);
      oprot.WriteFieldEnd();
    }
    // The stop marker ends the struct, which is what ends the reader's field loop.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString()
  {
    StringBuilder stringBuilder = new StringBuilder("LayerRequirementsMessageResponseMessage(");
    stringBuilder.Append("Json_requirements: ");
    stringBuilder.Append(this.Json_requirements);
    stringBuilder.Append(",Layer_level: ");
    stringBuilder.Append(this.Layer_level);
    stringBuilder.Append(")");
    return stringBuilder.ToString();
  }

  [Serializable]
  public struct Isset
  {
    public bool json_requirements;
    public bool layer_level;
  }
}
