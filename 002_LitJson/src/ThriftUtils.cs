/*
 * Converts between message objects and the bytes carried in TPacket frames. A static constructor
 * builds two-way maps between message ids and types from Constants.MSGID_TO_CLASSNAME.
 * EncodeMessage and DecodeMessage use these maps to set or resolve the id. They serialize through
 * the object's own Thrift Write or Read, called by reflection with a binary protocol over a
 * MemoryStream, and compress or decompress the payload with zlib.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using Ionic.Zlib;
using Thrift.Protocol;
using Thrift.Transport;

public class ThriftUtils 
{
    // for decoding messages
    public static Dictionary<Type, int> ClasstypeToMsgId = new Dictionary<Type, int>();
    public static Dictionary<int, Type> MsgIdToClasstype = new Dictionary<int, Type>();

    // Don't compress message if the size is lower than MsgCompressMinSize
    public static int MsgCompressMinSize = 300;

    static ThriftUtils()
    {
        // Class names that Type.GetType cannot resolve are skipped, so their ids decode as
        // unknown.
        foreach (KeyValuePair<int, string> pair in Constants.MSGID_TO_CLASSNAME) {
            Type type = Type.GetType(pair.Value);
            if (type != null) {
                ClasstypeToMsgId[type] = pair.Key;
                MsgIdToClasstype[pair.Key] = type;
            }
        }
    }
    
    public static object ObjectFromThriftData(Type type, byte[] binary)
    {
        try {
            object obj = Activator.CreateInstance(type);
            LoadThriftDataToObject(binary, obj);
            return obj;
        }
        catch (Exception ex) {
            string error = string.Format("Error raised from ObjectFromThriftData(), {0}:\n{1}", type, ex);
            HNDebug.LogWarning(error);
            // Rethrows after logging. A failure inside Read arrives as a TargetInvocationException
            // from the reflective call, which is what the socket receive loop catches.
            throw ex;
        }
    }

    public static byte[] ThriftData(object obj)
    {
        MemoryStream stream = new MemoryStream();
        
        var trans = new TStreamTransport(stream, stream);
        TProtocol protocol = new TBinaryProtocol(trans);
        
        MethodInfo mi = obj.GetType().GetMethod("Write");
        mi.Invoke(obj, new object[] { protocol});
        return stream.ToArray();
    }

    public static void LoadThriftDataToObject(byte[] binary, object obj)
    {
        MemoryStream stream = new MemoryStream(binary);
        
        var trans = new TStreamTransport(stream, stream);
        TProtocol protocol = new TBinaryProtocol(trans);
        
        MethodInfo mi = obj.GetType().GetMethod("Read");
        mi.Invoke(obj, new object[] { protocol});
    }

    /// <summary>
    /// Copies fields by serializing tObj and reading those bytes into obj, so the two need matching
    /// Thrift field layouts.
    /// </summary>
    public static object CopyThriftObjectToObject(object tObj, object obj)
    {
        byte[] binary = ThriftData(tObj);
        LoadThriftDataToObject(binary, obj);
        return obj;
    }
    
    public static object DecodeMessage(TPacket packet)
    {
        byte[] payload = packet.Msg_payload;      
        Type type = TypeFromMsgId(packet.Msg_id);
        
        if (type == null) {
            string error = string.Format(GameManagerStrings.UnknownMessageId, packet.Msg_id);
            HNDebug.LogWarning(error);
            return null;
        }
        
        if (packet.Is_compressed) {
            payload = ZlibStream.UncompressBuffer(payload);
        }
        
        return ObjectFromThriftData(type, payload);
    }

    public static TPacket EncodeMessage(object msg)
    {
        TPacket packet = new TPacket();
        packet.Msg_id = MsgIdFromType(msg.GetType());

        packet.Is_compressed = false;
        byte[] thriftData = ThriftData(msg);
        
        // Payloads over 300 bytes are compressed; one of exactly 300 bytes is sent as is.
        if (thriftData.Length > MsgCompressMinSize) {
            packet.Is_compressed = true;
            thriftData = ZlibStream.CompressBuffer(thriftData);
        }
        packet.Msg_payload = thriftData;

        return packet;
    }

    public static System.Type TypeFromMsgId(int msgid)
    {
        if ( ! MsgIdToClasstype.ContainsKey(msgid)) {
            return null;
        }

        return MsgIdToClasstype[msgid];
    }

    public static int MsgIdFromType(System.Type type)
    {
        // The dictionary indexer throws KeyNotFoundException for a type with no message id, unlike
        // TypeFromMsgId, which returns null.
        return ClasstypeToMsgId[type];
    }
}
