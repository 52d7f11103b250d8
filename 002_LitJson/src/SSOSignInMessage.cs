/*
 * Signs in with an account session, with the device's and app's details.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries twenty optional Thrift fields numbered 1 to 20: fifteen strings, two ints, one bool, one
/// OS_TYPE and one byte array. Every setter raises the matching __isset flag. Write walks the
/// fields in id order and sends each flagged one; strings and the byte array also have to be
/// non-null. Read dispatches each incoming field by id and wire type through the same setters, so
/// after a read the flags record exactly which fields arrived.
/// </summary>
[System.SerializableAttribute]
public class SSOSignInMessage : TBase
{
  /// <summary>
  /// Numbers, the bool and the enum default to zero or false, and strings and the payload default
  /// to null, until a setter or Read assigns them.
  /// </summary>
  private string _session_id;
  private string _os_ver;
  private string _version;
  /// <summary>
  /// A bare int with no enum to bound it, so any 32-bit value is read and written unchanged.
  /// </summary>
  private int _launch_source;
  private string _conn_type;
  private string _app_id;
  private string _device_type;
  private string _language;
  private string _time_zone_name;
  /// <summary>
  /// A plain int sent as i32; the code gives it no unit or range.
  /// </summary>
  private int _time_zone_offset;
  private string _device_id;
  private string _android_id;
  private string _android_telephony_id;
  /// <summary>
  /// Raw bytes rather than text: they travel as a Thrift binary field, not as a UTF-8 string, so no
  /// encoding is applied on either side.
  /// </summary>
  private byte[] _json_payload;
  /// <summary>
  /// Sent as the enum's integer value, so any integer read back becomes an OS_TYPE, even one
  /// without a named member.
  /// </summary>
  private OS_TYPE _os_type;
  private string _openudid;
  private string _odin;
  private string _apple_ads_id;
  /// <summary>
  /// An unsent false can be told apart from a sent one only by the __isset flag.
  /// </summary>
  private bool _apple_ads_enable_track;
  private string _mac_address;

  public SSOSignInMessage() {
  }

  /// <summary>
  /// Setting any property, even to the value it already holds or to null, raises its flag.
  /// </summary>
  public string Session_id
  {
    get
    {
      return _session_id;
    }
    set
    {
      __isset.session_id = true;
      this._session_id = value;
    }
  }

  public string Os_ver
  {
    get
    {
      return _os_ver;
    }
    set
    {
      __isset.os_ver = true;
      this._os_ver = value;
    }
  }

  public string Version
  {
    get
    {
      return _version;
    }
    set
    {
      __isset.version = true;
      this._version = value;
    }
  }

  public int Launch_source
  {
    get
    {
      return _launch_source;
    }
    set
    {
      __isset.launch_source = true;
      this._launch_source = value;
    }
  }

  public string Conn_type
  {
    get
    {
      return _conn_type;
    }
    set
    {
      __isset.conn_type = true;
      this._conn_type = value;
    }
  }

  public string App_id
  {
    get
    {
      return _app_id;
    }
    set
    {
      __isset.app_id = true;
      this._app_id = value;
    }
  }

  public string Device_type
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

  public string Language
  {
    get
    {
      return _language;
    }
    set
    {
      __isset.language = true;
      this._language = value;
    }
  }

  public string Time_zone_name
  {
    get
    {
      return _time_zone_name;
    }
    set
    {
      __isset.time_zone_name = true;
      this._time_zone_name = value;
    }
  }

  public int Time_zone_offset
  {
    get
    {
      return _time_zone_offset;
    }
    set
    {
      __isset.time_zone_offset = true;
      this._time_zone_offset = value;
    }
  }

  public string Device_id
  {
    get
    {
      return _device_id;
    }
    set
    {
      __isset.device_id = true;
      this._device_id = value;
    }
  }

  public string Android_id
  {
    get
    {
      return _android_id;
    }
    set
    {
      __isset.android_id = true;
      this._android_id = value;
    }
  }

  public string Android_telephony_id
  {
    get
    {
      return _android_telephony_id;
    }
    set
    {
      __isset.android_telephony_id = true;
      this._android_telephony_id = value;
    }
  }

  /// <summary>
  /// The setter stores the caller's array reference itself, so later changes to that array show up
  /// in what Write sends.
  /// </summary>
  public byte[] Json_payload
  {
    get
    {
      return _json_payload;
    }
    set
    {
      __isset.json_payload = true;
      this._json_payload = value;
    }
  }

  public OS_TYPE Os_type
  {
    get
    {
      return _os_type;
    }
    set
    {
      __isset.os_type = true;
      this._os_type = value;
    }
  }

  public string Openudid
  {
    get
    {
      return _openudid;
    }
    set
    {
      __isset.openudid = true;
      this._openudid = value;
    }
  }

  public string Odin
  {
    get
    {
      return _odin;
    }
    set
    {
      __isset.odin = true;
      this._odin = value;
    }
  }

  public string Apple_ads_id
  {
    get
    {
      return _apple_ads_id;
    }
    set
    {
      __isset.apple_ads_id = true;
      this._apple_ads_id = value;
    }
  }

  public bool Apple_ads_enable_track
  {
    get
    {
      return _apple_ads_enable_track;
    }
    set
    {
      __isset.apple_ads_enable_track = true;
      this._apple_ads_enable_track = value;
    }
  }

  public string Mac_address
  {
    get
    {
      return _mac_address;
    }
    set
    {
      __isset.mac_address = true;
      this._mac_address = value;
    }
  }

  /// <summary>
  /// One flag per field, all false in a new instance; a flag can be set or cleared directly to
  /// include or drop a field without touching its value.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool session_id;
    public bool os_ver;
    public bool version;
    public bool launch_source;
    public bool conn_type;
    public bool app_id;
    public bool device_type;
    public bool language;
    public bool time_zone_name;
    public bool time_zone_offset;
    public bool device_id;
    public bool android_id;
    public bool android_telephony_id;
    public bool json_payload;
    public bool os_type;
    public bool openudid;
    public bool odin;
    public bool apple_ads_id;
    public bool apple_ads_enable_track;
    public bool mac_address;
  }

  /// <summary>
  /// Consumes one struct from the protocol until the stop marker, in whatever field order it
  /// arrives. Flags are only ever raised here, never cleared, so reusing an instance keeps earlier
  /// values for fields the new stream leaves out.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    TField field;
    // ReadStructBegin pairs with the ReadStructEnd after the loop, which is reached only once the
    // stop marker ends the field list.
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
          // Each case checks the wire type before reading; a known id with the wrong type is
          // skipped and its flag is left as it was.
          if (field.Type == TType.UTF8) {
            Session_id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.UTF8) {
            Os_ver = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            Version = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          // Launch source, and later the time zone offset, are read as raw i32 values with no
          // range check.
          if (field.Type == TType.I32) {
            Launch_source = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.UTF8) {
            Conn_type = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.UTF8) {
            App_id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.UTF8) {
            Device_type = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.UTF8) {
            Language = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.UTF8) {
            Time_zone_name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.I32) {
            Time_zone_offset = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.UTF8) {
            Device_id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.UTF8) {
            Android_id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.UTF8) {
            Android_telephony_id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 14:
          // Field 14 is expected as TType.String and read with ReadBinary, which gives the raw
          // bytes without UTF-8 decoding.
          if (field.Type == TType.String) {
            Json_payload = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 15:
          if (field.Type == TType.I32) {
            // The integer is cast straight to OS_TYPE without a range check.
            Os_type = (OS_TYPE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 16:
          if (field.Type == TType.UTF8) {
            Openudid = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 17:
          if (field.Type == TType.UTF8) {
            Odin = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 18:
          if (field.Type == TType.UTF8) {
            Apple_ads_id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 19:
          if (field.Type == TType.Bool) {
            Apple_ads_enable_track = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 20:
          if (field.Type == TType.UTF8) {
            Mac_address = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Ids above 20 are skipped by wire type, so a sender with more fields still parses; those
        // fields are not kept and won't be rewritten.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // ReadFieldEnd follows every field, whether read or skipped, keeping the protocol in step.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Emits fields in id order from 1 to 20, each only when flagged; an instance with nothing
  /// assigned writes just the struct begin, the stop marker and the end.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("SSOSignInMessage");
    oprot.WriteStructBegin(struc);
    // A single field descriptor is refilled with name, type and id before each WriteFieldBegin.
    TField field = new TField();
    // Strings need both the flag and a non-null value, so assigning null leaves the field out even
    // though the flag is raised.
    if (Session_id != null && __isset.session_id) {
      field.Name = "session_id";
      field.Type = TType.UTF8;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Session_id);
      oprot.WriteFieldEnd();
    }
    if (Os_ver != null && __isset.os_ver) {
      field.Name = "os_ver";
      field.Type = TType.UTF8;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Os_ver);
      oprot.WriteFieldEnd();
    }
    if (Version != null && __isset.version) {
      field.Name = "version";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Version);
      oprot.WriteFieldEnd();
    }
    // Value-typed fields such as this int are guarded by the flag alone, so an assigned 0 is still
    // sent.
    if (__isset.launch_source) {
      field.Name = "launch_source";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Launch_source);
      oprot.WriteFieldEnd();
    }
    if (Conn_type != null && __isset.conn_type) {
      field.Name = "conn_type";
      field.Type = TType.UTF8;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Conn_type);
      oprot.WriteFieldEnd();
    }
    if (App_id != null && __isset.app_id) {
      field.Name = "app_id";
      field.Type = TType.UTF8;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(App_id);
      oprot.WriteFieldEnd();
    }
    if (Device_type != null && __isset.device_type) {
      field.Name = "device_type";
      field.Type = TType.UTF8;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Device_type);
      oprot.WriteFieldEnd();
    }
    if (Language != null && __isset.language) {
      field.Name = "language";
      field.Type = TType.UTF8;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Language);
      oprot.WriteFieldEnd();
    }
    if (Time_zone_name != null && __isset.time_zone_name) {
      field.Name = "time_zone_name";
      field.Type = TType.UTF8;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Time_zone_name);
      oprot.WriteFieldEnd();
    }
    if (__isset.time_zone_offset) {
      field.Name = "time_zone_offset";
      field.Type = TType.I32;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      // The offset goes out as given, with no conversion or bounds check.
      oprot.WriteI32(Time_zone_offset);
      oprot.WriteFieldEnd();
    }
    if (Device_id != null && __isset.device_id) {
      field.Name = "device_id";
      field.Type = TType.UTF8;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Device_id);
      oprot.WriteFieldEnd();
    }
    if (Android_id != null && __isset.android_id) {
      field.Name = "android_id";
      field.Type = TType.UTF8;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Android_id);
      oprot.WriteFieldEnd();
    }
    if (Android_telephony_id != null && __isset.android_telephony_id) {
      field.Name = "android_telephony_id";
      field.Type = TType.UTF8;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Android_telephony_id);
      oprot.WriteFieldEnd();
    }
    // The payload goes out with WriteBinary under TType.String, matching ReadBinary on the reading
    // side; an empty array is still sent, and only null is left out.
    if (Json_payload != null && __isset.json_payload) {
      field.Name = "json_payload";
      field.Type = TType.String;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Json_payload);
      oprot.WriteFieldEnd();
    }
    // Os_type is sent as its integer value when flagged, including the enum's zero value.
    if (__isset.os_type) {
      field.Name = "os_type";
      field.Type = TType.I32;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Os_type);
      oprot.WriteFieldEnd();
    }
    if (Openudid != null && __isset.openudid) {
      field.Name = "openudid";
      field.Type = TType.UTF8;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Openudid);
      oprot.WriteFieldEnd();
    }
    if (Odin != null && __isset.odin) {
      field.Name = "odin";
      field.Type = TType.UTF8;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Odin);
      oprot.WriteFieldEnd();
    }
    if (Apple_ads_id != null && __isset.apple_ads_id) {
      field.Name = "apple_ads_id";
      field.Type = TType.UTF8;
      field.ID = 18;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Apple_ads_id);
      oprot.WriteFieldEnd();
    }
    // Sent whenever flagged, so an explicit false differs on the wire from a missing field.
    if (__isset.apple_ads_enable_track) {
      field.Name = "apple_ads_enable_track";
      field.Type = TType.Bool;
      field.ID = 19;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Apple_ads_enable_track);
      oprot.WriteFieldEnd();
    }
    if (Mac_address != null && __isset.mac_address) {
      field.Name = "mac_address";
      field.Type = TType.UTF8;
      field.ID = 20;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Mac_address);
      oprot.WriteFieldEnd();
    }
    // The stop marker is written even when no field was, so readers know where the struct ends.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Lists all twenty fields regardless of flags: unset strings print as nothing after their
  /// labels, and unset numbers, the bool and the enum print their defaults.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("SSOSignInMessage(");
    sb.Append("Session_id: ");
    sb.Append(Session_id);
    sb.Append(",Os_ver: ");
    sb.Append(Os_ver);
    sb.Append(",Version: ");
    sb.Append(Version);
    sb.Append(",Launch_source: ");
    // Launch_source and Time_zone_offset print 0 when unset, the same as a sent zero.
    sb.Append(Launch_source);
    sb.Append(",Conn_type: ");
    sb.Append(Conn_type);
    sb.Append(",App_id: ");
    sb.Append(App_id);
    sb.Append(",Device_type: ");
    sb.Append(Device_type);
    sb.Append(",Language: ");
    sb.Append(Language);
    sb.Append(",Time_zone_name: ");
    sb.Append(Time_zone_name);
    sb.Append(",Time_zone_offset: ");
    sb.Append(Time_zone_offset);
    sb.Append(",Device_id: ");
    sb.Append(Device_id);
    sb.Append(",Android_id: ");
    sb.Append(Android_id);
    sb.Append(",Android_telephony_id: ");
    sb.Append(Android_telephony_id);
    sb.Append(",Json_payload: ");
    // Json_payload goes through Append(object), which prints the array's type name rather than its
    // bytes, and nothing when it is null.
    sb.Append(Json_payload);
    sb.Append(",Os_type: ");
    // Os_type prints its member name, or its number when the value has no named member.
    sb.Append(Os_type);
    sb.Append(",Openudid: ");
    sb.Append(Openudid);
    sb.Append(",Odin: ");
    sb.Append(Odin);
    sb.Append(",Apple_ads_id: ");
    sb.Append(Apple_ads_id);
    sb.Append(",Apple_ads_enable_track: ");
    // Apple_ads_enable_track prints False both when false was sent and when it was never set.
    sb.Append(Apple_ads_enable_track);
    sb.Append(",Mac_address: ");
    sb.Append(Mac_address);
    sb.Append(")");
    return sb.ToString();
  }

}
