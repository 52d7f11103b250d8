/*
 * The text input of a dialog: its placeholder and keyboard type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A Thrift struct with two optional fields: Placeholder as a string with id 1 and KeyboardType as
/// a 16-bit integer with id 2.
/// </summary>
[System.SerializableAttribute]
public class TTextField : TBase
{
  private string _placeholder;
  /// <summary>
  /// Kept as the raw short read from the wire; this class gives its values no meaning.
  /// </summary>
  private short _keyboardType;

  public TTextField() {
  }

  public string Placeholder
  {
    get
    {
      return _placeholder;
    }
    set
    {
      __isset.placeholder = true;
      this._placeholder = value;
    }
  }

  public short KeyboardType
  {
    get
    {
      return _keyboardType;
    }
    set
    {
      __isset.keyboardType = true;
      this._keyboardType = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool placeholder;
    public bool keyboardType;
  }

  /// <summary>
  /// A KeyboardType that arrives with any type other than I16, for example as I32, is skipped
  /// rather than converted. The property then keeps its previous value and flag. The same rule
  /// applies to a Placeholder that is not sent as a string.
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
            Placeholder = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I16) {
            KeyboardType = iprot.ReadI16();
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
    TStruct struc = new TStruct("TTextField");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Placeholder is left out when it is unset or null. KeyboardType has no null case, so 0 is
    // sent once the property has been assigned.
    if (Placeholder != null && __isset.placeholder) {
      field.Name = "placeholder";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Placeholder);
      oprot.WriteFieldEnd();
    }
    if (__isset.keyboardType) {
      field.Name = "keyboardType";
      field.Type = TType.I16;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI16(KeyboardType);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints both values even when they are unset; a new object gives "TTextField(Placeholder:
  /// ,KeyboardType: 0)".
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("TTextField(");
    sb.Append("Placeholder: ");
    sb.Append(Placeholder);
    sb.Append(",KeyboardType: ");
    sb.Append(KeyboardType);
    sb.Append(")");
    return sb.ToString();
  }

}
