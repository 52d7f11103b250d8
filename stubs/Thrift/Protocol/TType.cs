// Stand-in for the Thrift C# runtime: the type tags of the wire format. UTF8 is the tag the game's
// generated code gives its string fields; it is read and written as a string.
namespace Thrift.Protocol
{
	public enum TType : byte
	{
		Stop = 0,
		Void = 1,
		Bool = 2,
		Byte = 3,
		Double = 4,
		I16 = 6,
		I32 = 8,
		I64 = 10,
		String = 11,
		Struct = 12,
		Map = 13,
		Set = 14,
		List = 15,
		UTF8 = 16
	}
}
