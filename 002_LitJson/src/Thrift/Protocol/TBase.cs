/*
 * Contract for Thrift structures that read and write themselves through a TProtocol.
 */
namespace Thrift.Protocol
{
	public interface TBase 
	{
		void Read(TProtocol tProtocol);
		void Write(TProtocol tProtocol);
	}
}
