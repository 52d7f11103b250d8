// Game-server stand-in: one client on the game socket. Framing as SocketGameManager reads and writes it: a 4-byte
// little-endian length, then a TPacket in Thrift's binary protocol whose payload is the message (ThriftUtils encodes,
// compresses and decodes it). Each request goes through the MessageHandlers table; a reply goes back on the same socket.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Net.Sockets;
using Thrift.Protocol;

namespace GameServerStandIn
{
	sealed class Connection
	{
		// SocketGameManager's receive buffer: a longer frame is a broken stream.
		const int MaxFrame = 51200;

		readonly GameServer server;
		readonly TcpClient client;
		readonly NetworkStream stream;
		public readonly long Id;

		// The player signed in on this connection (SSOSignIn, SSOSignUp), else null.
		public PlayerRecord Player;

		public Connection(GameServer server, TcpClient client, long id)
		{
			this.server = server;
			this.client = client;
			stream = client.GetStream();
			Id = id;
		}

		public void Run()
		{
			GameServer.Log("#" + Id + " connected");
			try {
				byte[] length = new byte[4];
				while (stream.ReadAtLeast(length, 4, false) == 4) {
					uint size = BinaryPrimitives.ReadUInt32LittleEndian(length);
					if (size > MaxFrame)
						throw new IOException("frame of " + size + " bytes");
					byte[] body = new byte[size];
					stream.ReadExactly(body);
					TPacket packet = (TPacket)ThriftUtils.ObjectFromThriftData(typeof(TPacket), body);
					TBase request = (TBase)ThriftUtils.DecodeMessage(packet);
					lock (server.Gate) {
						if (request == null)
							GameServer.Log("#" + Id + " <- unknown message id " + packet.Msg_id);
						else
							server.Handlers.Answer(this, request);
					}
				}
			}
			catch (Exception e) {
				if (!(e is ObjectDisposedException))
					GameServer.Log("#" + Id + " " + e.GetType().Name + ": " + e.Message);
			}
			lock (server.Gate) {
				server.Sockets.Closed(this);
			}
			Close();
			GameServer.Log("#" + Id + " disconnected");
		}

		// Called under server.Gate, which keeps the message's objects still while it is encoded.
		public void Send(TBase message)
		{
			TPacket packet = ThriftUtils.EncodeMessage(message);
			packet.Session_id = Id;
			byte[] body = ThriftUtils.ThriftData(packet);
			byte[] frame = new byte[4 + body.Length];
			BinaryPrimitives.WriteInt32LittleEndian(frame, body.Length);
			body.CopyTo(frame, 4);
			stream.Write(frame, 0, frame.Length);
		}

		public void Close()
		{
			client.Close();
		}
	}
}
