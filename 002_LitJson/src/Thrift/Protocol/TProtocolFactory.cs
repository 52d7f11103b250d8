/*
 * Builds a TProtocol that reads and writes through the given TTransport.
 */
using Thrift.Transport;

namespace Thrift.Protocol
{
	public interface TProtocolFactory 
	{
		TProtocol GetProtocol(TTransport trans);
	}
}
