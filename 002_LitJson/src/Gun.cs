/*
 * A weapon's description and duel statistics (damage, accuracy, reload, recoil).
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class Gun : TBase
{
  /// <summary>
  /// Slug and Default_slug are the two string fields, IDs 1 and 3. Each is written only when it is
  /// non-null and flagged.
  /// </summary>
  private string _slug;
  /// <summary>
  /// Sent as an I32 and cast back on read. Its default before assignment is the enum's zero value.
  /// </summary>
  private WEAPON_TYPE _weapon_type;
  private string _default_slug;
  /// <summary>
  /// Integer stats such as Price and Required_level are 32-bit and signed. Nothing here rejects
  /// negative values.
  /// </summary>
  private int _price;
  private int _required_level;
  /// <summary>
  /// The double fields (IDs 6, 8, 13–15, 18–20, 23, 24 and 29) travel as 64-bit floats, and none of
  /// them is range-checked in this class.
  /// </summary>
  private double _weight;
  /// <summary>
  /// Is_auto_shoot and Show_acc_circle (IDs 7 and 27) are the only bool fields. Unassigned, they
  /// read as false but are not written.
  /// </summary>
  private bool _is_auto_shoot;
  private double _shoot_interval;
  private int _bullet_count;
  private int _bullets_per_shoot;
  private int _pellets_per_bullet;
  private int _pellet_spread_radius;
  private double _bullet_reload_duration;
  private double _damage_shoot;
  private double _damage_head_shoot;
  private int _acc_radius_min;
  private int _acc_radius_max;
  private double _acc_drop_shoot;
  private double _acc_drop_hit;
  private double _acc_drop_move;
  private int _acc_inc_v;
  /// <summary>
  /// The only nested struct, ID 22. It is a reference, so a null value is never written even when
  /// flagged.
  /// </summary>
  private TVector _recoil_throw_up_vector;
  private double _recoil_throw_up_duration;
  private double _recoil_throw_up_recover_duration;
  private int _recoil_viewport_shake;
  private int _recoil_viewport_shakeDuration;
  private bool _show_acc_circle;
  private int _acc_radius_interference_max;
  private double _acc_circle_alpha;
  /// <summary>
  /// Raw bytes under ID 30. The setter stores the caller's array reference, so later changes to
  /// that array show up in the next Write and in this object.
  /// </summary>
  private byte[] _effects;

  /// <summary>
  /// Leaves every value at its default and every flag false, so Write on a new Gun emits only the
  /// stop marker.
  /// </summary>
  public Gun() {
  }

  public string Slug
  {
    get
    {
      return _slug;
    }
    set
    {
      // Every setter in this class follows this pattern: raise the flag, then store. Writing the
      // backing field directly would bypass the flag and keep the value off the wire.
      __isset.slug = true;
      this._slug = value;
    }
  }

  public WEAPON_TYPE Weapon_type
  {
    get
    {
      return _weapon_type;
    }
    set
    {
      __isset.weapon_type = true;
      // Any int cast to WEAPON_TYPE is accepted here, defined member or not.
      this._weapon_type = value;
    }
  }

  public string Default_slug
  {
    get
    {
      return _default_slug;
    }
    set
    {
      __isset.default_slug = true;
      this._default_slug = value;
    }
  }

  public int Price
  {
    get
    {
      return _price;
    }
    set
    {
      __isset.price = true;
      // Flagged even for 0. For example, Price = 0 makes Write send field 4 with value 0, while an
      // unassigned Price is left out entirely.
      this._price = value;
    }
  }

  public int Required_level
  {
    get
    {
      return _required_level;
    }
    set
    {
      __isset.required_level = true;
      this._required_level = value;
    }
  }

  public double Weight
  {
    get
    {
      return _weight;
    }
    set
    {
      __isset.weight = true;
      this._weight = value;
    }
  }

  public bool Is_auto_shoot
  {
    get
    {
      return _is_auto_shoot;
    }
    set
    {
      __isset.is_auto_shoot = true;
      this._is_auto_shoot = value;
    }
  }

  public double Shoot_interval
  {
    get
    {
      return _shoot_interval;
    }
    set
    {
      __isset.shoot_interval = true;
      // Plain store with no check. A negative or NaN interval passes through unchanged to the
      // wire.
      this._shoot_interval = value;
    }
  }

  public int Bullet_count
  {
    get
    {
      return _bullet_count;
    }
    set
    {
      __isset.bullet_count = true;
      this._bullet_count = value;
    }
  }

  public int Bullets_per_shoot
  {
    get
    {
      return _bullets_per_shoot;
    }
    set
    {
      __isset.bullets_per_shoot = true;
      this._bullets_per_shoot = value;
    }
  }

  public int Pellets_per_bullet
  {
    get
    {
      return _pellets_per_bullet;
    }
    set
    {
      __isset.pellets_per_bullet = true;
      this._pellets_per_bullet = value;
    }
  }

  public int Pellet_spread_radius
  {
    get
    {
      return _pellet_spread_radius;
    }
    set
    {
      __isset.pellet_spread_radius = true;
      this._pellet_spread_radius = value;
    }
  }

  public double Bullet_reload_duration
  {
    get
    {
      return _bullet_reload_duration;
    }
    set
    {
      __isset.bullet_reload_duration = true;
      this._bullet_reload_duration = value;
    }
  }

  public double Damage_shoot
  {
    get
    {
      return _damage_shoot;
    }
    set
    {
      __isset.damage_shoot = true;
      // Damage_shoot and Damage_head_shoot are independent doubles. Neither is derived from the
      // other here.
      this._damage_shoot = value;
    }
  }

  public double Damage_head_shoot
  {
    get
    {
      return _damage_head_shoot;
    }
    set
    {
      __isset.damage_head_shoot = true;
      this._damage_head_shoot = value;
    }
  }

  public int Acc_radius_min
  {
    get
    {
      return _acc_radius_min;
    }
    set
    {
      __isset.acc_radius_min = true;
      this._acc_radius_min = value;
    }
  }

  public int Acc_radius_max
  {
    get
    {
      return _acc_radius_max;
    }
    set
    {
      __isset.acc_radius_max = true;
      // Acc_radius_min and Acc_radius_max are stored separately, and nothing here enforces min ≤
      // max.
      this._acc_radius_max = value;
    }
  }

  public double Acc_drop_shoot
  {
    get
    {
      return _acc_drop_shoot;
    }
    set
    {
      __isset.acc_drop_shoot = true;
      this._acc_drop_shoot = value;
    }
  }

  public double Acc_drop_hit
  {
    get
    {
      return _acc_drop_hit;
    }
    set
    {
      __isset.acc_drop_hit = true;
      this._acc_drop_hit = value;
    }
  }

  public double Acc_drop_move
  {
    get
    {
      return _acc_drop_move;
    }
    set
    {
      __isset.acc_drop_move = true;
      this._acc_drop_move = value;
    }
  }

  public int Acc_inc_v
  {
    get
    {
      return _acc_inc_v;
    }
    set
    {
      __isset.acc_inc_v = true;
      this._acc_inc_v = value;
    }
  }

  public TVector Recoil_throw_up_vector
  {
    get
    {
      return _recoil_throw_up_vector;
    }
    set
    {
      __isset.recoil_throw_up_vector = true;
      // The getter hands out the stored TVector itself. Mutating it changes this Gun's next Write
      // without touching any flag.
      this._recoil_throw_up_vector = value;
    }
  }

  public double Recoil_throw_up_duration
  {
    get
    {
      return _recoil_throw_up_duration;
    }
    set
    {
      __isset.recoil_throw_up_duration = true;
      this._recoil_throw_up_duration = value;
    }
  }

  public double Recoil_throw_up_recover_duration
  {
    get
    {
      return _recoil_throw_up_recover_duration;
    }
    set
    {
      __isset.recoil_throw_up_recover_duration = true;
      this._recoil_throw_up_recover_duration = value;
    }
  }

  public int Recoil_viewport_shake
  {
    get
    {
      return _recoil_viewport_shake;
    }
    set
    {
      __isset.recoil_viewport_shake = true;
      this._recoil_viewport_shake = value;
    }
  }

  public int Recoil_viewport_shakeDuration
  {
    get
    {
      return _recoil_viewport_shakeDuration;
    }
    set
    {
      __isset.recoil_viewport_shakeDuration = true;
      this._recoil_viewport_shakeDuration = value;
    }
  }

  public bool Show_acc_circle
  {
    get
    {
      return _show_acc_circle;
    }
    set
    {
      __isset.show_acc_circle = true;
      this._show_acc_circle = value;
    }
  }

  public int Acc_radius_interference_max
  {
    get
    {
      return _acc_radius_interference_max;
    }
    set
    {
      __isset.acc_radius_interference_max = true;
      this._acc_radius_interference_max = value;
    }
  }

  public double Acc_circle_alpha
  {
    get
    {
      return _acc_circle_alpha;
    }
    set
    {
      __isset.acc_circle_alpha = true;
      this._acc_circle_alpha = value;
    }
  }

  public byte[] Effects
  {
    get
    {
      return _effects;
    }
    set
    {
      __isset.effects = true;
      // Assigning null raises the flag, but Write's null check still omits field 30.
      this._effects = value;
    }
  }

  /// <summary>
  /// Public and mutable. A caller can clear a flag to drop a field from Write while keeping the
  /// value in memory.
  /// </summary>
  public Isset __isset;
  /// <summary>
  /// A value type, so copying __isset copies all 30 flags at once. They line up one to one with the
  /// properties above.
  /// </summary>
  [System.SerializableAttribute]
  public struct Isset {
    public bool slug;
    public bool weapon_type;
    public bool default_slug;
    public bool price;
    public bool required_level;
    public bool weight;
    public bool is_auto_shoot;
    public bool shoot_interval;
    public bool bullet_count;
    public bool bullets_per_shoot;
    public bool pellets_per_bullet;
    public bool pellet_spread_radius;
    public bool bullet_reload_duration;
    public bool damage_shoot;
    public bool damage_head_shoot;
    public bool acc_radius_min;
    public bool acc_radius_max;
    public bool acc_drop_shoot;
    public bool acc_drop_hit;
    public bool acc_drop_move;
    public bool acc_inc_v;
    public bool recoil_throw_up_vector;
    public bool recoil_throw_up_duration;
    public bool recoil_throw_up_recover_duration;
    public bool recoil_viewport_shake;
    public bool recoil_viewport_shakeDuration;
    public bool show_acc_circle;
    public bool acc_radius_interference_max;
    public bool acc_circle_alpha;
    public bool effects;
  }

  /// <summary>
  /// Every assignment goes through a property, so each field received is flagged. Fields missing
  /// from the input keep whatever this object held before, so a reused Gun can carry stale stats.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      // Each header gives the type and ID. The ID chooses the case below, and the type is checked
      // before any value is read.
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      // Dispatch is by ID, not position, so field order on the wire does not matter. A repeated ID
      // overwrites the earlier value.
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
          if (field.Type == TType.I32) {
            // The raw int is cast without validation. For example, 99 becomes (WEAPON_TYPE)99 even
            // when no member has that value.
            Weapon_type = (WEAPON_TYPE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            Default_slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            // For example, field 4 tagged I32 with value 250 sets Price to 250 and __isset.price
            // to true.
            Price = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Required_level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.Double) {
            Weight = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.Bool) {
            Is_auto_shoot = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.Double) {
            Shoot_interval = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.I32) {
            Bullet_count = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.I32) {
            Bullets_per_shoot = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.I32) {
            Pellets_per_bullet = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.I32) {
            Pellet_spread_radius = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.Double) {
            Bullet_reload_duration = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 14:
          if (field.Type == TType.Double) {
            Damage_shoot = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 15:
          if (field.Type == TType.Double) {
            Damage_head_shoot = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 16:
          if (field.Type == TType.I32) {
            Acc_radius_min = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 17:
          if (field.Type == TType.I32) {
            Acc_radius_max = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 18:
          if (field.Type == TType.Double) {
            Acc_drop_shoot = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 19:
          if (field.Type == TType.Double) {
            Acc_drop_hit = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 20:
          if (field.Type == TType.Double) {
            Acc_drop_move = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 21:
          if (field.Type == TType.I32) {
            Acc_inc_v = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 22:
          if (field.Type == TType.Struct) {
            // A new TVector is made for every field 22 and reads its own struct up to its stop
            // marker, so the outer loop resumes at the next Gun field.
            Recoil_throw_up_vector = new TVector();
            Recoil_throw_up_vector.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 23:
          if (field.Type == TType.Double) {
            Recoil_throw_up_duration = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 24:
          if (field.Type == TType.Double) {
            Recoil_throw_up_recover_duration = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 25:
          if (field.Type == TType.I32) {
            Recoil_viewport_shake = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 26:
          if (field.Type == TType.I32) {
            Recoil_viewport_shakeDuration = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 27:
          if (field.Type == TType.Bool) {
            Show_acc_circle = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 28:
          if (field.Type == TType.I32) {
            Acc_radius_interference_max = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 29:
          if (field.Type == TType.Double) {
            Acc_circle_alpha = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 30:
          if (field.Type == TType.String) {
            // Binary data shares the String wire type, which is why this case checks TType.String
            // and calls ReadBinary.
            Effects = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // IDs above 30 or below 1 are skipped with their full value, so extra fields from the
        // sender do not break parsing.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Must be called after every field, skipped ones included, to keep the protocol's field
      // bookkeeping balanced.
      iprot.ReadFieldEnd();
    }
    // Read checks no flags afterward, so a Gun with only some of its 30 fields present is accepted
    // as is.
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Emits only flagged fields, in ascending ID order 1 to 30, then the stop marker. The names put
  /// into each TField are for the protocol's use, and readers here match on ID and type.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("Gun");
    oprot.WriteStructBegin(struc);
    // One TField is reused, and its name, type and ID are overwritten before each WriteFieldBegin.
    TField field = new TField();
    if (Slug != null && __isset.slug) {
      field.Name = "slug";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Slug);
      oprot.WriteFieldEnd();
    }
    // Value-type fields need only the flag, since they cannot be null.
    if (__isset.weapon_type) {
      field.Name = "weapon_type";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      // The enum goes out as its underlying int, so Read's cast restores the same number.
      oprot.WriteI32((int)Weapon_type);
      oprot.WriteFieldEnd();
    }
    if (Default_slug != null && __isset.default_slug) {
      field.Name = "default_slug";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Default_slug);
      oprot.WriteFieldEnd();
    }
    if (__isset.price) {
      field.Name = "price";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Price);
      oprot.WriteFieldEnd();
    }
    // If the flag is set, a Required_level of 0 is still sent.
    if (__isset.required_level) {
      field.Name = "required_level";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Required_level);
      oprot.WriteFieldEnd();
    }
    if (__isset.weight) {
      field.Name = "weight";
      field.Type = TType.Double;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Weight);
      oprot.WriteFieldEnd();
    }
    if (__isset.is_auto_shoot) {
      field.Name = "is_auto_shoot";
      field.Type = TType.Bool;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Is_auto_shoot);
      oprot.WriteFieldEnd();
    }
    if (__isset.shoot_interval) {
      field.Name = "shoot_interval";
      field.Type = TType.Double;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Shoot_interval);
      oprot.WriteFieldEnd();
    }
    if (__isset.bullet_count) {
      field.Name = "bullet_count";
      field.Type = TType.I32;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Bullet_count);
      oprot.WriteFieldEnd();
    }
    if (__isset.bullets_per_shoot) {
      field.Name = "bullets_per_shoot";
      field.Type = TType.I32;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Bullets_per_shoot);
      oprot.WriteFieldEnd();
    }
    if (__isset.pellets_per_bullet) {
      field.Name = "pellets_per_bullet";
      field.Type = TType.I32;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Pellets_per_bullet);
      oprot.WriteFieldEnd();
    }
    if (__isset.pellet_spread_radius) {
      field.Name = "pellet_spread_radius";
      field.Type = TType.I32;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Pellet_spread_radius);
      oprot.WriteFieldEnd();
    }
    if (__isset.bullet_reload_duration) {
      field.Name = "bullet_reload_duration";
      field.Type = TType.Double;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Bullet_reload_duration);
      oprot.WriteFieldEnd();
    }
    if (__isset.damage_shoot) {
      field.Name = "damage_shoot";
      field.Type = TType.Double;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Damage_shoot);
      oprot.WriteFieldEnd();
    }
    if (__isset.damage_head_shoot) {
      field.Name = "damage_head_shoot";
      field.Type = TType.Double;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Damage_head_shoot);
      oprot.WriteFieldEnd();
    }
    if (__isset.acc_radius_min) {
      field.Name = "acc_radius_min";
      field.Type = TType.I32;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Acc_radius_min);
      oprot.WriteFieldEnd();
    }
    if (__isset.acc_radius_max) {
      field.Name = "acc_radius_max";
      field.Type = TType.I32;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Acc_radius_max);
      oprot.WriteFieldEnd();
    }
    if (__isset.acc_drop_shoot) {
      field.Name = "acc_drop_shoot";
      field.Type = TType.Double;
      field.ID = 18;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Acc_drop_shoot);
      oprot.WriteFieldEnd();
    }
    if (__isset.acc_drop_hit) {
      field.Name = "acc_drop_hit";
      field.Type = TType.Double;
      field.ID = 19;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Acc_drop_hit);
      oprot.WriteFieldEnd();
    }
    if (__isset.acc_drop_move) {
      field.Name = "acc_drop_move";
      field.Type = TType.Double;
      field.ID = 20;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Acc_drop_move);
      oprot.WriteFieldEnd();
    }
    if (__isset.acc_inc_v) {
      field.Name = "acc_inc_v";
      field.Type = TType.I32;
      field.ID = 21;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Acc_inc_v);
      oprot.WriteFieldEnd();
    }
    // Like the string and byte fields, the nested struct needs both a non-null reference and the
    // flag before it is written.
    if (Recoil_throw_up_vector != null && __isset.recoil_throw_up_vector) {
      field.Name = "recoil_throw_up_vector";
      field.Type = TType.Struct;
      field.ID = 22;
      oprot.WriteFieldBegin(field);
      // The nested struct writes its own begin, fields, stop and end inside this field.
      Recoil_throw_up_vector.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (__isset.recoil_throw_up_duration) {
      field.Name = "recoil_throw_up_duration";
      field.Type = TType.Double;
      field.ID = 23;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Recoil_throw_up_duration);
      oprot.WriteFieldEnd();
    }
    if (__isset.recoil_throw_up_recover_duration) {
      field.Name = "recoil_throw_up_recover_duration";
      field.Type = TType.Double;
      field.ID = 24;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Recoil_throw_up_recover_duration);
      oprot.WriteFieldEnd();
    }
    if (__isset.recoil_viewport_shake) {
      field.Name = "recoil_viewport_shake";
      field.Type = TType.I32;
      field.ID = 25;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Recoil_viewport_shake);
      oprot.WriteFieldEnd();
    }
    if (__isset.recoil_viewport_shakeDuration) {
      field.Name = "recoil_viewport_shakeDuration";
      field.Type = TType.I32;
      field.ID = 26;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Recoil_viewport_shakeDuration);
      oprot.WriteFieldEnd();
    }
    if (__isset.show_acc_circle) {
      field.Name = "show_acc_circle";
      field.Type = TType.Bool;
      field.ID = 27;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Show_acc_circle);
      oprot.WriteFieldEnd();
    }
    if (__isset.acc_radius_interference_max) {
      field.Name = "acc_radius_interference_max";
      field.Type = TType.I32;
      field.ID = 28;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Acc_radius_interference_max);
      oprot.WriteFieldEnd();
    }
    if (__isset.acc_circle_alpha) {
      field.Name = "acc_circle_alpha";
      field.Type = TType.Double;
      field.ID = 29;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Acc_circle_alpha);
      oprot.WriteFieldEnd();
    }
    // An empty array passes this check and is sent as zero-length binary. Only null is skipped.
    if (Effects != null && __isset.effects) {
      field.Name = "effects";
      field.Type = TType.String;
      field.ID = 30;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Effects);
      oprot.WriteFieldEnd();
    }
    // Required so that Read's loop, here or on the receiver, reaches Stop and ends.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints every field whether flagged or not, so unassigned numbers appear as 0 and unassigned
  /// bools as false.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("Gun(");
    sb.Append("Slug: ");
    // A null Slug appends nothing, leaving "Slug: ," in the text.
    sb.Append(Slug);
    sb.Append(",Weapon_type: ");
    sb.Append(Weapon_type);
    sb.Append(",Default_slug: ");
    sb.Append(Default_slug);
    sb.Append(",Price: ");
    sb.Append(Price);
    sb.Append(",Required_level: ");
    sb.Append(Required_level);
    sb.Append(",Weight: ");
    sb.Append(Weight);
    sb.Append(",Is_auto_shoot: ");
    sb.Append(Is_auto_shoot);
    sb.Append(",Shoot_interval: ");
    sb.Append(Shoot_interval);
    sb.Append(",Bullet_count: ");
    sb.Append(Bullet_count);
    sb.Append(",Bullets_per_shoot: ");
    sb.Append(Bullets_per_shoot);
    sb.Append(",Pellets_per_bullet: ");
    sb.Append(Pellets_per_bullet);
    sb.Append(",Pellet_spread_radius: ");
    sb.Append(Pellet_spread_radius);
    sb.Append(",Bullet_reload_duration: ");
    sb.Append(Bullet_reload_duration);
    sb.Append(",Damage_shoot: ");
    sb.Append(Damage_shoot);
    sb.Append(",Damage_head_shoot: ");
    sb.Append(Damage_head_shoot);
    sb.Append(",Acc_radius_min: ");
    sb.Append(Acc_radius_min);
    sb.Append(",Acc_radius_max: ");
    sb.Append(Acc_radius_max);
    sb.Append(",Acc_drop_shoot: ");
    sb.Append(Acc_drop_shoot);
    sb.Append(",Acc_drop_hit: ");
    sb.Append(Acc_drop_hit);
    sb.Append(",Acc_drop_move: ");
    sb.Append(Acc_drop_move);
    sb.Append(",Acc_inc_v: ");
    sb.Append(Acc_inc_v);
    sb.Append(",Recoil_throw_up_vector: ");
    // The nested vector is shown through its own ToString, or as "<null>".
    sb.Append(Recoil_throw_up_vector== null ? "<null>" : Recoil_throw_up_vector.ToString());
    sb.Append(",Recoil_throw_up_duration: ");
    sb.Append(Recoil_throw_up_duration);
    sb.Append(",Recoil_throw_up_recover_duration: ");
    sb.Append(Recoil_throw_up_recover_duration);
    sb.Append(",Recoil_viewport_shake: ");
    sb.Append(Recoil_viewport_shake);
    sb.Append(",Recoil_viewport_shakeDuration: ");
    sb.Append(Recoil_viewport_shakeDuration);
    sb.Append(",Show_acc_circle: ");
    sb.Append(Show_acc_circle);
    sb.Append(",Acc_radius_interference_max: ");
    sb.Append(Acc_radius_interference_max);
    sb.Append(",Acc_circle_alpha: ");
    sb.Append(Acc_circle_alpha);
    sb.Append(",Effects: ");
    // The byte array is appended as an object, so its type name appears instead of its contents.
    sb.Append(Effects);
    sb.Append(")");
    return sb.ToString();
  }

}
