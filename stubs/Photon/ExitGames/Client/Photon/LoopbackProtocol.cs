// Stand-in for Photon's wire protocol (Photon3Unity3D): the framing that PhotonPeer and the game-server
// stand-in speak over TCP on loopback. Not Photon's own binary protocol.
//
// Frame:   int32 length (little-endian) of the body that follows, then the body.
// Body:    byte kind (0 = OperationRequest, 1 = OperationResponse, 2 = EventData), then
//          kind 0: byte operationCode, parameters
//          kind 1: byte operationCode, int16 returnCode, value debugMessage (string or null), parameters
//          kind 2: byte eventCode, parameters
// Parameters: int16 count, then count times (byte key, value).
// Value:   byte type tag, then the data (BinaryWriter encoding, little-endian; strings are UTF-8 with
//          BinaryWriter's 7-bit length prefix):
//          0 null | 1 bool | 2 byte | 3 int16 | 4 int32 | 5 int64 | 6 float | 7 double | 8 string
//          | 9 byte[] (int32 length, bytes) | 10 int32[] (int32 length, items) | 11 string[] (int32
//          length, items) | 12 object[] (int32 length, values) | 13 Hashtable (int32 count, key value
//          pairs, both as values) | 14 Dictionary<byte, object> (parameters as above).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ExitGames.Client.Photon
{
	public static class LoopbackProtocol
	{
		public const byte KindOperationRequest = 0;
		public const byte KindOperationResponse = 1;
		public const byte KindEventData = 2;

		/// <summary>The whole frame (length prefix included) of a request, a response or an event.</summary>
		public static byte[] Encode(object message)
		{
			MemoryStream body = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(body, Encoding.UTF8);
			OperationRequest request = message as OperationRequest;
			OperationResponse response = message as OperationResponse;
			EventData eventData = message as EventData;
			if (request != null)
			{
				writer.Write(KindOperationRequest);
				writer.Write(request.OperationCode);
				WriteParameters(writer, request.Parameters);
			}
			else if (response != null)
			{
				writer.Write(KindOperationResponse);
				writer.Write(response.OperationCode);
				writer.Write(response.ReturnCode);
				WriteValue(writer, response.DebugMessage);
				WriteParameters(writer, response.Parameters);
			}
			else if (eventData != null)
			{
				writer.Write(KindEventData);
				writer.Write(eventData.Code);
				WriteParameters(writer, eventData.Parameters);
			}
			else
			{
				throw new ArgumentException("Not a Photon message: " + message);
			}
			writer.Flush();

			byte[] frame = new byte[4 + body.Length];
			BitConverter.TryWriteBytes(new Span<byte>(frame, 0, 4), (int)body.Length);
			if (!BitConverter.IsLittleEndian)
			{
				Array.Reverse(frame, 0, 4);
			}
			Array.Copy(body.GetBuffer(), 0, frame, 4, (int)body.Length);
			return frame;
		}

		/// <summary>Reads one frame from the stream; null when the stream ends before a frame starts.</summary>
		public static object Read(Stream stream)
		{
			byte[] lengthBytes = ReadExactly(stream, 4);
			if (lengthBytes == null)
			{
				return null;
			}
			if (!BitConverter.IsLittleEndian)
			{
				Array.Reverse(lengthBytes);
			}
			int length = BitConverter.ToInt32(lengthBytes, 0);
			byte[] body = ReadExactly(stream, length);
			if (body == null)
			{
				throw new EndOfStreamException("The stream ended inside a frame.");
			}
			return Decode(body);
		}

		/// <summary>Decodes a frame's body (without its length prefix).</summary>
		public static object Decode(byte[] body)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(body), Encoding.UTF8);
			byte kind = reader.ReadByte();
			switch (kind)
			{
				case KindOperationRequest:
					OperationRequest request = new OperationRequest();
					request.OperationCode = reader.ReadByte();
					request.Parameters = ReadParameters(reader);
					return request;
				case KindOperationResponse:
					OperationResponse response = new OperationResponse();
					response.OperationCode = reader.ReadByte();
					response.ReturnCode = reader.ReadInt16();
					response.DebugMessage = (string)ReadValue(reader);
					response.Parameters = ReadParameters(reader);
					return response;
				case KindEventData:
					EventData eventData = new EventData();
					eventData.Code = reader.ReadByte();
					eventData.Parameters = ReadParameters(reader);
					return eventData;
				default:
					throw new InvalidDataException("Unknown message kind " + kind);
			}
		}

		public static void WriteParameters(BinaryWriter writer, Dictionary<byte, object> parameters)
		{
			if (parameters == null)
			{
				writer.Write((short)0);
				return;
			}
			writer.Write((short)parameters.Count);
			foreach (KeyValuePair<byte, object> pair in parameters)
			{
				writer.Write(pair.Key);
				WriteValue(writer, pair.Value);
			}
		}

		public static Dictionary<byte, object> ReadParameters(BinaryReader reader)
		{
			short count = reader.ReadInt16();
			Dictionary<byte, object> parameters = new Dictionary<byte, object>(count);
			for (int i = 0; i < count; i++)
			{
				byte key = reader.ReadByte();
				parameters[key] = ReadValue(reader);
			}
			return parameters;
		}

		public static void WriteValue(BinaryWriter writer, object value)
		{
			if (value == null) { writer.Write((byte)0); return; }
			if (value is bool) { writer.Write((byte)1); writer.Write((bool)value); return; }
			if (value is byte) { writer.Write((byte)2); writer.Write((byte)value); return; }
			if (value is short) { writer.Write((byte)3); writer.Write((short)value); return; }
			if (value is int) { writer.Write((byte)4); writer.Write((int)value); return; }
			if (value is long) { writer.Write((byte)5); writer.Write((long)value); return; }
			if (value is float) { writer.Write((byte)6); writer.Write((float)value); return; }
			if (value is double) { writer.Write((byte)7); writer.Write((double)value); return; }
			if (value is string) { writer.Write((byte)8); writer.Write((string)value); return; }
			if (value is byte[])
			{
				byte[] bytes = (byte[])value;
				writer.Write((byte)9);
				writer.Write(bytes.Length);
				writer.Write(bytes);
				return;
			}
			if (value is int[])
			{
				int[] ints = (int[])value;
				writer.Write((byte)10);
				writer.Write(ints.Length);
				foreach (int item in ints) writer.Write(item);
				return;
			}
			if (value is string[])
			{
				string[] strings = (string[])value;
				writer.Write((byte)11);
				writer.Write(strings.Length);
				foreach (string item in strings) writer.Write(item ?? string.Empty);
				return;
			}
			if (value is object[])
			{
				object[] objects = (object[])value;
				writer.Write((byte)12);
				writer.Write(objects.Length);
				foreach (object item in objects) WriteValue(writer, item);
				return;
			}
			if (value is Hashtable)
			{
				Hashtable table = (Hashtable)value;
				writer.Write((byte)13);
				writer.Write(table.Count);
				foreach (KeyValuePair<object, object> pair in table)
				{
					WriteValue(writer, pair.Key);
					WriteValue(writer, pair.Value);
				}
				return;
			}
			if (value is Dictionary<byte, object>)
			{
				writer.Write((byte)14);
				WriteParameters(writer, (Dictionary<byte, object>)value);
				return;
			}
			throw new ArgumentException("Cannot serialize a value of type " + value.GetType());
		}

		public static object ReadValue(BinaryReader reader)
		{
			byte type = reader.ReadByte();
			switch (type)
			{
				case 0: return null;
				case 1: return reader.ReadBoolean();
				case 2: return reader.ReadByte();
				case 3: return reader.ReadInt16();
				case 4: return reader.ReadInt32();
				case 5: return reader.ReadInt64();
				case 6: return reader.ReadSingle();
				case 7: return reader.ReadDouble();
				case 8: return reader.ReadString();
				case 9: return reader.ReadBytes(reader.ReadInt32());
				case 10:
					{
						int[] ints = new int[reader.ReadInt32()];
						for (int i = 0; i < ints.Length; i++) ints[i] = reader.ReadInt32();
						return ints;
					}
				case 11:
					{
						string[] strings = new string[reader.ReadInt32()];
						for (int i = 0; i < strings.Length; i++) strings[i] = reader.ReadString();
						return strings;
					}
				case 12:
					{
						object[] objects = new object[reader.ReadInt32()];
						for (int i = 0; i < objects.Length; i++) objects[i] = ReadValue(reader);
						return objects;
					}
				case 13:
					{
						int count = reader.ReadInt32();
						Hashtable table = new Hashtable(count);
						for (int i = 0; i < count; i++)
						{
							object key = ReadValue(reader);
							table[key] = ReadValue(reader);
						}
						return table;
					}
				case 14: return ReadParameters(reader);
				default: throw new InvalidDataException("Unknown value type " + type);
			}
		}

		private static byte[] ReadExactly(Stream stream, int count)
		{
			byte[] buffer = new byte[count];
			int read = 0;
			while (read < count)
			{
				int n = stream.Read(buffer, read, count - read);
				if (n <= 0)
				{
					return null;
				}
				read += n;
			}
			return buffer;
		}
	}
}
