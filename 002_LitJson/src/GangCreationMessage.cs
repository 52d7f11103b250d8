/*
 * Creates a gang with a name and tag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Request holding a gang name and a tag as two optional strings, sent under field IDs 1 and 2.
/// </summary>
[System.SerializableAttribute]
public class GangCreationMessage : TBase
{
  private string _gang_name;
  private string _gang_tag;

  public GangCreationMessage() {
  }

  public string Gang_name
  {
    get
    {
      return _gang_name;
    }
    set
    {
      // Setting the name, even to null, raises its flag; Write still leaves out a null name
      // because it also tests the value.
      __isset.gang_name = true;
      this._gang_name = value;
    }
  }

  public string Gang_tag
  {
    get
    {
      return _gang_tag;
    }
    set
    {
      __isset.gang_tag = true;
      this._gang_tag = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool gang_name;
    public bool gang_tag;
  }

  /// <summary>
  /// Does not reset the object first, so a field missing from the stream keeps its earlier value.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    // The loop ends only at the Stop marker; name and tag are accepted only as UTF8 strings, and
    // any other type under those IDs is skipped.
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
            Gang_name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Gang_tag = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          // Unknown IDs are skipped whole, nested structs and lists included, which keeps the
          // stream aligned for the next header.
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("GangCreationMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // The name is sent only when it is set and not null; an empty string counts as a value and is
    // sent.
    if (Gang_name != null && __isset.gang_name) {
      field.Name = "gang_name";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Gang_name);
      oprot.WriteFieldEnd();
    }
    if (Gang_tag != null && __isset.gang_tag) {
      field.Name = "gang_tag";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Gang_tag);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("GangCreationMessage(");
    sb.Append("Gang_name: ");
    // A null name appends nothing, so a message with only the tag "X" prints
    // "GangCreationMessage(Gang_name: ,Gang_tag: X)".
    sb.Append(Gang_name);
    sb.Append(",Gang_tag: ");
    sb.Append(Gang_tag);
    sb.Append(")");
    return sb.ToString();
  }

}
