/*
 * A dialog the server asks the client to show: texts, buttons and their actions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Thirteen optional fields, IDs 1 to 13. Most are UTF8 strings. The rest are one Bool (6), an enum
/// sent as I32 (7), a nested TTextField struct (10) and a list of strings (11).
/// </summary>
[System.SerializableAttribute]
public class TDialog : TBase
{
  private string _title;
  private string _desc;
  private string _no_slug;
  private string _no_btn;
  private string _no_action;
  private bool _show_now;
  /// <summary>
  /// Stored as the TDIALOG_STYLE enum, but carried on the wire as an I32.
  /// </summary>
  private TDIALOG_STYLE _button_layout;
  private string _slug;
  private string _yes_btn;
  /// <summary>
  /// A nested struct that stays null until it is assigned or read. Write omits it while it is null.
  /// </summary>
  private TTextField _text_field;
  /// <summary>
  /// An ordered list of strings; the order in which they are read is the order in which they are
  /// written.
  /// </summary>
  private List<string> _items;
  private string _yes_action;
  private string _yes_slug;

  public TDialog() {
  }

  public string Title
  {
    get
    {
      return _title;
    }
    set
    {
      __isset.title = true;
      this._title = value;
    }
  }

  public string Desc
  {
    get
    {
      return _desc;
    }
    set
    {
      __isset.desc = true;
      this._desc = value;
    }
  }

  public string No_slug
  {
    get
    {
      return _no_slug;
    }
    set
    {
      __isset.no_slug = true;
      this._no_slug = value;
    }
  }

  public string No_btn
  {
    get
    {
      return _no_btn;
    }
    set
    {
      __isset.no_btn = true;
      this._no_btn = value;
    }
  }

  public string No_action
  {
    get
    {
      return _no_action;
    }
    set
    {
      __isset.no_action = true;
      this._no_action = value;
    }
  }

  public bool Show_now
  {
    get
    {
      return _show_now;
    }
    set
    {
      __isset.show_now = true;
      this._show_now = value;
    }
  }

  public TDIALOG_STYLE Button_layout
  {
    get
    {
      return _button_layout;
    }
    set
    {
      __isset.button_layout = true;
      this._button_layout = value;
    }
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

  public string Yes_btn
  {
    get
    {
      return _yes_btn;
    }
    set
    {
      __isset.yes_btn = true;
      this._yes_btn = value;
    }
  }

  public TTextField Text_field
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

  public List<string> Items
  {
    get
    {
      return _items;
    }
    set
    {
      __isset.items = true;
      this._items = value;
    }
  }

  public string Yes_action
  {
    get
    {
      return _yes_action;
    }
    set
    {
      __isset.yes_action = true;
      this._yes_action = value;
    }
  }

  public string Yes_slug
  {
    get
    {
      return _yes_slug;
    }
    set
    {
      __isset.yes_slug = true;
      this._yes_slug = value;
    }
  }

  /// <summary>
  /// Thirteen presence flags. In Write, only Show_now and Button_layout are gated on the flag
  /// alone; every other field also needs a non-null value.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool title;
    public bool desc;
    public bool no_slug;
    public bool no_btn;
    public bool no_action;
    public bool show_now;
    public bool button_layout;
    public bool slug;
    public bool yes_btn;
    public bool text_field;
    public bool items;
    public bool yes_action;
    public bool yes_slug;
  }

  /// <summary>
  /// Reads fields until the Stop marker. Each ID is accepted only with its expected wire type, and
  /// any other combination is skipped. Fields that are absent from the input keep their prior
  /// values and flags.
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
            Title = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Desc = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            No_slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.UTF8) {
            No_btn = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.UTF8) {
            No_action = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.Bool) {
            Show_now = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            // A C# enum cast does not check the range, so any int read here is stored as it is.
            // For example, 99 stays 99 even if TDIALOG_STYLE has no member with that value.
            Button_layout = (TDIALOG_STYLE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.UTF8) {
            Slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.UTF8) {
            Yes_btn = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.Struct) {
            // A new TTextField is created and fills itself from iprot. It replaces any earlier
            // Text_field rather than merging with it.
            Text_field = new TTextField();
            Text_field.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.List) {
            {
              // Strings are read one by one up to the count in the header. A count of 0 yields an
              // empty list, not null.
              Items = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3;
                _elem3 = iprot.ReadString();
                Items.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.UTF8) {
            Yes_action = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.UTF8) {
            Yes_slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          // Unknown IDs, for example 14, are skipped together with their whole value, whatever its
          // type, so the remaining fields still parse.
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes the flagged fields in ascending ID order, then the Stop marker. Each field sits between
  /// its begin and end markers, and any nested struct or list writes its own contents in between.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TDialog");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Title != null && __isset.title) {
      field.Name = "title";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Title);
      oprot.WriteFieldEnd();
    }
    if (Desc != null && __isset.desc) {
      field.Name = "desc";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Desc);
      oprot.WriteFieldEnd();
    }
    if (No_slug != null && __isset.no_slug) {
      field.Name = "no_slug";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(No_slug);
      oprot.WriteFieldEnd();
    }
    if (No_btn != null && __isset.no_btn) {
      field.Name = "no_btn";
      field.Type = TType.UTF8;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(No_btn);
      oprot.WriteFieldEnd();
    }
    if (No_action != null && __isset.no_action) {
      field.Name = "no_action";
      field.Type = TType.UTF8;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(No_action);
      oprot.WriteFieldEnd();
    }
    // Show_now is a bool, so only its flag decides. An explicit Show_now = false still produces
    // field 6.
    if (__isset.show_now) {
      field.Name = "show_now";
      field.Type = TType.Bool;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Show_now);
      oprot.WriteFieldEnd();
    }
    if (__isset.button_layout) {
      field.Name = "button_layout";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      // The enum is written as its underlying int, which is the inverse of the cast in Read.
      oprot.WriteI32((int)Button_layout);
      oprot.WriteFieldEnd();
    }
    if (Slug != null && __isset.slug) {
      field.Name = "slug";
      field.Type = TType.UTF8;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Slug);
      oprot.WriteFieldEnd();
    }
    if (Yes_btn != null && __isset.yes_btn) {
      field.Name = "yes_btn";
      field.Type = TType.UTF8;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Yes_btn);
      oprot.WriteFieldEnd();
    }
    // Text_field writes itself as a nested struct, ending with its own Stop marker, between this
    // field's begin and end markers.
    if (Text_field != null && __isset.text_field) {
      field.Name = "text_field";
      field.Type = TType.Struct;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      Text_field.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Items != null && __isset.items) {
      field.Name = "items";
      field.Type = TType.List;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      {
        // The header gives the element type UTF8 and the count. For example, Items holding A and B
        // writes (UTF8, 2) followed by two strings.
        oprot.WriteListBegin(new TList(TType.UTF8, Items.Count));
        foreach (string _iter4 in Items)
        {
          oprot.WriteString(_iter4);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Yes_action != null && __isset.yes_action) {
      field.Name = "yes_action";
      field.Type = TType.UTF8;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Yes_action);
      oprot.WriteFieldEnd();
    }
    if (Yes_slug != null && __isset.yes_slug) {
      field.Name = "yes_slug";
      field.Type = TType.UTF8;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Yes_slug);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("TDialog(");
    sb.Append("Title: ");
    sb.Append(Title);
    sb.Append(",Desc: ");
    sb.Append(Desc);
    sb.Append(",No_slug: ");
    sb.Append(No_slug);
    sb.Append(",No_btn: ");
    sb.Append(No_btn);
    sb.Append(",No_action: ");
    sb.Append(No_action);
    sb.Append(",Show_now: ");
    sb.Append(Show_now);
    sb.Append(",Button_layout: ");
    // Appending the enum gives its member name, or the plain number if no member matches.
    sb.Append(Button_layout);
    sb.Append(",Slug: ");
    sb.Append(Slug);
    sb.Append(",Yes_btn: ");
    sb.Append(Yes_btn);
    sb.Append(",Text_field: ");
    // Text_field is checked for null because calling ToString on a null reference throws. The
    // string properties need no check, since a null string appends nothing.
    sb.Append(Text_field== null ? "<null>" : Text_field.ToString());
    sb.Append(",Items: ");
    sb.Append(Items);
    sb.Append(",Yes_action: ");
    sb.Append(Yes_action);
    sb.Append(",Yes_slug: ");
    sb.Append(Yes_slug);
    sb.Append(")");
    return sb.ToString();
  }

}
