/*
 * Handles one call by reading the request from iprot and writing the reply to oprot.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace Thrift
{
    public interface TProcessor 
    {
      bool Process(TProtocol iprot, TProtocol oprot);
    }
}
