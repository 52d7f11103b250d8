/*
 * Three Thrift-serializable records: a gang's robbery ranking, a gang member's robbery ranking,
 * and a gang train. Each property setter stores the value and raises a matching flag in the nested
 * Isset struct. Write emits only flagged fields, plus a non-null check for strings, each tagged
 * with a fixed numeric ID, and ends with a stop marker. Read loops over incoming fields until it
 * meets that stop marker and assigns through the same setters, so decoded fields are flagged too
 * and survive a later Write. ToString prints every value whether or not it was ever set.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// 帮派抢夺战- 帮派排名信息
/// </summary>
[Serializable]
public class TGangRobberyResultItem : TBase
{
  /// <summary>
  /// Backing fields are reached through the properties below; they hold 0 or null until a setter or
  /// Read assigns them.
  /// </summary>
  private int _rank;
  private long _gang_id;
  private string _gang_name;
  private int _gold_bars;
  private int _win_count;
  private int _lose_count;

  /// <summary>
  /// 排名
  /// </summary>
  public int Rank
  {
    get
    {
      return _rank;
    }
    // Any assignment raises the flag, even one of 0. Writing to _rank directly would skip the
    // flag, and Write would then leave the value out.
    set
    {
      __isset.rank = true;
      this._rank = value;
    }
  }

  public long Gang_id
  {
    get
    {
      return _gang_id;
    }
    set
    {
      __isset.gang_id = true;
      this._gang_id = value;
    }
  }

  public string Gang_name
  {
    get
    {
      return _gang_name;
    }
    set
    {
      __isset.gang_name = true;
      this._gang_name = value;
    }
  }

  /// <summary>
  /// 金条数
  /// </summary>
  public int Gold_bars
  {
    get
    {
      return _gold_bars;
    }
    set
    {
      __isset.gold_bars = true;
      this._gold_bars = value;
    }
  }

  /// <summary>
  /// 胜利次数
  /// </summary>
  public int Win_count
  {
    get
    {
      return _win_count;
    }
    set
    {
      __isset.win_count = true;
      this._win_count = value;
    }
  }

  /// <summary>
  /// 失败次数
  /// </summary>
  public int Lose_count
  {
    get
    {
      return _lose_count;
    }
    set
    {
      __isset.lose_count = true;
      this._lose_count = value;
    }
  }


  /// <summary>
  /// One presence flag per field, consulted by Write. No code here clears a flag once it is set.
  /// The field is public, so a caller can reset a flag to drop that field from the next Write.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool rank;
    public bool gang_id;
    public bool gang_name;
    public bool gold_bars;
    public bool win_count;
    public bool lose_count;
  }

  /// <summary>
  /// Fields may arrive in any order. A repeated ID overwrites the earlier value, so the last one
  /// wins. Read never resets the object, so fields absent from the input keep their previous values
  /// and flags.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      TField field = iprot.ReadFieldBegin();
      // Only the type is checked to end the loop; the Stop field's ID is ignored.
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          // The wire type must match as well as the ID. If field 1 arrives as I64, it is skipped
          // rather than misread, and Rank and its flag stay unchanged.
          if (field.Type == TType.I32) {
            Rank = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            Gang_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.UTF8) {
            Gang_name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Gold_bars = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Win_count = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Lose_count = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs, for example 7, are consumed and discarded, so input carrying extra fields
        // still decodes.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Called after every field, including skipped ones, to keep the protocol's field nesting
      // balanced.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Fields go out in ascending ID order, 1 to 6, and unflagged ones are left out entirely. An
  /// object with no flags writes just an empty struct and a stop marker.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("TGangRobberyResultItem");
    oprot.WriteStructBegin(struc);
    // A single TField is reused: Name, Type and ID are overwritten before each WriteFieldBegin.
    TField field = new TField();
    if (__isset.rank) {
      field.Name = "rank";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Rank);
      oprot.WriteFieldEnd();
    }
    if (__isset.gang_id) {
      field.Name = "gang_id";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Gang_id);
      oprot.WriteFieldEnd();
    }
    // A string needs both its flag and a non-null value. Setting Gang_name = null raises the flag,
    // but the field is still omitted.
    if (Gang_name != null && __isset.gang_name) {
      field.Name = "gang_name";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Gang_name);
      oprot.WriteFieldEnd();
    }
    if (__isset.gold_bars) {
      field.Name = "gold_bars";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Gold_bars);
      oprot.WriteFieldEnd();
    }
    if (__isset.win_count) {
      field.Name = "win_count";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Win_count);
      oprot.WriteFieldEnd();
    }
    if (__isset.lose_count) {
      field.Name = "lose_count";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Lose_count);
      oprot.WriteFieldEnd();
    }
    // This stop marker is what ends the loop in Read; without it a reader would keep consuming
    // bytes as fields.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Output follows ID order and ignores the flags, so unset numbers show as 0. A null name appends
  /// nothing, for example "Gang_name: ,Gold_bars: 0".
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("TGangRobberyResultItem(");
    __sb.Append("Rank: ");
    __sb.Append(Rank);
    __sb.Append(",Gang_id: ");
    __sb.Append(Gang_id);
    __sb.Append(",Gang_name: ");
    __sb.Append(Gang_name);
    __sb.Append(",Gold_bars: ");
    __sb.Append(Gold_bars);
    __sb.Append(",Win_count: ");
    __sb.Append(Win_count);
    __sb.Append(",Lose_count: ");
    __sb.Append(Lose_count);
    __sb.Append(")");
    return __sb.ToString();
  }
}


/// <summary>
/// 帮派抢夺战- 帮派成员排名信息
/// </summary>
[Serializable]
public class TGangRobberyResultMemberItem : TBase
{
  /// <summary>
  /// Same layout as the gang item, except that IDs 2 and 3 carry a player id (I64) and a player
  /// name (UTF8).
  /// </summary>
  private int _rank;
  private long _player_id;
  private string _player_name;
  private int _gold_bars;
  private int _win_count;
  private int _lose_count;

  /// <summary>
  /// 排名
  /// </summary>
  public int Rank
  {
    get
    {
      return _rank;
    }
    set
    {
      // Raises the flag for any value, so Write will emit Rank even when it is 0.
      __isset.rank = true;
      this._rank = value;
    }
  }

  public long Player_id
  {
    get
    {
      return _player_id;
    }
    set
    {
      __isset.player_id = true;
      this._player_id = value;
    }
  }

  public string Player_name
  {
    get
    {
      return _player_name;
    }
    set
    {
      __isset.player_name = true;
      this._player_name = value;
    }
  }

  /// <summary>
  /// 金条数
  /// </summary>
  public int Gold_bars
  {
    get
    {
      return _gold_bars;
    }
    set
    {
      __isset.gold_bars = true;
      this._gold_bars = value;
    }
  }

  /// <summary>
  /// 胜利次数
  /// </summary>
  public int Win_count
  {
    get
    {
      return _win_count;
    }
    set
    {
      __isset.win_count = true;
      this._win_count = value;
    }
  }

  /// <summary>
  /// 失败次数
  /// </summary>
  public int Lose_count
  {
    get
    {
      return _lose_count;
    }
    set
    {
      __isset.lose_count = true;
      this._lose_count = value;
    }
  }


  /// <summary>
  /// Presence flags read by Write; nothing in this class clears them after a setter has run.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool rank;
    public bool player_id;
    public bool player_name;
    public bool gold_bars;
    public bool win_count;
    public bool lose_count;
  }

  /// <summary>
  /// Same decoding as the gang item. It ends on Stop, skips type mismatches and unknown IDs, and
  /// leaves fields that did not arrive untouched.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      TField field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I32) {
            Rank = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            Player_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // A string-typed field 3 becomes Player_name. Any other type under ID 3 is skipped and
          // the name stays as it was.
          if (field.Type == TType.UTF8) {
            Player_name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Gold_bars = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Win_count = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Lose_count = iprot.ReadI32();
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
    TStruct struc = new TStruct("TGangRobberyResultMemberItem");
    oprot.WriteStructBegin(struc);
    // One TField is reused for all six fields, with its properties reassigned before each
    // WriteFieldBegin.
    TField field = new TField();
    if (__isset.rank) {
      field.Name = "rank";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Rank);
      oprot.WriteFieldEnd();
    }
    if (__isset.player_id) {
      field.Name = "player_id";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Player_id);
      oprot.WriteFieldEnd();
    }
    // Omitted when null even if flagged, so a reader then sees no field 3.
    if (Player_name != null && __isset.player_name) {
      field.Name = "player_name";
      field.Type = TType.UTF8;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Player_name);
      oprot.WriteFieldEnd();
    }
    if (__isset.gold_bars) {
      field.Name = "gold_bars";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Gold_bars);
      oprot.WriteFieldEnd();
    }
    if (__isset.win_count) {
      field.Name = "win_count";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Win_count);
      oprot.WriteFieldEnd();
    }
    if (__isset.lose_count) {
      field.Name = "lose_count";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Lose_count);
      oprot.WriteFieldEnd();
    }
    // The stop marker closes the field list that Read loops over.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints all six values regardless of flags; a null player name prints as empty text.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("TGangRobberyResultMemberItem(");
    __sb.Append("Rank: ");
    __sb.Append(Rank);
    __sb.Append(",Player_id: ");
    __sb.Append(Player_id);
    __sb.Append(",Player_name: ");
    __sb.Append(Player_name);
    __sb.Append(",Gold_bars: ");
    __sb.Append(Gold_bars);
    __sb.Append(",Win_count: ");
    __sb.Append(Win_count);
    __sb.Append(",Lose_count: ");
    __sb.Append(Lose_count);
    __sb.Append(")");
    return __sb.ToString();
  }
}


/// <summary>
///  帮派火车
/// </summary>
[Serializable]
public class TGangTrain : TBase
{
  /// <summary>
  /// Seven fields with IDs 1 to 7, written in that order.
  /// </summary>
  private long _train_id;
  private GANG_TRAIN_TYPE _train_type;
  private double _start_time;
  private int _train_num;
  private string _train_name;
  private int _gang_mate_num;
  private int _max_gold_bars;

  /// <summary>
  /// 火车id
  /// </summary>
  public long Train_id
  {
    get
    {
      return _train_id;
    }
    set
    {
      __isset.train_id = true;
      this._train_id = value;
    }
  }

  /// <summary>
  /// 火车种类
  /// 
  /// <seealso cref="GANG_TRAIN_TYPE"/>
  /// </summary>
  public GANG_TRAIN_TYPE Train_type
  {
    get
    {
      return _train_type;
    }
    // The enum is stored as given; Write later sends its integer value as I32.
    set
    {
      __isset.train_type = true;
      this._train_type = value;
    }
  }

  /// <summary>
  /// 起始时间 unixtime + 小数点
  /// </summary>
  public double Start_time
  {
    // Carried on the wire as a Thrift Double, type-checked in Read as TType.Double.
    get
    {
      return _start_time;
    }
    set
    {
      __isset.start_time = true;
      this._start_time = value;
    }
  }

  /// <summary>
  /// 大劫案剩余数
  /// </summary>
  public int Train_num
  {
    get
    {
      return _train_num;
    }
    set
    {
      __isset.train_num = true;
      this._train_num = value;
    }
  }

  /// <summary>
  /// 火车名
  /// </summary>
  public string Train_name
  {
    get
    {
      return _train_name;
    }
    set
    {
      __isset.train_name = true;
      this._train_name = value;
    }
  }

  /// <summary>
  /// 当前成员数
  /// </summary>
  public int Gang_mate_num
  {
    get
    {
      return _gang_mate_num;
    }
    set
    {
      __isset.gang_mate_num = true;
      this._gang_mate_num = value;
    }
  }

  /// <summary>
  /// 总收集金条数
  /// </summary>
  public int Max_gold_bars
  {
    get
    {
      return _max_gold_bars;
    }
    set
    {
      __isset.max_gold_bars = true;
      this._max_gold_bars = value;
    }
  }


  /// <summary>
  /// One flag per field, set by the setters and therefore by Read. Write skips any field whose flag
  /// is false.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool train_id;
    public bool train_type;
    public bool start_time;
    public bool train_num;
    public bool train_name;
    public bool gang_mate_num;
    public bool max_gold_bars;
  }

  /// <summary>
  /// Decodes fields until Stop. Mismatched types and IDs outside 1 to 7 are skipped, and earlier
  /// values persist for fields that do not arrive.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      TField field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I64) {
            Train_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            // The I32 is cast straight to GANG_TRAIN_TYPE. A C# enum cast does not check range, so
            // an integer with no named member is stored as is.
            Train_type = (GANG_TRAIN_TYPE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // Only a Double-typed field 3 sets Start_time; an I32 or I64 under that ID is skipped,
          // not converted.
          if (field.Type == TType.Double) {
            Start_time = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Train_num = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.UTF8) {
            Train_name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Gang_mate_num = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            Max_gold_bars = iprot.ReadI32();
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
    TStruct struc = new TStruct("TGangTrain");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.train_id) {
      field.Name = "train_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Train_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.train_type) {
      field.Name = "train_type";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      // The enum goes out as its underlying integer, matching the I32 cast in Read.
      oprot.WriteI32((int)Train_type);
      oprot.WriteFieldEnd();
    }
    if (__isset.start_time) {
      field.Name = "start_time";
      field.Type = TType.Double;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Start_time);
      oprot.WriteFieldEnd();
    }
    if (__isset.train_num) {
      field.Name = "train_num";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Train_num);
      oprot.WriteFieldEnd();
    }
    // Both the flag and a non-null value are required, so a null Train_name is never written even
    // after being assigned.
    if (Train_name != null && __isset.train_name) {
      field.Name = "train_name";
      field.Type = TType.UTF8;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Train_name);
      oprot.WriteFieldEnd();
    }
    if (__isset.gang_mate_num) {
      field.Name = "gang_mate_num";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Gang_mate_num);
      oprot.WriteFieldEnd();
    }
    if (__isset.max_gold_bars) {
      field.Name = "max_gold_bars";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Max_gold_bars);
      oprot.WriteFieldEnd();
    }
    // Ends the field list so Read's loop can stop.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("TGangTrain(");
    __sb.Append("Train_id: ");
    __sb.Append(Train_id);
    __sb.Append(",Train_type: ");
    // Appending the enum prints its member name, or the plain number for a value with no named
    // member.
    __sb.Append(Train_type);
    __sb.Append(",Start_time: ");
    // Append of a double uses the current culture's number formatting, so the decimal separator
    // can differ between machines.
    __sb.Append(Start_time);
    __sb.Append(",Train_num: ");
    __sb.Append(Train_num);
    __sb.Append(",Train_name: ");
    __sb.Append(Train_name);
    __sb.Append(",Gang_mate_num: ");
    __sb.Append(Gang_mate_num);
    __sb.Append(",Max_gold_bars: ");
    __sb.Append(Max_gold_bars);
    __sb.Append(")");
    return __sb.ToString();
  }
}
