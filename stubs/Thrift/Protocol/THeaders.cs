// Stand-in for the Thrift C# runtime: the headers a protocol reads and writes around structs,
// fields, lists, maps and messages.
namespace Thrift.Protocol
{
	public struct TStruct
	{
		public TStruct(string name) : this() { Name = name; }

		public string Name { get; set; }
	}

	public struct TField
	{
		public TField(string name, TType type, short id) : this()
		{
			Name = name;
			Type = type;
			ID = id;
		}

		public string Name { get; set; }
		public TType Type { get; set; }
		public short ID { get; set; }
	}

	public struct TList
	{
		public TList(TType elementType, int count) : this()
		{
			ElementType = elementType;
			Count = count;
		}

		public TType ElementType { get; set; }
		public int Count { get; set; }
	}

	public struct TMap
	{
		public TMap(TType keyType, TType valueType, int count) : this()
		{
			KeyType = keyType;
			ValueType = valueType;
			Count = count;
		}

		public TType KeyType { get; set; }
		public TType ValueType { get; set; }
		public int Count { get; set; }
	}

	public struct TMessage
	{
		public TMessage(string name, TMessageType type, int seqid) : this()
		{
			Name = name;
			Type = type;
			SeqID = seqid;
		}

		public string Name { get; set; }
		public TMessageType Type { get; set; }
		public int SeqID { get; set; }
	}
}
