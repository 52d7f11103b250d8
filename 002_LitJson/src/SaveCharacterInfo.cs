/*
 * The offer to save an anonymous character to an account, with the dialog that asks for it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class SaveCharacterInfo : TBase
{
  /// <summary>
  /// The only field, ID 1, holds the nested dialog struct.
  /// </summary>
  private TDialog _dialog;

  public SaveCharacterInfo() {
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

  /// <summary>
  /// The flag is set by the Dialog setter even when the value is null; Write also requires a
  /// non-null value.
  /// </summary>
  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool dialog;
  }

  /// <summary>
  /// Fills Dialog only from a Struct-tagged field with ID 1; anything else is skipped until the
  /// Stop marker.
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
          if (field.Type == TType.Struct) {
            // A new TDialog is made for each occurrence, so a repeated ID 1 replaces the earlier
            // dialog.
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

  /// <summary>
  /// Writes the dialog only if it is flagged and non-null, so a new object writes just the Stop
  /// marker.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("SaveCharacterInfo");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Dialog != null && __isset.dialog) {
      field.Name = "dialog";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Dialog.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder sb = new StringBuilder("SaveCharacterInfo(");
    sb.Append("Dialog: ");
    // Shows "<null>" when Dialog is missing.
    sb.Append(Dialog== null ? "<null>" : Dialog.ToString());
    sb.Append(")");
    return sb.ToString();
  }

}
