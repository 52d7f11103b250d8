/*
 * The result of creating a gang.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Response pairing a GANG_CREATION_CODE result with an optional TDialog.
/// </summary>
[System.SerializableAttribute]
public class GangCreationResponseMessage : TBase
{
  /// <summary>
  /// Holds the enum's zero value until it is set; an enum cannot be null, so Write relies on the
  /// flag alone.
  /// </summary>
  private GANG_CREATION_CODE _result_code;
  private TDialog _dialog;

  public GangCreationResponseMessage() {
  }

  public GANG_CREATION_CODE Result_code
  {
    get
    {
      return _result_code;
    }
    set
    {
      __isset.result_code = true;
      this._result_code = value;
    }
  }

  public TDialog Dialog
  {
    get
    {
      return _dialog;
    }
    set
    {
      __isset.dialog = true;
      this._dialog = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool result_code;
    public bool dialog;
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
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I32) {
            // The int is cast without a range check, so a code that is not defined in
            // GANG_CREATION_CODE is kept as its raw number.
            Result_code = (GANG_CREATION_CODE)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            // A new TDialog is created and filled from the stream before Read goes on to the next
            // field header.
            Dialog = new TDialog();
            Dialog.Read(iprot);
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
    TStruct struc = new TStruct("GangCreationResponseMessage");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Sent as its int value whenever the flag is raised, zero included.
    if (__isset.result_code) {
      field.Name = "result_code";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Result_code);
      oprot.WriteFieldEnd();
    }
    // The dialog writes its own fields and Stop marker, nested between this field's begin and end.
    if (Dialog != null && __isset.dialog) {
      field.Name = "dialog";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Dialog.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("GangCreationResponseMessage(");
    sb.Append("Result_code: ");
    sb.Append(Result_code);
    sb.Append(",Dialog: ");
    // A null dialog prints as "<null>"; otherwise its own ToString is used.
    sb.Append(Dialog== null ? "<null>" : Dialog.ToString());
    sb.Append(")");
    return sb.ToString();
  }

}
