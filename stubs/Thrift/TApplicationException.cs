// Stand-in for the Thrift C# runtime (classic synchronous API): the error a service call returns,
// read and written as the struct { 1: string message, 2: i32 type }.
using Thrift.Protocol;

namespace Thrift
{
	public class TApplicationException : TException
	{
		/// <summary>
		/// Only six of Thrift's exception types are named here, where Thrift has more, such as
		/// InternalError and ProtocolError; any later code read from the wire is still cast to this
		/// enum as a bare number.
		/// </summary>
		public enum ExceptionType
		{
			Unknown,
			UnknownMethod,
			InvalidMessageType,
			WrongMethodName,
			BadSequenceID,
			MissingResult
		}

		protected ExceptionType type;

		public TApplicationException() { }

		public TApplicationException(ExceptionType type, string message) : base(message)
		{
			this.type = type;
		}

		public static TApplicationException Read(TProtocol iprot)
		{
			string message = null;
			ExceptionType type = ExceptionType.Unknown;
			iprot.ReadStructBegin();
			while (true) {
				TField field = iprot.ReadFieldBegin();
				if (field.Type == TType.Stop) {
					break;
				}
				if (field.ID == 1 && (field.Type == TType.String || field.Type == TType.UTF8)) {
					message = iprot.ReadString();
				} else if (field.ID == 2 && field.Type == TType.I32) {
					type = (ExceptionType)iprot.ReadI32();
				} else {
					TProtocolUtil.Skip(iprot, field.Type);
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
			return new TApplicationException(type, message);
		}

		public void Write(TProtocol oprot)
		{
			oprot.WriteStructBegin(new TStruct("TApplicationException"));
			if (!string.IsNullOrEmpty(Message)) {
				oprot.WriteFieldBegin(new TField("message", TType.String, 1));
				oprot.WriteString(Message);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldBegin(new TField("type", TType.I32, 2));
			oprot.WriteI32((int)type);
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}
	}
}
