// Stand-in for the Thrift C# runtime (classic synchronous API): the base of Thrift's exceptions.
using System;

namespace Thrift
{
	public class TException : Exception
	{
		public TException() { }

		public TException(string message) : base(message) { }
	}
}
