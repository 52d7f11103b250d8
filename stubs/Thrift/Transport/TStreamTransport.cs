// Stand-in for the Thrift C# runtime: a transport over an input and an output stream.
using System.IO;

namespace Thrift.Transport
{
	public class TStreamTransport : TTransport
	{
		protected Stream inputStream;
		protected Stream outputStream;

		public TStreamTransport(Stream inputStream, Stream outputStream)
		{
			this.inputStream = inputStream;
			this.outputStream = outputStream;
		}

		public override int Read(byte[] buf, int off, int len)
		{
			return inputStream.Read(buf, off, len);
		}

		public override void Write(byte[] buf, int off, int len)
		{
			outputStream.Write(buf, off, len);
		}

		public override void Flush()
		{
			outputStream.Flush();
		}
	}
}
