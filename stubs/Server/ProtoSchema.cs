// The stand-in for the game's server: a protobuf wire codec driven by schema.json, so the server
// needs none of the game's classes. schema.json maps each message type to its fields:
// "Type": { "field": [number, "type"] }, where type is int, long, bool, string, float, double,
// datetime (unix seconds, in protobuf-net's DateTime encoding) or a message type's name (a map is
// a message type of key 1 and value 2), with "[]" after it for a list. Enums are "int". Messages
// are JSON objects; a list is a JSON array. Decoding (requests and chat messages) needs no datetime.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>
	/// Encodes JSON objects as protobuf messages and decodes them back, by field name and number.
	/// </summary>
	sealed class ProtoSchema
	{
		sealed class Field
		{
			public string Name;
			public int Number;
			public string Type;
			public bool Repeated;
		}

		const int Varint = 0, Fixed64 = 1, LengthDelimited = 2, Fixed32 = 5;

		readonly Dictionary<string, Dictionary<string, Field>> _byName = new Dictionary<string, Dictionary<string, Field>>();
		readonly Dictionary<string, Dictionary<int, Field>> _byNumber = new Dictionary<string, Dictionary<int, Field>>();

		public static ProtoSchema Load(string path)
		{
			ProtoSchema schema = new ProtoSchema();
			foreach (KeyValuePair<string, JsonNode> type in JsonNode.Parse(File.ReadAllText(path)).AsObject())
			{
				if (type.Key == "//")
					continue;
				Dictionary<string, Field> byName = new Dictionary<string, Field>();
				Dictionary<int, Field> byNumber = new Dictionary<int, Field>();
				foreach (KeyValuePair<string, JsonNode> f in type.Value.AsObject())
				{
					string fieldType = (string)f.Value[1];
					Field field = new Field { Name = f.Key, Number = (int)f.Value[0], Type = fieldType.TrimEnd('[', ']'), Repeated = fieldType.EndsWith("[]") };
					byName[field.Name] = field;
					byNumber[field.Number] = field;
				}
				schema._byName[type.Key] = byName;
				schema._byNumber[type.Key] = byNumber;
			}
			return schema;
		}

		public byte[] Encode(string type, JsonObject message)
		{
			MemoryStream stream = new MemoryStream();
			Dictionary<string, Field> fields = Fields(type, _byName);
			foreach (KeyValuePair<string, JsonNode> pair in message)
			{
				Field field;
				if (!fields.TryGetValue(pair.Key, out field))
					throw new InvalidDataException(type + "." + pair.Key + " is not in the schema");
				if (pair.Value is JsonArray list)
				{
					foreach (JsonNode item in list)
						WriteField(stream, field, item);
				}
				else if (pair.Value != null)
				{
					WriteField(stream, field, pair.Value);
				}
			}
			return stream.ToArray();
		}

		public JsonObject Decode(string type, byte[] data)
		{
			JsonObject message = new JsonObject();
			Dictionary<int, Field> fields = Fields(type, _byNumber);
			int pos = 0;
			while (pos < data.Length)
			{
				ulong key = ReadVarint(data, ref pos);
				int wire = (int)(key & 7);
				Field field;
				if (!fields.TryGetValue((int)(key >> 3), out field))
				{
					Skip(data, ref pos, wire);
					continue;
				}
				if (wire == LengthDelimited && IsPackable(field.Type))
				{
					int end = (int)ReadVarint(data, ref pos) + pos;
					while (pos < end)
						Add(message, field, ReadScalar(data, ref pos, field.Type));
				}
				else
				{
					Add(message, field, ReadValue(data, ref pos, field.Type));
				}
			}
			return message;
		}

		static Dictionary<TKey, Field> Fields<TKey>(string type, Dictionary<string, Dictionary<TKey, Field>> table)
		{
			Dictionary<TKey, Field> fields;
			if (!table.TryGetValue(type, out fields))
				throw new InvalidDataException(type + " is not in the schema");
			return fields;
		}

		void WriteField(MemoryStream stream, Field field, JsonNode value)
		{
			string text = value.ToJsonString();
			switch (field.Type)
			{
				case "int":
				case "long":
					WriteKey(stream, field.Number, Varint);
					WriteVarint(stream, (ulong)long.Parse(text, CultureInfo.InvariantCulture));
					break;
				case "bool":
					WriteKey(stream, field.Number, Varint);
					WriteVarint(stream, text == "true" ? 1UL : 0UL);
					break;
				case "float":
					WriteKey(stream, field.Number, Fixed32);
					stream.Write(BitConverter.GetBytes(float.Parse(text, CultureInfo.InvariantCulture)));
					break;
				case "double":
					WriteKey(stream, field.Number, Fixed64);
					stream.Write(BitConverter.GetBytes(double.Parse(text, CultureInfo.InvariantCulture)));
					break;
				case "string":
					WriteBytes(stream, field.Number, Encoding.UTF8.GetBytes((string)value));
					break;
				case "datetime":
					// protobuf-net's DateTime: a message of zigzag value (1) and time scale (2, 3 = seconds).
					long seconds = long.Parse(text, CultureInfo.InvariantCulture);
					MemoryStream inner = new MemoryStream();
					WriteKey(inner, 1, Varint);
					WriteVarint(inner, (ulong)((seconds << 1) ^ (seconds >> 63)));
					WriteKey(inner, 2, Varint);
					WriteVarint(inner, 3);
					WriteBytes(stream, field.Number, inner.ToArray());
					break;
				default:
					WriteBytes(stream, field.Number, Encode(field.Type, value.AsObject()));
					break;
			}
		}

		JsonNode ReadValue(byte[] data, ref int pos, string type)
		{
			if (IsPackable(type))
				return ReadScalar(data, ref pos, type);
			int length = (int)ReadVarint(data, ref pos);
			byte[] bytes = new byte[length];
			Array.Copy(data, pos, bytes, 0, length);
			pos += length;
			if (type == "string")
				return JsonValue.Create(Encoding.UTF8.GetString(bytes));
			return Decode(type, bytes);
		}

		static JsonNode ReadScalar(byte[] data, ref int pos, string type)
		{
			switch (type)
			{
				case "float":
					pos += 4;
					return JsonValue.Create(BitConverter.ToSingle(data, pos - 4));
				case "double":
					pos += 8;
					return JsonValue.Create(BitConverter.ToDouble(data, pos - 8));
				case "bool":
					return JsonValue.Create(ReadVarint(data, ref pos) != 0);
				case "int":
					return JsonValue.Create((long)(int)ReadVarint(data, ref pos));
				default:
					return JsonValue.Create((long)ReadVarint(data, ref pos));
			}
		}

		static bool IsPackable(string type)
		{
			return type == "int" || type == "long" || type == "bool" || type == "float" || type == "double";
		}

		static void Add(JsonObject message, Field field, JsonNode value)
		{
			if (!field.Repeated)
			{
				message[field.Name] = value;
				return;
			}
			if (message[field.Name] == null)
				message[field.Name] = new JsonArray();
			message[field.Name].AsArray().Add(value);
		}

		static void Skip(byte[] data, ref int pos, int wire)
		{
			switch (wire)
			{
				case Varint: ReadVarint(data, ref pos); break;
				case Fixed64: pos += 8; break;
				case LengthDelimited: pos += (int)ReadVarint(data, ref pos); break;
				case Fixed32: pos += 4; break;
				default: throw new InvalidDataException("wire type " + wire + " is not supported");
			}
		}

		static ulong ReadVarint(byte[] data, ref int pos)
		{
			ulong value = 0;
			for (int shift = 0; ; shift += 7)
			{
				byte b = data[pos++];
				value |= (ulong)(b & 0x7f) << shift;
				if (b < 0x80)
					return value;
			}
		}

		static void WriteKey(MemoryStream stream, int number, int wire)
		{
			WriteVarint(stream, (ulong)(number << 3 | wire));
		}

		static void WriteBytes(MemoryStream stream, int number, byte[] bytes)
		{
			WriteKey(stream, number, LengthDelimited);
			WriteVarint(stream, (ulong)bytes.Length);
			stream.Write(bytes);
		}

		static void WriteVarint(MemoryStream stream, ulong value)
		{
			while (value >= 0x80)
			{
				stream.WriteByte((byte)(value | 0x80));
				value >>= 7;
			}
			stream.WriteByte((byte)value);
		}
	}
}
