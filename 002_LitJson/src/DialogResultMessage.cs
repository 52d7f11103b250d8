/*
 * The button the player pressed in a server dialog and the text entered.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Holds three optional strings with IDs 1, 2 and 3. Each setter raises its __isset flag, and Read
/// assigns through the setters. Write sends a string only when it is flagged and non-null, in ID
/// order.
/// </summary>
[System.SerializableAttribute]
public class DialogResultMessage : TBase
{
  private string _slug;
  private string _button;
  private string _text_field;

  public DialogResultMessage() {
  }

  public string Slug
  {
    get
    {
      return _slug;
    }
    set
    {
      __isset.slug = true;
      this._slug = value;
    }
  }

  public string Button
  {
    get
    {
      return _button;
    }
    set
    {
      __isset.button = true;
      this._button = value;
    }
  }

  public string Text_field
  {
    get
    {
      return _text_field;
    }
    set
    {
      __isset.text_field = true;
      this._text_field = value;
    }
  }

  /// <summary>
  /// Flags are false on a new instance and nothing in this class clears them, so reusing an
  /// instance for Read keeps flags from earlier assignments.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool slug;
    public bool button;
    public bool text_field;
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
      // Every field must arrive as UTF8. Any other type for IDs 1 to 3 is skipped, as is any other
      // ID, so the matching property keeps its prior value.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.UTF8) {
            Slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Button = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            Text_field = iprot.ReadString();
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
    TStruct struc = new TStruct("DialogResultMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Slug != null && __isset.slug) {
      field.Name = "slug";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Slug);
      oprot.WriteFieldEnd();
    }
    if (Button != null && __isset.button) {
      field.Name = "button";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Button);
      oprot.WriteFieldEnd();
    }
    // An empty string is non-null and is sent, while null is left out. Null and empty text
    // therefore reach the other side differently: as an absent field versus a zero-length string.
    if (Text_field != null && __isset.text_field) {
      field.Name = "text_field";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Text_field);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Null strings append nothing, so a missing Button prints as "Button: " with an empty value.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("DialogResultMessage(");
    sb.Append("Slug: ");
    sb.Append(Slug);
    sb.Append(",Button: ");
    sb.Append(Button);
    sb.Append(",Text_field: ");
    sb.Append(Text_field);
    sb.Append(")");
    return sb.ToString();
  }

}
