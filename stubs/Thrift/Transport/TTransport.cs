// Stand-in for the Thrift C# runtime: the byte channel under a protocol.
namespace Thrift.Transport
{
	public abstract class TTransport
	{
		public abstract int Read(byte[] buf, int off, int len);

		public int ReadAll(byte[] buf, int off, int len)
		{
			int got = 0;
			while (got < len) {
				int ret = Read(buf, off + got, len - got);
				if (ret <= 0) {
					throw new TException("End of stream: " + got + " of " + len + " bytes read");
				}
				got += ret;
			}
			return got;
		}

		public abstract void Write(byte[] buf, int off, int len);

		public virtual void Flush() { }
	}
}
