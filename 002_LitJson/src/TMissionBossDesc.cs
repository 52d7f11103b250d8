/*
 * The boss of a mission: its id, name and dressing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// TMissionInfo carries one of these as field 12; its Read creates a fresh instance and calls Read
/// on it in the middle of the outer struct.
/// </summary>
[System.SerializableAttribute]
public class TMissionBossDesc : TBase
{
  /// <summary>
  /// The dress data is opaque bytes; the setter stores the caller's array reference as given.
  /// </summary>
  private byte[] _boss_dress_desc;
  private int _mission_id;
  private string _name;
  /// <summary>
  /// Boss_id is 64-bit, unlike the 32-bit Mission_id, and travels under the I64 tag.
  /// </summary>
  private long _boss_id;

  public TMissionBossDesc() {
  }

  public byte[] Boss_dress_desc
  {
    get
    {
      return _boss_dress_desc;
    }
    set
    {
      __isset.boss_dress_desc = true;
      this._boss_dress_desc = value;
    }
  }

  public int Mission_id
  {
    get
    {
      return _mission_id;
    }
    set
    {
      __isset.mission_id = true;
      this._mission_id = value;
    }
  }

  public string Name
  {
    get
    {
      return _name;
    }
    set
    {
      __isset.name = true;
      this._name = value;
    }
  }

  public long Boss_id
  {
    get
    {
      return _boss_id;
    }
    set
    {
      __isset.boss_id = true;
      this._boss_id = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool boss_dress_desc;
    public bool mission_id;
    public bool name;
    public bool boss_id;
  }

  /// <summary>
  /// Accepts IDs 1 to 4 in any order, each only with its own tag: String for the dress bytes, then
  /// I32, UTF8 and I64. Other IDs and tags are skipped, and values not in the stream stay as they
  /// were.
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
          if (field.Type == TType.String) {
            Boss_dress_desc = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Mission_id = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            Name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          // A boss id sent under the I32 tag is skipped, not widened, so Boss_id keeps its earlier
          // value and flag.
          if (field.Type == TType.I64) {
            Boss_id = iprot.ReadI64();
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

  /// <summary>
  /// Writes the four fields in ID order. The bytes and the name must also be non-null, while the
  /// two ids need only their flags. Example: with only Boss_id set to 7, the output is field 4
  /// holding 7 and then the stop marker.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TMissionBossDesc");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Boss_dress_desc != null && __isset.boss_dress_desc) {
      field.Name = "boss_dress_desc";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Boss_dress_desc);
      oprot.WriteFieldEnd();
    }
    if (__isset.mission_id) {
      field.Name = "mission_id";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Mission_id);
      oprot.WriteFieldEnd();
    }
    if (Name != null && __isset.name) {
      field.Name = "name";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
    }
    if (__isset.boss_id) {
      field.Name = "boss_id";
      field.Type = TType.I64;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Boss_id);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints all four values regardless of flags; the dress bytes appear as the array type name and
  /// a null Name appends nothing.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("TMissionBossDesc(");
    sb.Append("Boss_dress_desc: ");
    sb.Append(Boss_dress_desc);
    sb.Append(",Mission_id: ");
    sb.Append(Mission_id);
    sb.Append(",Name: ");
    sb.Append(Name);
    sb.Append(",Boss_id: ");
    sb.Append(Boss_id);
    sb.Append(")");
    return sb.ToString();
  }

}
