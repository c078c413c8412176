// The stand-in for the game's server: `GameServer <state.json> [more.json ...] [port]` serves the
// server list and the game's requests on http://127.0.0.1:<port>/ and relays chat on port + 1; a
// further state file lays its fields over the first's. It keeps no rules of
// the game: every reply is made of the state file's fields (see state.json), encoded by schema.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>
	/// The HTTP side: GET /serverlist... answers the server list as JSON, POST answers a protobuf
	/// RequestDataPack with a ResponseDataPack made from the state file.
	/// </summary>
	public static class Program
	{
		static JsonObject _state;
		static ProtoSchema _schema;
		static int _port;

		public static int Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.Error.WriteLine("usage: GameServer <state.json> [more.json ...] [port]");
				return 2;
			}
			_state = new JsonObject();
			_port = 8080;
			foreach (string arg in args)
			{
				if (arg.EndsWith(".json"))
					Overlay(_state, JsonNode.Parse(File.ReadAllText(arg)).AsObject());
				else
					_port = int.Parse(arg);
			}
			_schema = ProtoSchema.Load(Path.Combine(AppContext.BaseDirectory, "schema.json"));

			// Encodes every reply once, so a field that the schema lacks stops the start, not a request.
			List<string> ops = new List<string> { "login", "query_info" };
			if (_state["replies"] != null)
			{
				foreach (KeyValuePair<string, JsonNode> reply in _state["replies"].AsObject())
					ops.Add(reply.Key);
			}
			foreach (string op in ops)
			{
				try
				{
					Reply(op);
				}
				catch (Exception e) when (e is InvalidDataException || e is FormatException || e is InvalidOperationException)
				{
					Console.Error.WriteLine(args[0] + ", reply to " + op + ": " + e.Message);
					return 1;
				}
			}

			new ChatRelay(_schema, _port + 1).Start();
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + _port + "/");
			listener.Start();
			Console.WriteLine("game server on http://127.0.0.1:" + _port + "/, chat on 127.0.0.1:" + (_port + 1));
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					Answer(context);
				}
				catch (Exception e)
				{
					Console.WriteLine("error: " + e.Message);
					context.Response.StatusCode = 500;
				}
				context.Response.Close();
			}
		}

		static void Answer(HttpListenerContext context)
		{
			string path = context.Request.RawUrl;
			byte[] body;
			if (context.Request.HttpMethod == "GET" && path.StartsWith("/serverlist"))
			{
				Console.WriteLine("GET " + path);
				body = Encoding.UTF8.GetBytes(ServerList().ToJsonString());
				context.Response.ContentType = "application/json";
			}
			else if (context.Request.HttpMethod == "POST")
			{
				MemoryStream request = new MemoryStream();
				context.Request.InputStream.CopyTo(request);
				JsonObject pack = _schema.Decode("RequestDataPack", request.ToArray());
				string op = (string)pack["op"] ?? "";
				string session = (string)pack["sessionId"] ?? "";
				Console.WriteLine("POST " + path + " op=" + op + " session=" + session);
				body = Reply(op);
				context.Response.ContentType = "application/octet-stream";
			}
			else
			{
				Console.WriteLine(context.Request.HttpMethod + " " + path + " (not served)");
				context.Response.StatusCode = 404;
				return;
			}
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
		}

		/// <summary>
		/// The state's "server" object, or each of its "server" list, with this machine's chat address
		/// and a game URL that names the server's Id (/s<Id>/), so the log shows which one is played.
		/// </summary>
		static JsonObject ServerList()
		{
			JsonArray servers = _state["server"] is JsonArray list ? list.DeepClone().AsArray() : new JsonArray(_state["server"].DeepClone());
			foreach (JsonNode server in servers)
			{
				server["URL"] = "http://127.0.0.1:" + _port + "/s" + server["Id"] + "/";
				server["ChatHost"] = "127.0.0.1";
				server["ChatPort"] = _port + 1;
			}
			return new JsonObject { ["Data"] = servers };
		}

		/// <summary>
		/// A later state file's field goes over the earlier one's: an object field by its own fields
		/// (so a file can change one field of the player's user), any other whole.
		/// </summary>
		static void Overlay(JsonObject state, JsonObject part)
		{
			foreach (KeyValuePair<string, JsonNode> field in part)
			{
				if (state[field.Key] is JsonObject inner && field.Value is JsonObject)
					Overlay(inner, field.Value.AsObject());
				else
					state[field.Key] = field.Value == null ? null : field.Value.DeepClone();
			}
		}

		/// <summary>
		/// op and ret = 0, then the state's "common" fields, for "login" its "session" and the
		/// stamp, for "query_info" its "player", and last its "replies" entry named by the op (whose
		/// "ret" answers an error code in place of 0). A reply's "user" is the player's user with
		/// the entry's fields laid over it, as the game takes a reply's user whole.
		/// </summary>
		static byte[] Reply(string op)
		{
			JsonObject reply = new JsonObject { ["op"] = op, ["ret"] = 0 };
			Merge(reply, _state["common"]);
			if (op == "login")
			{
				Merge(reply, _state["session"]);
				reply["stamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			}
			else if (op == "query_info")
			{
				Merge(reply, _state["player"]);
			}
			if (_state["replies"] != null)
				Merge(reply, _state["replies"][op]);
			if (reply["user"] is JsonObject changed)
			{
				JsonObject user = _state["player"]["user"].DeepClone().AsObject();
				Overlay(user, changed);
				reply["user"] = user;
			}
			return _schema.Encode("ResponseDataPack", reply);
		}

		static void Merge(JsonObject reply, JsonNode part)
		{
			if (part == null)
				return;
			foreach (KeyValuePair<string, JsonNode> field in part.AsObject())
				reply[field.Key] = field.Value == null ? null : field.Value.DeepClone();
		}
	}
}
