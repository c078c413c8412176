// The stand-in for the game's server: the chat relay. Frames are as the game's chat client writes
// them: int32 id and int32 length (BitConverter order), the protobuf body, then "\r\n"; replies are
// framed the same way without the "\r\n", as the client reads them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// 1001 (join) answers ResponseUserJoin with errorCode 0; 2001 (union) and 3001 (world)
	/// messages go to every joined client, the sender included, as ResponseSendMessage.
	/// </summary>
	sealed class ChatRelay
	{
		const int Join = 1001, UnionMessage = 2001, WorldMessage = 3001;

		readonly ProtoSchema _schema;
		readonly TcpListener _listener;
		readonly List<NetworkStream> _joined = new List<NetworkStream>();

		public ChatRelay(ProtoSchema schema, int port)
		{
			_schema = schema;
			_listener = new TcpListener(IPAddress.Loopback, port);
		}

		public void Start()
		{
			_listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		void Accept()
		{
			while (true)
			{
				TcpClient client = _listener.AcceptTcpClient();
				new Thread(() => Serve(client)) { IsBackground = true }.Start();
			}
		}

		void Serve(TcpClient client)
		{
			NetworkStream stream = client.GetStream();
			try
			{
				byte[] head = new byte[8];
				while (true)
				{
					stream.ReadExactly(head);
					int id = BitConverter.ToInt32(head, 0);
					byte[] body = new byte[BitConverter.ToInt32(head, 4)];
					stream.ReadExactly(body);
					stream.ReadExactly(new byte[2]);
					Relay(stream, id, body);
				}
			}
			catch (IOException)
			{
			}
			catch (Exception e)
			{
				Console.WriteLine("CHAT error: " + e.Message);
			}
			lock (_joined)
				_joined.Remove(stream);
			client.Close();
		}

		void Relay(NetworkStream from, int id, byte[] body)
		{
			if (id == Join)
			{
				JsonObject join = _schema.Decode("RequestUserJoin", body);
				Console.WriteLine("CHAT join user=" + join["userId"] + " name=" + join["userName"]);
				lock (_joined)
				{
					_joined.Add(from);
					Send(from, Join, _schema.Encode("ResponseUserJoin", new JsonObject { ["errorCode"] = 0 }));
				}
				return;
			}
			if (id != UnionMessage && id != WorldMessage)
			{
				Console.WriteLine("CHAT " + id + " (not relayed)");
				return;
			}
			JsonObject request = _schema.Decode("RequestSendMessage", body);
			Console.WriteLine("CHAT " + id + " user=" + request["userId"] + " message=" + request["message"]);
			JsonObject message = new JsonObject { ["errorCode"] = 0 };
			foreach (string field in new[] { "userId", "userName", "message", "vipLevel" })
				message[field] = request[field] == null ? null : request[field].DeepClone();
			byte[] reply = _schema.Encode("ResponseSendMessage", message);
			lock (_joined)
			{
				foreach (NetworkStream to in _joined)
					Send(to, id, reply);
			}
		}

		static void Send(NetworkStream to, int id, byte[] body)
		{
			byte[] frame = new byte[8 + body.Length];
			BitConverter.GetBytes(id).CopyTo(frame, 0);
			BitConverter.GetBytes(body.Length).CopyTo(frame, 4);
			body.CopyTo(frame, 8);
			try
			{
				to.Write(frame);
			}
			catch (IOException)
			{
			}
		}
	}
}
