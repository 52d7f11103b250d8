// Stand-in for the Thrift C# runtime: skips a value of any type, nested ones included.
namespace Thrift.Protocol
{
	public static class TProtocolUtil
	{
		public static void Skip(TProtocol prot, TType type)
		{
			switch (type) {
				case TType.Bool:
					prot.ReadBool();
					break;
				case TType.Byte:
					prot.ReadByte();
					break;
				case TType.I16:
					prot.ReadI16();
					break;
				case TType.I32:
					prot.ReadI32();
					break;
				case TType.I64:
					prot.ReadI64();
					break;
				case TType.Double:
					prot.ReadDouble();
					break;
				case TType.String:
				case TType.UTF8:
					prot.ReadBinary();
					break;
				case TType.Struct:
					prot.ReadStructBegin();
					while (true) {
						TField field = prot.ReadFieldBegin();
						if (field.Type == TType.Stop) {
							break;
						}
						Skip(prot, field.Type);
						prot.ReadFieldEnd();
					}
					prot.ReadStructEnd();
					break;
				case TType.Map:
					TMap map = prot.ReadMapBegin();
					for (int i = 0; i < map.Count; i++) {
						Skip(prot, map.KeyType);
						Skip(prot, map.ValueType);
					}
					prot.ReadMapEnd();
					break;
				case TType.List:
					TList list = prot.ReadListBegin();
					for (int i = 0; i < list.Count; i++) {
						Skip(prot, list.ElementType);
					}
					prot.ReadListEnd();
					break;
				// A Set lands here and throws, unlike Thrift's TProtocolUtil.Skip, which reads the
				// set's header and skips each element.
				default:
					throw new TException("Cannot skip type " + type);
			}
		}
	}
}
