/*
 * Carries the calls of an in-app billing service over Thrift protocols, in both directions. On the
 * calling side, Client writes each call as a Call message holding an args struct, flushes it, then
 * reads the result struct and either returns its Success value or throws. On the serving side,
 * Processor reads a message, picks a handler by the message name, decodes the args, passes them to
 * an Iface implementation and writes the return value back as a Reply. The paired args and result
 * classes encode their fields one by one. Each has an Isset struct that records which fields were
 * assigned, and Write leaves out the rest.
 */
using System;

/// <summary>
/// Outer type that groups the service's client, processor, interface and wire structs; it holds no
/// state of its own.
/// </summary>
public class InAppBilling {
  public InAppBilling() {
  }

  /// <summary>
  /// Synchronous client: each public call method writes a request and reads the reply before
  /// returning. The send_ and recv_ halves are public and can be called separately. Each recv_
  /// simply reads the next message on the input protocol, so sends and receives must be paired in
  /// the order the sends were made, and one instance serves one exchange at a time.
  /// </summary>
  public class Client : InAppBilling.Iface {
    /// <summary>
    /// Uses the same protocol object for reading replies and writing requests.
    /// </summary>
    public Client(Thrift.Protocol.TProtocol prot) : this(prot, prot)
    {
    }

    /// <summary>
    /// Neither protocol is checked for null here, so a null only shows up when the first call uses
    /// it.
    /// </summary>
    public Client(Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
    {
      iprot_ = iprot;
      oprot_ = oprot;
    }

    /// <summary>
    /// Read by every recv_ method; oprot_ below is written by every send_ method.
    /// </summary>
    protected Thrift.Protocol.TProtocol iprot_;
    protected Thrift.Protocol.TProtocol oprot_;
    /// <summary>
    /// Stamped into each outgoing Call header. Nothing in this class changes it or compares it with
    /// the reply's id.
    /// </summary>
    protected int seqid_;

    /// <summary>
    /// Read-only views: the protocols cannot be swapped after construction.
    /// </summary>
    public Thrift.Protocol.TProtocol InputProtocol
    {
      get { return iprot_; }
    }
    public Thrift.Protocol.TProtocol OutputProtocol
    {
      get { return oprot_; }
    }


    
    /// <summary>
    /// Blocking round trip: the request is fully written and flushed before the reply is read, and
    /// any exception from recv_ reaches the caller unchanged.
    /// </summary>
    public TPacket start_transaction_v2(long player_id, string wid, string packageName)
    {
      send_start_transaction_v2(player_id, wid, packageName);
      return recv_start_transaction_v2();
    }

    /// <summary>
    /// Writes the message header (name, Call, seqid_), then the args struct, then the end marker.
    /// The final flush pushes buffered bytes out before the caller starts waiting on the reply.
    /// </summary>
    public void send_start_transaction_v2(long player_id, string wid, string packageName)
    {
      oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("start_transaction_v2", Thrift.Protocol.TMessageType.Call, seqid_));
      // Assigning through the properties sets all three Isset flags. Write still leaves out Wid or
      // PackageName when they are null, while player_id is always written.
      start_transaction_v2_args args = new start_transaction_v2_args();
      args.Player_id = player_id;
      args.Wid = wid;
      args.PackageName = packageName;
      args.Write(oprot_);
      oprot_.WriteMessageEnd();
      oprot_.Transport.Flush();
    }

    /// <summary>
    /// Reads one reply message and handles two outcomes: an Exception message is decoded and
    /// thrown, and any other type is decoded as a result struct.
    /// </summary>
    public TPacket recv_start_transaction_v2()
    {
      Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
      if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
        // Reading the exception struct moves the stream to the message end before ReadMessageEnd
        // closes it.
        Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
        iprot_.ReadMessageEnd();
        throw x;
      }
      start_transaction_v2_result result = new start_transaction_v2_result();
      result.Read(iprot_);
      // The message is closed before the Success check, so the stream is left at a clean boundary
      // even when MissingResult is thrown below.
      iprot_.ReadMessageEnd();
      // Success is flagged only when the reply carried field 0. Trace: the server's service
      // returns null, result.Success = null sets the flag, and the server's Write omits the null
      // field. Here Read then sees only Stop, so this test fails and MissingResult is thrown
      // instead of null being returned.
      if (result.__isset.success) {
        return result.Success;
      }
      throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "start_transaction_v2 failed: unknown result");
    }

    
    /// <summary>
    /// Same round trip as start_transaction_v2 with a fourth string argument, price, sent as field
    /// 4.
    /// </summary>
    public TPacket start_transaction_v3(long player_id, string wid, string packageName, string price)
    {
      send_start_transaction_v3(player_id, wid, packageName, price);
      return recv_start_transaction_v3();
    }

    /// <summary>
    /// Same order of steps as send_start_transaction_v2. On the wire, only the method name in the
    /// header and the extra price field differ.
    /// </summary>
    public void send_start_transaction_v3(long player_id, string wid, string packageName, string price)
    {
      oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("start_transaction_v3", Thrift.Protocol.TMessageType.Call, seqid_));
      start_transaction_v3_args args = new start_transaction_v3_args();
      args.Player_id = player_id;
      args.Wid = wid;
      args.PackageName = packageName;
      args.Price = price;
      args.Write(oprot_);
      oprot_.WriteMessageEnd();
      oprot_.Transport.Flush();
    }

    /// <summary>
    /// Same decoding rules as recv_start_transaction_v2: an Exception message becomes a thrown
    /// TApplicationException, and a missing field 0 becomes MissingResult.
    /// </summary>
    public TPacket recv_start_transaction_v3()
    {
      Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
      if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
        Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
        iprot_.ReadMessageEnd();
        throw x;
      }
      start_transaction_v3_result result = new start_transaction_v3_result();
      result.Read(iprot_);
      // Closed before the Success check, as in the other recv_ methods.
      iprot_.ReadMessageEnd();
      if (result.__isset.success) {
        return result.Success;
      }
      throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "start_transaction_v3 failed: unknown result");
    }

    
    /// <summary>
    /// Round trip with a player id and one string of notification ids; the string is sent as is,
    /// with no splitting or checking here.
    /// </summary>
    public TPacket get_nonce(long player_id, string notificationIds)
    {
      send_get_nonce(player_id, notificationIds);
      return recv_get_nonce();
    }

    /// <summary>
    /// player_id goes out as I64 field 1, and notificationIds as UTF8 field 2 unless it is null.
    /// </summary>
    public void send_get_nonce(long player_id, string notificationIds)
    {
      oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("get_nonce", Thrift.Protocol.TMessageType.Call, seqid_));
      get_nonce_args args = new get_nonce_args();
      args.Player_id = player_id;
      args.NotificationIds = notificationIds;
      args.Write(oprot_);
      oprot_.WriteMessageEnd();
      oprot_.Transport.Flush();
    }

    /// <summary>
    /// Returns the TPacket from field 0 of get_nonce_result, or throws as the other recv_ methods
    /// do.
    /// </summary>
    public TPacket recv_get_nonce()
    {
      Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
      if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
        Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
        iprot_.ReadMessageEnd();
        throw x;
      }
      get_nonce_result result = new get_nonce_result();
      result.Read(iprot_);
      iprot_.ReadMessageEnd();
      if (result.__isset.success) {
        return result.Success;
      }
      throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "get_nonce failed: unknown result");
    }

    
    /// <summary>
    /// The argument order differs from the start calls: the strings come first and player_id last.
    /// The field ids follow that order: signed_data 1, signature 2, player_id 3.
    /// </summary>
    public TPacket finish_transaction_v2(string signed_data, string signature, long player_id)
    {
      send_finish_transaction_v2(signed_data, signature, player_id);
      return recv_finish_transaction_v2();
    }

    /// <summary>
    /// A null string is left out of the message, so the server sees that field as unset; no error
    /// is raised on this side.
    /// </summary>
    public void send_finish_transaction_v2(string signed_data, string signature, long player_id)
    {
      oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("finish_transaction_v2", Thrift.Protocol.TMessageType.Call, seqid_));
      finish_transaction_v2_args args = new finish_transaction_v2_args();
      args.Signed_data = signed_data;
      args.Signature = signature;
      args.Player_id = player_id;
      args.Write(oprot_);
      oprot_.WriteMessageEnd();
      oprot_.Transport.Flush();
    }

    /// <summary>
    /// Decodes finish_transaction_v2_result and returns its TPacket, or throws as the other recv_
    /// methods do.
    /// </summary>
    public TPacket recv_finish_transaction_v2()
    {
      Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
      if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
        Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
        iprot_.ReadMessageEnd();
        throw x;
      }
      finish_transaction_v2_result result = new finish_transaction_v2_result();
      result.Read(iprot_);
      iprot_.ReadMessageEnd();
      if (result.__isset.success) {
        return result.Success;
      }
      throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "finish_transaction_v2 failed: unknown result");
    }

    
    /// <summary>
    /// Sends two string lists side by side. Nothing here checks that they have the same length;
    /// each list is written with its own count.
    /// </summary>
    public TPacket finish_transaction_v3(System.Collections.Generic.List<string> signed_data_list, System.Collections.Generic.List<string> signature_list, long player_id)
    {
      send_finish_transaction_v3(signed_data_list, signature_list, player_id);
      return recv_finish_transaction_v3();
    }

    /// <summary>
    /// The lists are stored by reference in the args object and written out element by element
    /// during args.Write within this call.
    /// </summary>
    public void send_finish_transaction_v3(System.Collections.Generic.List<string> signed_data_list, System.Collections.Generic.List<string> signature_list, long player_id)
    {
      oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("finish_transaction_v3", Thrift.Protocol.TMessageType.Call, seqid_));
      finish_transaction_v3_args args = new finish_transaction_v3_args();
      args.Signed_data_list = signed_data_list;
      args.Signature_list = signature_list;
      args.Player_id = player_id;
      args.Write(oprot_);
      oprot_.WriteMessageEnd();
      oprot_.Transport.Flush();
    }

    /// <summary>
    /// Same reply handling as the other TPacket calls.
    /// </summary>
    public TPacket recv_finish_transaction_v3()
    {
      Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
      if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
        Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
        iprot_.ReadMessageEnd();
        throw x;
      }
      finish_transaction_v3_result result = new finish_transaction_v3_result();
      result.Read(iprot_);
      iprot_.ReadMessageEnd();
      if (result.__isset.success) {
        return result.Success;
      }
      throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "finish_transaction_v3 failed: unknown result");
    }


    /// <summary>
    /// The only call whose result is a list rather than a TPacket. An empty list from the server
    /// comes back as an empty list. A null list is omitted by the server's Write, so it arrives
    /// here as MissingResult.
    /// </summary>
    public System.Collections.Generic.List<TWampumInfo> get_wampum_info(System.Collections.Generic.List<string> wids)
    {
      send_get_wampum_info(wids);
      return recv_get_wampum_info();
    }

    /// <summary>
    /// The wid list is written as a Thrift list of UTF8 strings in field 1. A null list is omitted,
    /// and the server then reads Wids as unset and null.
    /// </summary>
    public void send_get_wampum_info(System.Collections.Generic.List<string> wids)
    {
      oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("get_wampum_info", Thrift.Protocol.TMessageType.Call, seqid_));
      get_wampum_info_args args = new get_wampum_info_args();
      args.Wids = wids;
      args.Write(oprot_);
      oprot_.WriteMessageEnd();
      oprot_.Transport.Flush();
    }

    /// <summary>
    /// The returned list is built during result.Read, with each element decoded as a TWampumInfo in
    /// wire order.
    /// </summary>
    public System.Collections.Generic.List<TWampumInfo> recv_get_wampum_info()
    {
          Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
      if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
        Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
        iprot_.ReadMessageEnd();
        throw x;
      }
      get_wampum_info_result result = new get_wampum_info_result();
      result.Read(iprot_);
      iprot_.ReadMessageEnd();
      if (result.__isset.success) {
        return result.Success;
      }
      throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "get_wampum_info failed: unknown result");
    }

}
/// <summary>
/// Server-side dispatcher. It is built once around an Iface implementation and maps each method
/// name to a handler. Each call to Process handles one request and reply exchange.
/// </summary>
public class Processor : Thrift.TProcessor {
    public Processor(InAppBilling.Iface iface)
    {
      iface_ = iface;
      // Keys must match exactly the names the Client writes into message headers; any other name
      // gets an UnknownMethod exception reply.
      processMap_["start_transaction_v2"] = start_transaction_v2_Process;
      processMap_["start_transaction_v3"] = start_transaction_v3_Process;
      processMap_["get_nonce"] = get_nonce_Process;
      processMap_["finish_transaction_v2"] = finish_transaction_v2_Process;
      processMap_["finish_transaction_v3"] = finish_transaction_v3_Process;
      processMap_["get_wampum_info"] = get_wampum_info_Process;
    }

    /// <summary>
    /// Each handler receives the request's sequence id so it can echo it in the reply header.
    /// </summary>
    protected delegate void ProcessFunction(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot);
    private InAppBilling.Iface iface_;
    protected System.Collections.Generic.Dictionary<string, ProcessFunction> processMap_ = new System.Collections.Generic.Dictionary<string, ProcessFunction>();

    /// <summary>
    /// Returns true when a message was handled, including the unknown-method case. It returns false
    /// only when a System.IO.IOException is raised while reading, dispatching or writing. Other
    /// exception types are not caught here and propagate to the caller of Process; this includes
    /// any exception thrown by the Iface implementation.
    /// </summary>
    public bool Process(Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
    {
      try
      {
        Thrift.Protocol.TMessage msg = iprot.ReadMessageBegin();
        ProcessFunction fn;
        // TryGetValue leaves fn null when the name is absent, and the next check relies on that.
        processMap_.TryGetValue(msg.Name, out fn);
        if (fn == null) {
          // The request body is skipped as a generic struct so the input sits at the message end.
          // Without this, the next ReadMessageBegin would start in the middle of this request's
          // arguments.
          Thrift.Protocol.TProtocolUtil.Skip(iprot, Thrift.Protocol.TType.Struct);
          iprot.ReadMessageEnd();
          Thrift.TApplicationException x = new Thrift.TApplicationException (Thrift.TApplicationException.ExceptionType.UnknownMethod, "Invalid method name: '" + msg.Name + "'");
          // The error reply reuses the caller's method name and sequence id and has type
          // Exception, which is what the recv_ methods test for before decoding a result.
          oprot.WriteMessageBegin(new Thrift.Protocol.TMessage(msg.Name, Thrift.Protocol.TMessageType.Exception, msg.SeqID));
          x.Write(oprot);
          oprot.WriteMessageEnd();
          oprot.Transport.Flush();
          return true;
        }
        // The handler does the whole read, service call and reply write itself.
        fn(msg.SeqID, iprot, oprot);
      }
      catch (System.IO.IOException)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Reads the args and closes the input message before calling the service, so the request is
    /// fully consumed even if the service then throws. Fields absent from the request reach the
    /// service as defaults: 0 for player_id and null for the strings.
    /// </summary>
    public void start_transaction_v2_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
    {
      start_transaction_v2_args args = new start_transaction_v2_args();
      args.Read(iprot);
      iprot.ReadMessageEnd();
      start_transaction_v2_result result = new start_transaction_v2_result();
      // Assigning Success flags it even when the service returns null; Write then still omits
      // field 0 because of its null check.
      result.Success = iface_.start_transaction_v2(args.Player_id, args.Wid, args.PackageName);
      // The reply header echoes the request's seqid and has type Reply.
      oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("start_transaction_v2", Thrift.Protocol.TMessageType.Reply, seqid)); 
      result.Write(oprot);
      oprot.WriteMessageEnd();
      oprot.Transport.Flush();
    }

    /// <summary>
    /// Same read, call and reply sequence, with price passed through from field 4.
    /// </summary>
    public void start_transaction_v3_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
    {
      start_transaction_v3_args args = new start_transaction_v3_args();
      args.Read(iprot);
      iprot.ReadMessageEnd();
      start_transaction_v3_result result = new start_transaction_v3_result();
      result.Success = iface_.start_transaction_v3(args.Player_id, args.Wid, args.PackageName, args.Price);
      oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("start_transaction_v3", Thrift.Protocol.TMessageType.Reply, seqid)); 
      result.Write(oprot);
      oprot.WriteMessageEnd();
      oprot.Transport.Flush();
    }

    /// <summary>
    /// Passes player_id and the notification id string straight to the service.
    /// </summary>
    public void get_nonce_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
    {
      get_nonce_args args = new get_nonce_args();
      args.Read(iprot);
      iprot.ReadMessageEnd();
      get_nonce_result result = new get_nonce_result();
      result.Success = iface_.get_nonce(args.Player_id, args.NotificationIds);
      oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("get_nonce", Thrift.Protocol.TMessageType.Reply, seqid)); 
      result.Write(oprot);
      oprot.WriteMessageEnd();
      oprot.Transport.Flush();
    }

    /// <summary>
    /// Fields may arrive in any order on the wire. Read assigns each one by id, so the service call
    /// always receives them in parameter order.
    /// </summary>
    public void finish_transaction_v2_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
    {
      finish_transaction_v2_args args = new finish_transaction_v2_args();
      args.Read(iprot);
      iprot.ReadMessageEnd();
      finish_transaction_v2_result result = new finish_transaction_v2_result();
      result.Success = iface_.finish_transaction_v2(args.Signed_data, args.Signature, args.Player_id);
      oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("finish_transaction_v2", Thrift.Protocol.TMessageType.Reply, seqid)); 
      result.Write(oprot);
      oprot.WriteMessageEnd();
      oprot.Transport.Flush();
    }

    /// <summary>
    /// The two lists reach the service as decoded. If a list field was absent, the service gets
    /// null for it rather than an empty list.
    /// </summary>
    public void finish_transaction_v3_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
    {
      finish_transaction_v3_args args = new finish_transaction_v3_args();
      args.Read(iprot);
      iprot.ReadMessageEnd();
      finish_transaction_v3_result result = new finish_transaction_v3_result();
      result.Success = iface_.finish_transaction_v3(args.Signed_data_list, args.Signature_list, args.Player_id);
      oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("finish_transaction_v3", Thrift.Protocol.TMessageType.Reply, seqid)); 
      result.Write(oprot);
      oprot.WriteMessageEnd();
      oprot.Transport.Flush();
    }

    /// <summary>
    /// The service's list is written back element by element by get_wampum_info_result.Write.
    /// </summary>
    public void get_wampum_info_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
    {
      get_wampum_info_args args = new get_wampum_info_args();
      args.Read(iprot);
      iprot.ReadMessageEnd();
      get_wampum_info_result result = new get_wampum_info_result();
      result.Success = iface_.get_wampum_info(args.Wids);
      oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("get_wampum_info", Thrift.Protocol.TMessageType.Reply, seqid)); 
      result.Write(oprot);
      oprot.WriteMessageEnd();
      oprot.Transport.Flush();
    }

  }


  /// <summary>
  /// Request body of start_transaction_v2: player_id (I64, id 1), wid (UTF8, id 2) and packageName
  /// (UTF8, id 3). Each property setter turns on its Isset flag, and Write sends only flagged
  /// fields.
  /// </summary>
  [Serializable]
  public class start_transaction_v2_args : Thrift.Protocol.TBase
  {
    /// <summary>
    /// Private so every assignment goes through a setter that marks Isset; a value stored without
    /// its flag would never be written.
    /// </summary>
    private long _player_id;
    private string _wid;
    private string _packageName;

    public long Player_id
    {
      get
      {
        return _player_id;
      }
      set
      {
        // The flag is set even for the default value, so Player_id = 0 is still sent.
        __isset.player_id = true;
        this._player_id = value;
      }
    }

    public string Wid
    {
      get
      {
        return _wid;
      }
      set
      {
        // Setting Wid to null still sets the flag, but Write also checks for null, so a null Wid
        // is not written.
        __isset.wid = true;
        this._wid = value;
      }
    }

    public string PackageName
    {
      get
      {
        return _packageName;
      }
      set
      {
        __isset.packageName = true;
        this._packageName = value;
      }
    }


    /// <summary>
    /// Public and mutable. Clearing a flag by hand makes Write skip that field while the property
    /// keeps its value.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool player_id;
      public bool wid;
      public bool packageName;
    }

    /// <summary>
    /// Decodes fields until the Stop marker, and fields may come in any order. An unknown id, or a
    /// known id with an unexpected type, is skipped rather than rejected, so extra fields from a
    /// peer do not break decoding. Fields that are not present keep their current values and Isset
    /// flags.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // The type must match exactly. A player_id sent as I32, for example, is skipped, and
            // Player_id stays unset.
            if (field.Type == Thrift.Protocol.TType.I64) {
              Player_id = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.UTF8) {
              Wid = iprot.ReadString();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.UTF8) {
              PackageName = iprot.ReadString();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // ReadFieldEnd is called after every field, skipped ones included, so the calls stay
        // balanced with ReadFieldBegin.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes only fields whose Isset flag is on, and strings only when they are also non-null. A
    /// freshly constructed args object therefore writes an empty struct, just the Stop marker.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("start_transaction_v2_args");
      oprot.WriteStructBegin(struc);
      // One TField object is reused; Name, Type and ID are overwritten before each
      // WriteFieldBegin.
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      if (__isset.player_id) {
        field.Name = "player_id";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Player_id);
        oprot.WriteFieldEnd();
      }
      if (Wid != null && __isset.wid) {
        field.Name = "wid";
        field.Type = Thrift.Protocol.TType.UTF8;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Wid);
        oprot.WriteFieldEnd();
      }
      if (PackageName != null && __isset.packageName) {
        field.Name = "packageName";
        field.Type = Thrift.Protocol.TType.UTF8;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(PackageName);
        oprot.WriteFieldEnd();
      }
      // The Stop marker ends the field list; Read on the other side loops until it sees it.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// For debugging only. A null string appends nothing, e.g.
    /// "start_transaction_v2_args(Player_id: 5,Wid: ,PackageName: )" when both strings are null.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("start_transaction_v2_args(");
      __sb.Append("Player_id: ");
      __sb.Append(Player_id);
      __sb.Append(",Wid: ");
      __sb.Append(Wid);
      __sb.Append(",PackageName: ");
      __sb.Append(PackageName);
      __sb.Append(")");
      return __sb.ToString();
    }

  }


  /// <summary>
  /// Reply body of start_transaction_v2; the TPacket return value travels as a struct in field 0.
  /// </summary>
  [Serializable]
  public class start_transaction_v2_result : Thrift.Protocol.TBase
  {
    private TPacket _success;

    public TPacket Success
    {
      get
      {
        return _success;
      }
      set
      {
        // Flags success even for null; the null check in Write keeps a null off the wire.
        __isset.success = true;
        this._success = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool success;
    }

    /// <summary>
    /// A field 0 of type Struct becomes a new TPacket that decodes itself from the same protocol;
    /// any other field is skipped.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 0:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              // A new TPacket is created for each occurrence, so a repeated field 0 replaces the
              // earlier value.
              Success = new TPacket();
              Success.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("start_transaction_v2_result");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();

      // Both conditions are needed. A flagged null Success writes nothing, and the client then
      // reports MissingResult.
      if (this.__isset.success && (this.Success != null))
      {
        field.Name = "Success";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 0;
        oprot.WriteFieldBegin(field);
        this.Success.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("start_transaction_v2_result(");
      __sb.Append("Success: ");
      // Unlike the args ToString, a null Success prints as "<null>".
      __sb.Append(Success== null? "<null>" : Success.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }

  }


  /// <summary>
  /// Request body of start_transaction_v3: the v2 fields plus price as UTF8 field 4.
  /// </summary>
  [Serializable]
  public class start_transaction_v3_args : Thrift.Protocol.TBase
  {
    private long _player_id;
    private string _wid;
    private string _packageName;
    private string _price;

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

    public string Wid
    {
      get
      {
        return _wid;
      }
      set
      {
        __isset.wid = true;
        this._wid = value;
      }
    }

    public string PackageName
    {
      get
      {
        return _packageName;
      }
      set
      {
        __isset.packageName = true;
        this._packageName = value;
      }
    }

    /// <summary>
    /// Price is carried as a string; nothing here parses or checks it.
    /// </summary>
    public string Price
    {
      get
      {
        return _price;
      }
      set
      {
        __isset.price = true;
        this._price = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool player_id;
      public bool wid;
      public bool packageName;
      public bool price;
    }

    /// <summary>
    /// Same decoding rules as start_transaction_v2_args.Read, with case 4 added for price.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.I64) {
              Player_id = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.UTF8) {
              Wid = iprot.ReadString();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.UTF8) {
              PackageName = iprot.ReadString();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Field 4 must be UTF8; anything else under id 4 is skipped, and Price stays unset.
          case 4:
            if (field.Type == Thrift.Protocol.TType.UTF8) {
              Price = iprot.ReadString();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes up to four fields in id order 1 to 4, leaving out any that are unflagged and any
    /// strings that are null.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("start_transaction_v3_args");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      if (__isset.player_id) {
        field.Name = "player_id";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Player_id);
        oprot.WriteFieldEnd();
      }
      if (Wid != null && __isset.wid) {
        field.Name = "wid";
        field.Type = Thrift.Protocol.TType.UTF8;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Wid);
        oprot.WriteFieldEnd();
      }
      if (PackageName != null && __isset.packageName) {
        field.Name = "packageName";
        field.Type = Thrift.Protocol.TType.UTF8;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(PackageName);
        oprot.WriteFieldEnd();
      }
      if (Price != null && __isset.price) {
        field.Name = "price";
        field.Type = Thrift.Protocol.TType.UTF8;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Price);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Null strings print as empty, so a missing price shows as "Price: " followed directly by the
    /// closing parenthesis.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("start_transaction_v3_args(");
      __sb.Append("Player_id: ");
      __sb.Append(Player_id);
      __sb.Append(",Wid: ");
      __sb.Append(Wid);
      __sb.Append(",PackageName: ");
      __sb.Append(PackageName);
      __sb.Append(",Price: ");
      __sb.Append(Price);
      __sb.Append(")");
      return __sb.ToString();
    }

  }


  /// <summary>
  /// Reply body of start_transaction_v3; same layout as start_transaction_v2_result under its own
  /// struct name.
  /// </summary>
  [Serializable]
  public class start_transaction_v3_result : Thrift.Protocol.TBase
  {
    private TPacket _success;

    public TPacket Success
    {
      get
      {
        return _success;
      }
      set
      {
        __isset.success = true;
        this._success = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool success;
    }

    /// <summary>
    /// Same as the v2 result reader: only field 0 of type Struct is used.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 0:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              Success = new TPacket();
              Success.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("start_transaction_v3_result");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();

      // A null Success yields a reply that holds only the Stop marker.
      if (this.__isset.success && (this.Success != null))
      {
        field.Name = "Success";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 0;
        oprot.WriteFieldBegin(field);
        this.Success.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("start_transaction_v3_result(");
      __sb.Append("Success: ");
      __sb.Append(Success== null? "<null>" : Success.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }

  }

  /// <summary>
  /// Request body of get_nonce: player_id (I64, id 1) and notificationIds (UTF8, id 2).
  /// </summary>
  [Serializable]
  public class get_nonce_args : Thrift.Protocol.TBase
  {
    private long _player_id;
    private string _notificationIds;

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

    public string NotificationIds
    {
      get
      {
        return _notificationIds;
      }
      set
      {
        __isset.notificationIds = true;
        this._notificationIds = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool player_id;
      public bool notificationIds;
    }

    /// <summary>
    /// Reads player_id and notificationIds by field id; everything else is skipped.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.I64) {
              Player_id = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.UTF8) {
              NotificationIds = iprot.ReadString();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// player_id is written whenever it is flagged; notificationIds must also be non-null.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("get_nonce_args");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      if (__isset.player_id) {
        field.Name = "player_id";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Player_id);
        oprot.WriteFieldEnd();
      }
      if (NotificationIds != null && __isset.notificationIds) {
        field.Name = "notificationIds";
        field.Type = Thrift.Protocol.TType.UTF8;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(NotificationIds);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("get_nonce_args(");
      __sb.Append("Player_id: ");
      __sb.Append(Player_id);
      __sb.Append(",NotificationIds: ");
      __sb.Append(NotificationIds);
      __sb.Append(")");
      return __sb.ToString();
    }

  }


  /// <summary>
  /// Reply body of get_nonce, with its TPacket in field 0.
  /// </summary>
  [Serializable]
  public class get_nonce_result : Thrift.Protocol.TBase
  {
    private TPacket _success;

    public TPacket Success
    {
      get
      {
        return _success;
      }
      set
      {
        __isset.success = true;
        this._success = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool success;
    }

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 0:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              // A fresh TPacket each time field 0 appears; it reads its own fields from the
              // protocol.
              Success = new TPacket();
              Success.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("get_nonce_result");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();

      // A null Success leaves field 0 out, which the client turns into MissingResult.
      if (this.__isset.success && (this.Success != null))
      {
        field.Name = "Success";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 0;
        oprot.WriteFieldBegin(field);
        this.Success.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("get_nonce_result(");
      __sb.Append("Success: ");
      __sb.Append(Success== null? "<null>" : Success.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }

  }


  /// <summary>
  /// Request body of finish_transaction_v2. Its field ids differ from the start args: signed_data
  /// is 1, signature 2 and player_id 3.
  /// </summary>
  [Serializable]
  public class finish_transaction_v2_args : Thrift.Protocol.TBase
  {
    private string _signed_data;
    private string _signature;
    private long _player_id;

    public string Signed_data
    {
      get
      {
        return _signed_data;
      }
      set
      {
        __isset.signed_data = true;
        this._signed_data = value;
      }
    }

    public string Signature
    {
      get
      {
        return _signature;
      }
      set
      {
        __isset.signature = true;
        this._signature = value;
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


    /// <summary>
    /// Flags for the three fields, set by the property setters and read by Write.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool signed_data;
      public bool signature;
      public bool player_id;
    }

    /// <summary>
    /// Ids 1 and 2 must be UTF8 and id 3 must be I64, so a player_id sent under id 1 would be
    /// skipped here.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.UTF8) {
              Signed_data = iprot.ReadString();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.UTF8) {
              Signature = iprot.ReadString();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.I64) {
              Player_id = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes the two strings first and player_id last. Each is written only when flagged, and the
    /// strings only when non-null.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("finish_transaction_v2_args");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      if (Signed_data != null && __isset.signed_data) {
        field.Name = "signed_data";
        field.Type = Thrift.Protocol.TType.UTF8;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Signed_data);
        oprot.WriteFieldEnd();
      }
      if (Signature != null && __isset.signature) {
        field.Name = "signature";
        field.Type = Thrift.Protocol.TType.UTF8;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Signature);
        oprot.WriteFieldEnd();
      }
      // player_id has no null case, so the flag alone decides.
      if (__isset.player_id) {
        field.Name = "player_id";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Player_id);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("finish_transaction_v2_args(");
      __sb.Append("Signed_data: ");
      __sb.Append(Signed_data);
      __sb.Append(",Signature: ");
      __sb.Append(Signature);
      __sb.Append(",Player_id: ");
      __sb.Append(Player_id);
      __sb.Append(")");
      return __sb.ToString();
    }

  }


  /// <summary>
  /// Reply body of finish_transaction_v2, with its TPacket in field 0.
  /// </summary>
  [Serializable]
  public class finish_transaction_v2_result : Thrift.Protocol.TBase
  {
    private TPacket _success;

    public TPacket Success
    {
      get
      {
        return _success;
      }
      set
      {
        __isset.success = true;
        this._success = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool success;
    }

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 0:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              // A new TPacket replaces any earlier one if field 0 repeats.
              Success = new TPacket();
              Success.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("finish_transaction_v2_result");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();

      if (this.__isset.success && (this.Success != null))
      {
        field.Name = "Success";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 0;
        oprot.WriteFieldBegin(field);
        this.Success.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("finish_transaction_v2_result(");
      __sb.Append("Success: ");
      __sb.Append(Success== null? "<null>" : Success.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }

  }


  /// <summary>
  /// Request body of finish_transaction_v3: two string lists (ids 1 and 2) and player_id (I64, id
  /// 3). The lists are independent on the wire, and nothing here relates their lengths.
  /// </summary>
  [Serializable]
  public class finish_transaction_v3_args : Thrift.Protocol.TBase
  {
    private System.Collections.Generic.List<string> _signed_data_list;
    private System.Collections.Generic.List<string> _signature_list;
    private long _player_id;

    /// <summary>
    /// The setter stores the list reference it is given, not a copy.
    /// </summary>
    public System.Collections.Generic.List<string> Signed_data_list
    {
      get
      {
        return _signed_data_list;
      }
      set
      {
        __isset.signed_data_list = true;
        this._signed_data_list = value;
      }
    }

    public System.Collections.Generic.List<string> Signature_list
    {
      get
      {
        return _signature_list;
      }
      set
      {
        __isset.signature_list = true;
        this._signature_list = value;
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

    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool signed_data_list;
      public bool signature_list;
      public bool player_id;
    }

    /// <summary>
    /// Each list is read as a header with an element count, followed by that many strings. The
    /// element type in the header is not checked; every element is read as a string.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                // A new list is created whenever field 1 appears, so a repeated field replaces the
                // earlier list rather than extending it. An empty list on the wire gives an empty,
                // flagged list, not null.
                Signed_data_list = new System.Collections.Generic.List<string>();
                Thrift.Protocol.TList _list440 = iprot.ReadListBegin();
                // Runs _list440.Count times; for a count of 3 it reads exactly three strings
                // before ReadListEnd.
                for( int _i441 = 0; _i441 < _list440.Count; ++_i441)
                {
                  string _elem442;
                  _elem442 = iprot.ReadString();
                  Signed_data_list.Add(_elem442);
                }
                iprot.ReadListEnd();
              }
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                // Same handling for field 2: a fresh list, then Count strings.
                Signature_list = new System.Collections.Generic.List<string>();
                Thrift.Protocol.TList _list443 = iprot.ReadListBegin();
                for( int _i444 = 0; _i444 < _list443.Count; ++_i444)
                {
                  string _elem445;
                  _elem445 = iprot.ReadString();
                  Signature_list.Add(_elem445);
                }
                iprot.ReadListEnd();
              }
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.I64) {
              Player_id = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Each list is written as a List field. Its header records UTF8 elements and the current
    /// count, and the strings follow; ["a","b"] becomes header (UTF8, 2), "a", "b". An empty list
    /// is written with count 0.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("finish_transaction_v3_args");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      if (Signed_data_list != null && __isset.signed_data_list) {
        field.Name = "signed_data_list";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.UTF8, Signed_data_list.Count));
          foreach (string _iter446 in Signed_data_list)
          {
            oprot.WriteString(_iter446);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (Signature_list != null && __isset.signature_list) {
        field.Name = "signature_list";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.UTF8, Signature_list.Count));
          foreach (string _iter447 in Signature_list)
          {
            oprot.WriteString(_iter447);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Written whenever flagged, including when the value is 0.
      if (__isset.player_id) {
        field.Name = "player_id";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Player_id);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// List&lt;string&gt; does not override ToString, so the two lists print as their type name,
    /// not their contents.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("finish_transaction_v3_args(");
      __sb.Append("Signed_data_list: ");
      __sb.Append(Signed_data_list);
      __sb.Append(",Signature_list: ");
      __sb.Append(Signature_list);
      __sb.Append(",Player_id: ");
      __sb.Append(Player_id);
      __sb.Append(")");
      return __sb.ToString();
    }

  }


  /// <summary>
  /// Reply body of finish_transaction_v3, with its TPacket in field 0.
  /// </summary>
  [Serializable]
  public class finish_transaction_v3_result : Thrift.Protocol.TBase
  {
    private TPacket _success;

    public TPacket Success
    {
      get
      {
        return _success;
      }
      set
      {
        __isset.success = true;
        this._success = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool success;
    }

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 0:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              // Decodes a new TPacket for field 0; other fields are skipped.
              Success = new TPacket();
              Success.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("finish_transaction_v3_result");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();

      if (this.__isset.success && (this.Success != null))
      {
        field.Name = "Success";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 0;
        oprot.WriteFieldBegin(field);
        this.Success.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("finish_transaction_v3_result(");
      __sb.Append("Success: ");
      __sb.Append(Success== null? "<null>" : Success.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }

  }


  /// <summary>
  /// Request body of get_wampum_info: one string list in field id 1.
  /// </summary>
  [Serializable]
  public class get_wampum_info_args : Thrift.Protocol.TBase
  {
    private System.Collections.Generic.List<string> _wids;

    public System.Collections.Generic.List<string> Wids
    {
      get
      {
        return _wids;
      }
      set
      {
        // The flag is set even for a null list; the null check in Write keeps it off the wire.
        __isset.wids = true;
        this._wids = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool wids;
    }

    /// <summary>
    /// Field 1 must be a List; anything else is skipped, and Wids stays unset and null.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                // A new list for each occurrence of field 1. An empty list on the wire gives an
                // empty, flagged list.
                Wids = new System.Collections.Generic.List<string>();
                Thrift.Protocol.TList _list2064 = iprot.ReadListBegin();
                for( int _i2065 = 0; _i2065 < _list2064.Count; ++_i2065)
                {
                  string _elem2066;
                  _elem2066 = iprot.ReadString();
                  Wids.Add(_elem2066);
                }
                iprot.ReadListEnd();
              }
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("get_wampum_info_args");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      // A null or unflagged list is skipped; an empty list is written with a count of 0.
      if (Wids != null && __isset.wids) {
        field.Name = "wids";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.UTF8, Wids.Count));
          foreach (string _iter2067 in Wids)
          {
            oprot.WriteString(_iter2067);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints the list's type name rather than its elements.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("get_wampum_info_args(");
      __sb.Append("Wids: ");
      __sb.Append(Wids);
      __sb.Append(")");
      return __sb.ToString();
    }

  }


  /// <summary>
  /// Reply body of get_wampum_info: a list of TWampumInfo structs in field 0.
  /// </summary>
  [Serializable]
  public class get_wampum_info_result : Thrift.Protocol.TBase
  {
    private System.Collections.Generic.List<TWampumInfo> _success;

    public System.Collections.Generic.List<TWampumInfo> Success
    {
      get
      {
        return _success;
      }
      set
      {
        __isset.success = true;
        this._success = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool success;
    }

    /// <summary>
    /// Field 0 must be a List. Each element is decoded as a TWampumInfo in turn and appended, so
    /// the reply order is kept.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 0:
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                // A new list each time field 0 appears, so a repeat replaces earlier elements.
                Success = new System.Collections.Generic.List<TWampumInfo>();
                Thrift.Protocol.TList _list1720 = iprot.ReadListBegin();
                for( int _i1721 = 0; _i1721 < _list1720.Count; ++_i1721)
                {
                  TWampumInfo _elem1722;
                  _elem1722 = new TWampumInfo();
                  _elem1722 = new TWampumInfo();
                  // Each element's Read consumes its struct from the protocol before the loop
                  // moves to the next element.
                  _elem1722.Read(iprot);
                  Success.Add(_elem1722);
                }
                iprot.ReadListEnd();
              }
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("get_wampum_info_result");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();

      // A flagged null list writes no field. An empty list writes field 0 with a count of 0, which
      // the client returns as an empty list.
      if (this.__isset.success && (this.Success != null))
      {
        field.Name = "Success";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 0;
        oprot.WriteFieldBegin(field);
        {
          // The header records Struct as the element type and the list's count, and then each
          // TWampumInfo writes itself.
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Success.Count));
          foreach (TWampumInfo _iter2068 in Success)
          {
            _iter2068.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("get_wampum_info_result(");
      __sb.Append("Success: ");
      // Prints the list's type name rather than its elements.
      __sb.Append(Success);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

  /// <summary>
  /// Service contract that Processor calls into and Client implements; each method is one remote
  /// call. If an implementation returns null, no result field is sent, and the calling Client
  /// throws MissingResult.
  /// </summary>
  public interface Iface  {
    TPacket start_transaction_v2(long player_id, string wid, string packageName);
    /// <param name="price">
    /// price is added in string format for this method
    /// </param>
    TPacket start_transaction_v3(long player_id, string wid, string packageName, string price);
    TPacket get_nonce(long player_id, string notificationIds);
    TPacket finish_transaction_v2(string signed_data, string signature, long player_id);
    TPacket finish_transaction_v3(System.Collections.Generic.List<string> signed_data_list, System.Collections.Generic.List<string> signature_list, long player_id);
    System.Collections.Generic.List<TWampumInfo> get_wampum_info(System.Collections.Generic.List<string> wids);
  }

}
