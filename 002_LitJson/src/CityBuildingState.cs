/*
 * The state of one city building: what it is, its build or production timers, requirements and
 * products.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A Thrift struct describing one city building, with 25 optional fields numbered 1 to 25 on the
/// wire. Each value sits in a private backing field, and every property setter also raises the
/// matching flag in __isset. Write checks those flags to decide which fields to emit. Read fills
/// values through the setters, so anything it decodes is flagged too. Fields never assigned keep
/// their defaults of 0, false or null.
/// </summary>
[System.SerializableAttribute]
public class CityBuildingState : TBase
{
  /// <summary>
  /// Used by Write only when __isset.slug is true and the string is non-null; it travels as UTF8
  /// with field id 1.
  /// </summary>
  private string _slug;
  /// <summary>
  /// State and Prev_state share one encoding: an I32 cast to and from the enum in Read and Write.
  /// </summary>
  private CITYBUILDING_STATE _state;
  /// <summary>
  /// The code treats each element as an opaque string. No JSON parsing happens in this class, and
  /// the same holds for the other Json_ lists.
  /// </summary>
  private List<string> _json_speedup_requirements;
  /// <summary>
  /// Time_left and Time_all are separate I64 fields, ids 4 and 5. This class stores them as given
  /// and never checks one against the other.
  /// </summary>
  private long _time_left;
  private long _time_all;
  /// <summary>
  /// Field id 6 here, whereas the request messages carry their building id as field 1.
  /// </summary>
  private long _building_id;
  private List<string> _floors_slugs;
  private int _layer;
  private List<string> _json_products;
  private List<string> _json_requirements;
  /// <summary>
  /// The default is false, so only __isset.is_gang tells an unset value apart from an explicit
  /// false.
  /// </summary>
  private bool _is_gang;
  private CITYBUILDING_STATE _prev_state;
  private List<string> _boost_items;
  /// <summary>
  /// Unlike the string lists, each element is a nested CityItemDesc struct that reads and writes
  /// itself.
  /// </summary>
  private List<CityItemDesc> _boost_options;
  /// <summary>
  /// Taking_time and Upgrading_time are I64, while the producing and storage values are I32.
  /// Changing a C# type here also means changing the matching TType checks in Read and Write, or
  /// incoming values will be skipped.
  /// </summary>
  private long _taking_time;
  private int _producing_time;
  private List<string> _json_products_next;
  private int _producing_time_next;
  private List<string> _json_instant_requirements;
  private List<string> _json_products_max;
  private int _producing_time_max;
  private int _storage_times_max;
  private int _storage_times_next;
  private int _storage_times;
  private long _upgrading_time;

  public CityBuildingState() {
  }

  public string Slug
  {
    get
    {
      return _slug;
    }
    set
    {
      // Every setter in this class follows this pattern: flag first, then value. Setting a
      // property is therefore the only normal way to make a field eligible for Write.
      __isset.slug = true;
      this._slug = value;
    }
  }

  public CITYBUILDING_STATE State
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

  public List<string> Json_speedup_requirements
  {
    get
    {
      // The getter hands out the stored list itself. Adding to it changes what Write will send
      // without touching the flag. A list that was never assigned comes back as null.
      return _json_speedup_requirements;
    }
    set
    {
      // Assigning null still raises the flag, but Write also checks for null, so the field is
      // simply omitted. The other list, string and struct properties behave the same way.
      __isset.json_speedup_requirements = true;
      this._json_speedup_requirements = value;
    }
  }

  public long Time_left
  {
    get
    {
      return _time_left;
    }
    set
    {
      __isset.time_left = true;
      this._time_left = value;
    }
  }

  public long Time_all
  {
    get
    {
      return _time_all;
    }
    set
    {
      __isset.time_all = true;
      this._time_all = value;
    }
  }

  public long Building_id
  {
    get
    {
      return _building_id;
    }
    set
    {
      __isset.building_id = true;
      this._building_id = value;
    }
  }

  public List<string> Floors_slugs
  {
    get
    {
      return _floors_slugs;
    }
    set
    {
      __isset.floors_slugs = true;
      this._floors_slugs = value;
    }
  }

  public int Layer
  {
    get
    {
      return _layer;
    }
    set
    {
      __isset.layer = true;
      this._layer = value;
    }
  }

  public List<string> Json_products
  {
    get
    {
      return _json_products;
    }
    set
    {
      __isset.json_products = true;
      this._json_products = value;
    }
  }

  public List<string> Json_requirements
  {
    get
    {
      return _json_requirements;
    }
    set
    {
      __isset.json_requirements = true;
      this._json_requirements = value;
    }
  }

  public bool Is_gang
  {
    get
    {
      return _is_gang;
    }
    set
    {
      __isset.is_gang = true;
      this._is_gang = value;
    }
  }

  public CITYBUILDING_STATE Prev_state
  {
    get
    {
      return _prev_state;
    }
    set
    {
      __isset.prev_state = true;
      this._prev_state = value;
    }
  }

  public List<string> Boost_items
  {
    get
    {
      return _boost_items;
    }
    set
    {
      __isset.boost_items = true;
      this._boost_items = value;
    }
  }

  public List<CityItemDesc> Boost_options
  {
    get
    {
      return _boost_options;
    }
    set
    {
      __isset.boost_options = true;
      this._boost_options = value;
    }
  }

  public long Taking_time
  {
    get
    {
      return _taking_time;
    }
    set
    {
      __isset.taking_time = true;
      this._taking_time = value;
    }
  }

  public int Producing_time
  {
    get
    {
      return _producing_time;
    }
    set
    {
      __isset.producing_time = true;
      this._producing_time = value;
    }
  }

  public List<string> Json_products_next
  {
    get
    {
      return _json_products_next;
    }
    set
    {
      __isset.json_products_next = true;
      this._json_products_next = value;
    }
  }

  public int Producing_time_next
  {
    get
    {
      return _producing_time_next;
    }
    set
    {
      __isset.producing_time_next = true;
      this._producing_time_next = value;
    }
  }

  public List<string> Json_instant_requirements
  {
    get
    {
      return _json_instant_requirements;
    }
    set
    {
      __isset.json_instant_requirements = true;
      this._json_instant_requirements = value;
    }
  }

  public List<string> Json_products_max
  {
    get
    {
      return _json_products_max;
    }
    set
    {
      __isset.json_products_max = true;
      this._json_products_max = value;
    }
  }

  public int Producing_time_max
  {
    get
    {
      return _producing_time_max;
    }
    set
    {
      __isset.producing_time_max = true;
      this._producing_time_max = value;
    }
  }

  public int Storage_times_max
  {
    get
    {
      return _storage_times_max;
    }
    set
    {
      __isset.storage_times_max = true;
      this._storage_times_max = value;
    }
  }

  public int Storage_times_next
  {
    get
    {
      return _storage_times_next;
    }
    set
    {
      __isset.storage_times_next = true;
      this._storage_times_next = value;
    }
  }

  public int Storage_times
  {
    get
    {
      return _storage_times;
    }
    set
    {
      __isset.storage_times = true;
      this._storage_times = value;
    }
  }

  public long Upgrading_time
  {
    get
    {
      return _upgrading_time;
    }
    set
    {
      __isset.upgrading_time = true;
      this._upgrading_time = value;
    }
  }

  /// <summary>
  /// A public value-type field, so a new instance starts with all 25 flags false. Code may clear a
  /// flag directly to keep a field out of Write without changing its stored value.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool slug;
    public bool state;
    public bool json_speedup_requirements;
    public bool time_left;
    public bool time_all;
    public bool building_id;
    public bool floors_slugs;
    public bool layer;
    public bool json_products;
    public bool json_requirements;
    public bool is_gang;
    public bool prev_state;
    public bool boost_items;
    public bool boost_options;
    public bool taking_time;
    public bool producing_time;
    public bool json_products_next;
    public bool producing_time_next;
    public bool json_instant_requirements;
    public bool json_products_max;
    public bool producing_time_max;
    public bool storage_times_max;
    public bool storage_times_next;
    public bool storage_times;
    public bool upgrading_time;
  }

  /// <summary>
  /// Decodes fields in whatever order they arrive until the Stop marker. Ids 1 to 25 with the
  /// expected type are stored through the setters. A wrong type or an unknown id is passed to
  /// TProtocolUtil.Skip, which consumes the whole value so the stream stays aligned. Nothing is
  /// cleared first, so reading into a used instance merges: a field absent from the input keeps its
  /// earlier value and flag.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      field = iprot.ReadFieldBegin();
      // The Stop marker ends the loop, and ReadStructEnd then closes the struct. No field read
      // follows it.
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          // If field 1 arrives as, say, I32 instead of UTF8, it is skipped. Slug then keeps its
          // prior value and flag.
          if (field.Type == TType.UTF8) {
            Slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            // The cast accepts any 32-bit value, including one that matches no named member of
            // CITYBUILDING_STATE.
            State = (CITYBUILDING_STATE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.List) {
            {
              // A fresh list is made for each occurrence of field 3. If the field appeared twice,
              // the second list would replace the first rather than extend it.
              Json_speedup_requirements = new List<string>();
              // The list header gives the element count, and the loop reads exactly that many
              // strings. The element type in the header is not compared with UTF8. A count of 0
              // yields an empty non-null list, which Write would send back as an empty list.
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3;
                _elem3 = iprot.ReadString();
                Json_speedup_requirements.Add(_elem3);
              }
              // Pairs with ReadListBegin; the protocol expects this call before the field is
              // closed.
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I64) {
            Time_left = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I64) {
            Time_all = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I64) {
            Building_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.List) {
            {
              Floors_slugs = new List<string>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                string _elem6;
                _elem6 = iprot.ReadString();
                Floors_slugs.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.I32) {
            // Layer is decoded only as I32. An I64 under id 8 would be skipped and Layer left
            // unchanged.
            Layer = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.List) {
            {
              Json_products = new List<string>();
              TList _list7 = iprot.ReadListBegin();
              for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
              {
                string _elem9;
                _elem9 = iprot.ReadString();
                Json_products.Add(_elem9);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.List) {
            {
              Json_requirements = new List<string>();
              TList _list10 = iprot.ReadListBegin();
              for( int _i11 = 0; _i11 < _list10.Count; ++_i11)
              {
                string _elem12;
                _elem12 = iprot.ReadString();
                Json_requirements.Add(_elem12);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.Bool) {
            // A bool read this way raises __isset.is_gang, so a received false is kept distinct
            // from "not sent".
            Is_gang = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.I32) {
            Prev_state = (CITYBUILDING_STATE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.List) {
            {
              Boost_items = new List<string>();
              TList _list13 = iprot.ReadListBegin();
              for( int _i14 = 0; _i14 < _list13.Count; ++_i14)
              {
                string _elem15;
                _elem15 = iprot.ReadString();
                Boost_items.Add(_elem15);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 14:
          if (field.Type == TType.List) {
            {
              // Replaces any previous Boost_options list with a new one, as the string lists do.
              Boost_options = new List<CityItemDesc>();
              TList _list16 = iprot.ReadListBegin();
              for( int _i17 = 0; _i17 < _list16.Count; ++_i17)
              {
                CityItemDesc _elem18;
                // Each element gets its own CityItemDesc. Its Read consumes one nested struct up
                // to its stop marker, so the next iteration starts at the following element.
                _elem18 = new CityItemDesc();
                _elem18.Read(iprot);
                Boost_options.Add(_elem18);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 15:
          if (field.Type == TType.I64) {
            Taking_time = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 16:
          if (field.Type == TType.I32) {
            Producing_time = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 17:
          if (field.Type == TType.List) {
            {
              Json_products_next = new List<string>();
              TList _list19 = iprot.ReadListBegin();
              for( int _i20 = 0; _i20 < _list19.Count; ++_i20)
              {
                string _elem21;
                _elem21 = iprot.ReadString();
                Json_products_next.Add(_elem21);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 18:
          if (field.Type == TType.I32) {
            Producing_time_next = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 19:
          if (field.Type == TType.List) {
            {
              Json_instant_requirements = new List<string>();
              TList _list22 = iprot.ReadListBegin();
              for( int _i23 = 0; _i23 < _list22.Count; ++_i23)
              {
                string _elem24;
                _elem24 = iprot.ReadString();
                Json_instant_requirements.Add(_elem24);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 20:
          if (field.Type == TType.List) {
            {
              Json_products_max = new List<string>();
              TList _list25 = iprot.ReadListBegin();
              for( int _i26 = 0; _i26 < _list25.Count; ++_i26)
              {
                string _elem27;
                _elem27 = iprot.ReadString();
                Json_products_max.Add(_elem27);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 21:
          if (field.Type == TType.I32) {
            Producing_time_max = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 22:
          if (field.Type == TType.I32) {
            Storage_times_max = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 23:
          if (field.Type == TType.I32) {
            Storage_times_next = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 24:
          if (field.Type == TType.I32) {
            Storage_times = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 25:
          if (field.Type == TType.I64) {
            Upgrading_time = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Ids outside 1 to 25 are skipped, so input carrying extra fields still decodes.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Called after every field, skipped ones included, so each ReadFieldBegin is paired with an
      // end.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Emits flagged fields in id order 1 to 25, then a stop marker. Value-typed fields need only
  /// their flag; string, list and struct fields must also be non-null. Example: a new instance with
  /// only Building_id = 7 set writes one I64 field with id 6, then the stop marker.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("CityBuildingState");
    oprot.WriteStructBegin(struc);
    // One TField is reused for every field. Name, Type and ID are all overwritten before each
    // WriteFieldBegin, so nothing carries over from the field written before.
    TField field = new TField();
    if (Slug != null && __isset.slug) {
      field.Name = "slug";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Slug);
      oprot.WriteFieldEnd();
    }
    if (__isset.state) {
      field.Name = "state";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      // Mirrors the cast in Read: the enum goes out as its underlying int.
      oprot.WriteI32((int)State);
      oprot.WriteFieldEnd();
    }
    if (Json_speedup_requirements != null && __isset.json_speedup_requirements) {
      field.Name = "json_speedup_requirements";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The count in the header is taken from the list at this moment, and the loop must write
        // exactly that many strings. Changing the list during the foreach throws
        // InvalidOperationException.
        oprot.WriteListBegin(new TList(TType.UTF8, Json_speedup_requirements.Count));
        foreach (string _iter28 in Json_speedup_requirements)
        {
          oprot.WriteString(_iter28);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.time_left) {
      field.Name = "time_left";
      field.Type = TType.I64;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Time_left);
      oprot.WriteFieldEnd();
    }
    if (__isset.time_all) {
      field.Name = "time_all";
      field.Type = TType.I64;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Time_all);
      oprot.WriteFieldEnd();
    }
    if (__isset.building_id) {
      field.Name = "building_id";
      field.Type = TType.I64;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Building_id);
      oprot.WriteFieldEnd();
    }
    if (Floors_slugs != null && __isset.floors_slugs) {
      field.Name = "floors_slugs";
      field.Type = TType.List;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.UTF8, Floors_slugs.Count));
        foreach (string _iter29 in Floors_slugs)
        {
          oprot.WriteString(_iter29);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.layer) {
      field.Name = "layer";
      field.Type = TType.I32;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Layer);
      oprot.WriteFieldEnd();
    }
    if (Json_products != null && __isset.json_products) {
      field.Name = "json_products";
      field.Type = TType.List;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.UTF8, Json_products.Count));
        foreach (string _iter30 in Json_products)
        {
          oprot.WriteString(_iter30);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Json_requirements != null && __isset.json_requirements) {
      field.Name = "json_requirements";
      field.Type = TType.List;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.UTF8, Json_requirements.Count));
        foreach (string _iter31 in Json_requirements)
        {
          oprot.WriteString(_iter31);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.is_gang) {
      field.Name = "is_gang";
      field.Type = TType.Bool;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_gang);
      oprot.WriteFieldEnd();
    }
    if (__isset.prev_state) {
      field.Name = "prev_state";
      field.Type = TType.I32;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Prev_state);
      oprot.WriteFieldEnd();
    }
    if (Boost_items != null && __isset.boost_items) {
      field.Name = "boost_items";
      field.Type = TType.List;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.UTF8, Boost_items.Count));
        foreach (string _iter32 in Boost_items)
        {
          oprot.WriteString(_iter32);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Boost_options != null && __isset.boost_options) {
      field.Name = "boost_options";
      field.Type = TType.List;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      {
        // The element type is Struct, telling the reader that every element is a nested struct.
        // Each CityItemDesc then writes its own fields and stop marker.
        oprot.WriteListBegin(new TList(TType.Struct, Boost_options.Count));
        foreach (CityItemDesc _iter33 in Boost_options)
        {
          _iter33.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.taking_time) {
      field.Name = "taking_time";
      field.Type = TType.I64;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Taking_time);
      oprot.WriteFieldEnd();
    }
    if (__isset.producing_time) {
      field.Name = "producing_time";
      field.Type = TType.I32;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Producing_time);
      oprot.WriteFieldEnd();
    }
    if (Json_products_next != null && __isset.json_products_next) {
      field.Name = "json_products_next";
      field.Type = TType.List;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.UTF8, Json_products_next.Count));
        foreach (string _iter34 in Json_products_next)
        {
          oprot.WriteString(_iter34);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.producing_time_next) {
      field.Name = "producing_time_next";
      field.Type = TType.I32;
      field.ID = 18;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Producing_time_next);
      oprot.WriteFieldEnd();
    }
    if (Json_instant_requirements != null && __isset.json_instant_requirements) {
      field.Name = "json_instant_requirements";
      field.Type = TType.List;
      field.ID = 19;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.UTF8, Json_instant_requirements.Count));
        foreach (string _iter35 in Json_instant_requirements)
        {
          oprot.WriteString(_iter35);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Json_products_max != null && __isset.json_products_max) {
      field.Name = "json_products_max";
      field.Type = TType.List;
      field.ID = 20;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.UTF8, Json_products_max.Count));
        foreach (string _iter36 in Json_products_max)
        {
          oprot.WriteString(_iter36);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.producing_time_max) {
      field.Name = "producing_time_max";
      field.Type = TType.I32;
      field.ID = 21;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Producing_time_max);
      oprot.WriteFieldEnd();
    }
    if (__isset.storage_times_max) {
      field.Name = "storage_times_max";
      field.Type = TType.I32;
      field.ID = 22;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Storage_times_max);
      oprot.WriteFieldEnd();
    }
    if (__isset.storage_times_next) {
      field.Name = "storage_times_next";
      field.Type = TType.I32;
      field.ID = 23;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Storage_times_next);
      oprot.WriteFieldEnd();
    }
    if (__isset.storage_times) {
      field.Name = "storage_times";
      field.Type = TType.I32;
      field.ID = 24;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Storage_times);
      oprot.WriteFieldEnd();
    }
    if (__isset.upgrading_time) {
      field.Name = "upgrading_time";
      field.Type = TType.I64;
      field.ID = 25;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Upgrading_time);
      oprot.WriteFieldEnd();
    }
    // This stop marker is what ends Read's loop on the receiving side.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Lists all 25 values regardless of their flags, so unset ones appear as defaults such as
  /// "Time_left: 0". Lists go through StringBuilder.Append(object), which for List&lt;T&gt; prints
  /// the type name rather than the elements. Null references append nothing, and enums print by
  /// member name when the value has one.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("CityBuildingState(");
    sb.Append("Slug: ");
    sb.Append(Slug);
    sb.Append(",State: ");
    sb.Append(State);
    sb.Append(",Json_speedup_requirements: ");
    sb.Append(Json_speedup_requirements);
    sb.Append(",Time_left: ");
    sb.Append(Time_left);
    sb.Append(",Time_all: ");
    sb.Append(Time_all);
    sb.Append(",Building_id: ");
    sb.Append(Building_id);
    sb.Append(",Floors_slugs: ");
    sb.Append(Floors_slugs);
    sb.Append(",Layer: ");
    sb.Append(Layer);
    sb.Append(",Json_products: ");
    sb.Append(Json_products);
    sb.Append(",Json_requirements: ");
    sb.Append(Json_requirements);
    sb.Append(",Is_gang: ");
    sb.Append(Is_gang);
    sb.Append(",Prev_state: ");
    sb.Append(Prev_state);
    sb.Append(",Boost_items: ");
    sb.Append(Boost_items);
    sb.Append(",Boost_options: ");
    sb.Append(Boost_options);
    sb.Append(",Taking_time: ");
    sb.Append(Taking_time);
    sb.Append(",Producing_time: ");
    sb.Append(Producing_time);
    sb.Append(",Json_products_next: ");
    sb.Append(Json_products_next);
    sb.Append(",Producing_time_next: ");
    sb.Append(Producing_time_next);
    sb.Append(",Json_instant_requirements: ");
    sb.Append(Json_instant_requirements);
    sb.Append(",Json_products_max: ");
    sb.Append(Json_products_max);
    sb.Append(",Producing_time_max: ");
    sb.Append(Producing_time_max);
    sb.Append(",Storage_times_max: ");
    sb.Append(Storage_times_max);
    sb.Append(",Storage_times_next: ");
    sb.Append(Storage_times_next);
    sb.Append(",Storage_times: ");
    sb.Append(Storage_times);
    sb.Append(",Upgrading_time: ");
    sb.Append(Upgrading_time);
    sb.Append(")");
    return sb.ToString();
  }

}
