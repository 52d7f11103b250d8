/*
 * The log records the client keeps until it can send them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

[System.SerializableAttribute]
public class TLogsList : TBase
{
  /// <summary>
  /// The list reference is stored as given, so entries the caller adds to it after assignment are
  /// also written.
  /// </summary>
  private List<TLog> _logs;

  public TLogsList() {
  }

  public List<TLog> Logs
  {
    get
    {
      return _logs;
    }
    set
    {
      __isset.logs = true;
      this._logs = value;
    }
  }

  public Isset __isset;
  [System.SerializableAttribute]
  public struct Isset {
    public bool logs;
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
          if (field.Type == TType.List) {
            {
              // A new list replaces the old one each time field 1 arrives, so a repeated field
              // keeps only the last list.
              Logs = new List<TLog>();
              TList _list1 = iprot.ReadListBegin();
              // The count comes from the list header. Each TLog reads its own fields up to its own
              // stop marker, which leaves the stream at the next element.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TLog _elem3;
                _elem3 = new TLog();
                _elem3.Read(iprot);
                Logs.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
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
    TStruct struc = new TStruct("TLogsList");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Logs != null && __isset.logs) {
      field.Name = "logs";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // For three logs this writes a header of Struct and 3, then three structs each closed by
        // its own stop marker, then the list end. A null entry would throw when its Write is
        // called.
        oprot.WriteListBegin(new TList(TType.Struct, Logs.Count));
        foreach (TLog _iter4 in Logs)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Append(object) on the list prints its type name, not its entries.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("TLogsList(");
    sb.Append("Logs: ");
    sb.Append(Logs);
    sb.Append(")");
    return sb.ToString();
  }

}
