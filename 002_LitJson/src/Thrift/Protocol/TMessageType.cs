/*
 * Thrift message kinds; these numbers are part of the wire format.
 */
using System;
using Thrift.Transport;

namespace Thrift.Protocol
{
	public enum TMessageType
	{
		Call = 1,
		Reply = 2,
		Exception = 3,
		Oneway = 4
	}
}
