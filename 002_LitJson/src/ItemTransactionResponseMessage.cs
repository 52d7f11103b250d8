/*
 * Holds the server's answer to an item purchase or exchange as twelve optional fields, each paired
 * with a flag in the nested Isset struct that its property setter raises. Read walks a Thrift
 * protocol stream field by field, matches each numeric ID and wire type to a property, and assigns
 * through the setters, so every received field is marked present. Write does the reverse: it emits
 * only flagged fields, and only non-null ones for strings and nested structs, in ID order, then a
 * stop marker. TDialog, Gun and TItemDesc read and write themselves through the same protocol,
 * while ToString prints every value and ignores the flags.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[Serializable]
public class ItemTransactionResponseMessage : TBase
{
    /// <summary>
    /// A field that never arrives keeps its C# default (false, 0, null or 0.0), which looks the
    /// same as a received default; only the matching __isset flag tells the two apart.
    /// </summary>
    private bool _is_success;
    private ITEM_TRANSACTION_CODE _result_code;
    private string _slug;
    private int _qty;
    private int _balance;
    private int _wampum;
    private TDialog _dialog;
    private double _money_in_safe_expire_time;
    private Gun _gun;
    private TItemDesc _secondary_item;
    private double _energy_full_interval;
    private double _expire_time;

    /// <summary>
    /// Every setter raises its flag even when it stores a default, so Qty = 0 still makes Write
    /// emit field 4 with value 0; storing null in a reference property also raises the flag, but
    /// Write then leaves that field out.
    /// </summary>
    public bool Is_success {
        get {
            return _is_success;
        }
        set {
            __isset.is_success = true;
            this._is_success = value;
        }
    }

    public ITEM_TRANSACTION_CODE Result_code {
        get {
            return _result_code;
        }
        set {
            __isset.result_code = true;
            this._result_code = value;
        }
    }

    public string Slug {
        get {
            return _slug;
        }
        set {
            __isset.slug = true;
            this._slug = value;
        }
    }

    public int Qty {
        get {
            return _qty;
        }
        set {
            __isset.qty = true;
            this._qty = value;
        }
    }

    public int Balance {
        get {
            return _balance;
        }
        set {
            __isset.balance = true;
            this._balance = value;
        }
    }

    public int Wampum {
        get {
            return _wampum;
        }
        set {
            __isset.wampum = true;
            this._wampum = value;
        }
    }

    public TDialog Dialog {
        get {
            return _dialog;
        }
        set {
            __isset.dialog = true;
            this._dialog = value;
        }
    }

    public double Money_in_safe_expire_time {
        get {
            return _money_in_safe_expire_time;
        }
        set {
            __isset.money_in_safe_expire_time = true;
            this._money_in_safe_expire_time = value;
        }
    }

    public Gun Gun {
        get {
            return _gun;
        }
        set {
            __isset.gun = true;
            this._gun = value;
        }
    }

    public TItemDesc Secondary_item {
        get {
            return _secondary_item;
        }
        set {
            __isset.secondary_item = true;
            this._secondary_item = value;
        }
    }

    public double Energy_full_interval {
        get {
            return _energy_full_interval;
        }
        set {
            __isset.energy_full_interval = true;
            this._energy_full_interval = value;
        }
    }

    public double Expire_time {
        get {
            return _expire_time;
        }
        set {
            __isset.expire_time = true;
            this._expire_time = value;
        }
    }


    /// <summary>
    /// Public and mutable, so callers can clear a flag directly; Write then omits that field, but
    /// the stored value stays in place and ToString still prints it.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
        public bool is_success;
        public bool result_code;
        public bool slug;
        public bool qty;
        public bool balance;
        public bool wampum;
        public bool dialog;
        public bool money_in_safe_expire_time;
        public bool gun;
        public bool secondary_item;
        public bool energy_full_interval;
        public bool expire_time;
    }

    /// <summary>
    /// All flags start false, so a new instance that is written straight away produces only an
    /// empty struct with its stop marker.
    /// </summary>
    public ItemTransactionResponseMessage() {
    }

    /// <summary>
    /// Expects the protocol to sit at the start of this struct. It never resets fields or flags
    /// that are absent from the stream, so reading into a reused instance keeps values from the
    /// earlier read.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        // The stop marker written at the end of Write is the only exit from this loop; a stream
        // cut off before it fails inside the protocol calls.
        if (field.Type == TType.Stop) { 
          break;
        }
        // Each case checks the wire type before reading, and a mismatch is skipped so the stream
        // stays aligned while the property keeps its old value. If an ID occurs twice, the later
        // value overwrites the earlier one.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.Bool) {
              Is_success = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              // Any 32-bit integer casts to the enum without a check, so codes that
              // ITEM_TRANSACTION_CODE does not name still arrive here as raw numeric values.
              Result_code = (ITEM_TRANSACTION_CODE)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.UTF8) {
              Slug = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              Qty = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              Balance = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              Wampum = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Struct) {
              // A new TDialog is created on every occurrence and replaces the previous reference;
              // the nested Read consumes the struct up to its own stop marker.
              Dialog = new TDialog();
              Dialog.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.Double) {
              Money_in_safe_expire_time = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.Struct) {
              Gun = new Gun();
              Gun.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.Struct) {
              Secondary_item = new TItemDesc();
              Secondary_item.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.Double) {
              Energy_full_interval = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.Double) {
              Expire_time = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Field IDs this class does not know are skipped by type, so a sender with extra fields
          // can still be read without error.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Runs for every field, whether it was read, skipped for a type mismatch or skipped as
        // unknown, so begin and end calls stay paired.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ItemTransactionResponseMessage");
      oprot.WriteStructBegin(struc);
      // One TField is reused for all fields, and each block sets Name, Type and ID before
      // WriteFieldBegin, so a stale ID or type never leaks into a later field.
      TField field = new TField();
      if (__isset.is_success) {
        field.Name = "is_success";
        field.Type = TType.Bool;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Is_success);
        oprot.WriteFieldEnd();
      }
      if (__isset.result_code) {
        field.Name = "result_code";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        // The enum goes out as its underlying int, matching the I32 cast that Read uses for field
        // 2.
        oprot.WriteI32((int)Result_code);
        oprot.WriteFieldEnd();
      }
      // A null Slug with its flag set is left out entirely, so a reader sees the field as absent
      // rather than as an empty string.
      if (Slug != null && __isset.slug) {
        field.Name = "slug";
        field.Type = TType.UTF8;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Slug);
        oprot.WriteFieldEnd();
      }
      if (__isset.qty) {
        field.Name = "qty";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Qty);
        oprot.WriteFieldEnd();
      }
      if (__isset.balance) {
        field.Name = "balance";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Balance);
        oprot.WriteFieldEnd();
      }
      if (__isset.wampum) {
        field.Name = "wampum";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Wampum);
        oprot.WriteFieldEnd();
      }
      if (Dialog != null && __isset.dialog) {
        field.Name = "dialog";
        field.Type = TType.Struct;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        Dialog.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.money_in_safe_expire_time) {
        field.Name = "money_in_safe_expire_time";
        field.Type = TType.Double;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Money_in_safe_expire_time);
        oprot.WriteFieldEnd();
      }
      // Gun writes its own nested fields and stop marker between this field's begin and end calls,
      // the same way Dialog and Secondary_item do.
      if (Gun != null && __isset.gun) {
        field.Name = "gun";
        field.Type = TType.Struct;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        Gun.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (Secondary_item != null && __isset.secondary_item) {
        field.Name = "secondary_item";
        field.Type = TType.Struct;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        Secondary_item.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.energy_full_interval) {
        field.Name = "energy_full_interval";
        field.Type = TType.Double;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Energy_full_interval);
        oprot.WriteFieldEnd();
      }
      if (__isset.expire_time) {
        field.Name = "expire_time";
        field.Type = TType.Double;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Expire_time);
        oprot.WriteFieldEnd();
      }
      // Ends the field list; without it, Read's loop on the other side would run on into whatever
      // bytes follow.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints every field whatever its flag says, so an unset Qty shows as 0 just like a received
    /// 0. A null Slug appends nothing after its label, and the double fields are formatted with the
    /// current culture.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("ItemTransactionResponseMessage(");
      __sb.Append("Is_success: ");
      __sb.Append(Is_success);
      __sb.Append(",Result_code: ");
      __sb.Append(Result_code);
      __sb.Append(",Slug: ");
      __sb.Append(Slug);
      __sb.Append(",Qty: ");
      __sb.Append(Qty);
      __sb.Append(",Balance: ");
      __sb.Append(Balance);
      __sb.Append(",Wampum: ");
      __sb.Append(Wampum);
      __sb.Append(",Dialog: ");
      __sb.Append(Dialog == null ? "<null>" : Dialog.ToString());
      __sb.Append(",Money_in_safe_expire_time: ");
      __sb.Append(Money_in_safe_expire_time);
      __sb.Append(",Gun: ");
      __sb.Append(Gun == null ? "<null>" : Gun.ToString());
      __sb.Append(",Secondary_item: ");
      __sb.Append(Secondary_item == null ? "<null>" : Secondary_item.ToString());
      __sb.Append(",Energy_full_interval: ");
      __sb.Append(Energy_full_interval);
      __sb.Append(",Expire_time: ");
      __sb.Append(Expire_time);
      __sb.Append(")");
      return __sb.ToString();
    }
}
