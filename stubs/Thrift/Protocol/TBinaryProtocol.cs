// Stand-in for the Thrift C# runtime: the binary protocol, big-endian, with the strict versioned
// message header.
using System;
using Thrift.Transport;

namespace Thrift.Protocol
{
	public class TBinaryProtocol : TProtocol
	{
		// A message header starts with this version word, or'ed with the message type.
		const uint Version1 = 0x80010000;

		private byte[] buf = new byte[8];

		public TBinaryProtocol(TTransport trans) : base(trans) { }

		public override void WriteMessageBegin(TMessage message)
		{
			WriteI32((int)(Version1 | (uint)message.Type));
			WriteString(message.Name);
			WriteI32(message.SeqID);
		}

		public override void WriteMessageEnd() { }

		public override void WriteStructBegin(TStruct struc) { }

		public override void WriteStructEnd() { }

		public override void WriteFieldBegin(TField field)
		{
			WriteByte((sbyte)field.Type);
			WriteI16(field.ID);
		}

		public override void WriteFieldEnd() { }

		public override void WriteFieldStop()
		{
			WriteByte((sbyte)TType.Stop);
		}

		public override void WriteMapBegin(TMap map)
		{
			WriteByte((sbyte)map.KeyType);
			WriteByte((sbyte)map.ValueType);
			WriteI32(map.Count);
		}

		public override void WriteMapEnd() { }

		public override void WriteListBegin(TList list)
		{
			WriteByte((sbyte)list.ElementType);
			WriteI32(list.Count);
		}

		public override void WriteListEnd() { }

		public override void WriteBool(bool b)
		{
			WriteByte(b ? (sbyte)1 : (sbyte)0);
		}

		public override void WriteByte(sbyte b)
		{
			buf[0] = (byte)b;
			trans.Write(buf, 0, 1);
		}

		public override void WriteI16(short i16)
		{
			WriteBigEndian(i16, 2);
		}

		public override void WriteI32(int i32)
		{
			WriteBigEndian(i32, 4);
		}

		public override void WriteI64(long i64)
		{
			WriteBigEndian(i64, 8);
		}

		public override void WriteDouble(double d)
		{
			WriteI64(BitConverter.DoubleToInt64Bits(d));
		}

		public override void WriteBinary(byte[] b)
		{
			WriteI32(b.Length);
			trans.Write(b, 0, b.Length);
		}

		private void WriteBigEndian(long value, int size)
		{
			for (int i = 0; i < size; i++) {
				buf[i] = (byte)(value >> (8 * (size - 1 - i)));
			}
			trans.Write(buf, 0, size);
		}

		/// <summary>
		/// Only the versioned header is read here, so a header without the version word throws;
		/// Thrift's TBinaryProtocol, whose default has strict reading off, also accepts the older
		/// unversioned header.
		/// </summary>
		public override TMessage ReadMessageBegin()
		{
			uint head = (uint)ReadI32();
			if ((head & 0xffff0000) != Version1) {
				throw new TException("Bad message header " + head.ToString("x8"));
			}
			TMessage message = new TMessage();
			message.Type = (TMessageType)(head & 0xff);
			message.Name = ReadString();
			message.SeqID = ReadI32();
			return message;
		}

		public override void ReadMessageEnd() { }

		public override TStruct ReadStructBegin()
		{
			return new TStruct();
		}

		public override void ReadStructEnd() { }

		public override TField ReadFieldBegin()
		{
			TField field = new TField();
			field.Type = (TType)ReadByte();
			if (field.Type != TType.Stop) {
				field.ID = ReadI16();
			}
			return field;
		}

		public override void ReadFieldEnd() { }

		public override TMap ReadMapBegin()
		{
			TMap map = new TMap();
			map.KeyType = (TType)ReadByte();
			map.ValueType = (TType)ReadByte();
			map.Count = ReadI32();
			return map;
		}

		public override void ReadMapEnd() { }

		public override TList ReadListBegin()
		{
			TList list = new TList();
			list.ElementType = (TType)ReadByte();
			list.Count = ReadI32();
			return list;
		}

		public override void ReadListEnd() { }

		public override bool ReadBool()
		{
			return ReadByte() == 1;
		}

		public override sbyte ReadByte()
		{
			trans.ReadAll(buf, 0, 1);
			return (sbyte)buf[0];
		}

		public override short ReadI16()
		{
			return (short)ReadBigEndian(2);
		}

		public override int ReadI32()
		{
			return (int)ReadBigEndian(4);
		}

		public override long ReadI64()
		{
			return ReadBigEndian(8);
		}

		public override double ReadDouble()
		{
			return BitConverter.Int64BitsToDouble(ReadI64());
		}

		public override byte[] ReadBinary()
		{
			int size = ReadI32();
			byte[] b = new byte[size];
			trans.ReadAll(b, 0, size);
			return b;
		}

		private long ReadBigEndian(int size)
		{
			trans.ReadAll(buf, 0, size);
			long value = 0;
			for (int i = 0; i < size; i++) {
				value = (value << 8) | buf[i];
			}
			// sign-extend the shorter forms
			int shift = 64 - 8 * size;
			return (value << shift) >> shift;
		}
	}
}
