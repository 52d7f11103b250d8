/*
 * Composite format strings for socket, DNS, packet, message, ping and iOS-message log lines. The
 * fields are public static and not readonly, so any code can replace them at run time. Each {n} is
 * filled by position, so a caller must pass its arguments in the order the string expects.
 */
using UnityEngine;

public class GameManagerStrings
{
    /// <summary>
    /// Wraps every logged line: {0} goes inside the second pair of brackets and {1} is the message
    /// body.
    /// </summary>
    public static string LogPrefix = "[SocketGameManager][{0}] {1}";
    
    public static string DnsResolutionSuccess = "DNS resolution: {0} => {1}";
    public static string DnsResolutionFailed = "DNS resolution failed: {0}. Reason: {1}";
    
    public static string SocketConnectionSuccess = "Connected to {0}:{1}";
    public static string SocketConnectionFailed = "Failed to connected to {0}:{1}. Reason: {2}";
    public static string SocketConnectionLost = "Connection to {0}:{1} is lost. Reason: {2}";
    public static string SocketSendBeginFailed = "Failed to send message {0}. Reason: {1}";
    public static string SocketSendEndFailed = "Failed to end sending message. Reason: {0}";
    public static string SocketRecvFailed = "Failed to receive type {0}. Reason: {1}";
    public static string SocketRecvBufferNoEnoughSize = "Recv buffer size {0} is not big enough to recieve required length {1}";

    public static string SendPacketLog = ">> packet length: {0} bytes data: {1}";
		public static string SendPacketLenLog = ">> packet length: {0}";
    public static string SendMessageLog = ">> {0}";
    public static string RecvPacketLog = "<< packet length: {0} bytes data: {1}";
		public static string RecvPacketLenLog = "<< packet length: {0}";
    public static string RecvMessageLog = "<< {0}";
    public static string SocketUnknownTag = "Unknown socket protocol (tag={0})";
    
    public static string UnknownMessageId = "Unknown message id {0}";
    public static string NoMessageHandlerFound = "Can not find handler for message {0}";
    
    /// <summary>
    /// Each {n:0.00} prints two decimals, e.g. 12.3456 becomes 12.35; the arguments are ping time,
    /// server time offset and average latency, in that order.
    /// </summary>
    public static string PongLogServerTimeOffset =  "Ping: time={0:0.00} ms serverTimeOffset={1:0.00} ms ms avgLatency={2:0.00} ms";
    public static string PongLogServerTimeOffset2 = "Estimated serverTimeOffset={0} ms";
    
    public static string NoIOSMessageHandlerFound = "Can not find handler for ios message {0}";
    public static string RecvIOSMessageLog = "Receive iOS message << {0}";
}
