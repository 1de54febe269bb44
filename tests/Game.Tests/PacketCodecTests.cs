/*
 * Checks that every packet class round-trips through PacketCodec. Fill uses reflection to build a
 * value whose fields all differ from their defaults, Encode and Read carry it through a stream,
 * and Compare walks both objects and lists each field path whose value changed. A second test
 * checks how Read handles a truncated frame, an unknown frame and the end of a stream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using BRIVONOR;
using Xunit;

namespace Game.Tests
{
	public class PacketCodecTests
	{
		/// <summary>
		/// Goes up with every Fill call, so fields of the same type get different values and
		/// swapped fields would show as a difference.
		/// </summary>
		int counter;

		// A value of the type that differs from its default; records get every public field filled, lists two items.
		object Fill(Type type, int depth)
		{
			counter++;
			// Enums take their first nonzero declared value; an enum whose only value is zero gets
			// 3.
			if (type.IsEnum)
			{
				foreach (object v in Enum.GetValues(type))
				{
					if (Convert.ToInt64(v) != 0)
					{
						return v;
					}
				}
				return Enum.ToObject(type, 3);
			}
			if (type == typeof(bool)) return true;
			// The modulo keeps each value inside its type's range: a byte is at most 249. The
			// unsigned and 64-bit values sit above the signed 32-bit range, so a codec that writes
			// too few bytes would change them.
			if (type == typeof(byte)) return (byte)(200 + counter % 50);
			if (type == typeof(sbyte)) return (sbyte)(-1 - counter % 100);
			if (type == typeof(char)) return (char)(0xAC00 + counter % 100);
			if (type == typeof(short)) return (short)(-30000 + counter);
			if (type == typeof(ushort)) return (ushort)(60000 + counter % 1000);
			if (type == typeof(int)) return -100000 - counter;
			if (type == typeof(uint)) return 4000000000u + (uint)counter;
			if (type == typeof(long)) return 1L << 40 | (long)counter;
			if (type == typeof(ulong)) return ulong.MaxValue - (ulong)counter;
			if (type == typeof(float)) return 1.5f + counter;
			if (type == typeof(double)) return -2.25 - counter;
			if (type == typeof(string)) return "text " + counter + " 한글";
			// The added ticks give each date a part below one second, which a round trip must
			// keep.
			if (type == typeof(DateTime)) return new DateTime(2017, 3, 4, 5, 6, 7).AddTicks(counter);
			if (type == typeof(IPAddress)) return IPAddress.Parse("127.0.0." + (1 + counter % 200));
			if (type.IsArray || typeof(IList).IsAssignableFrom(type))
			{
				Type item = ItemType(type);
				// Lists two or more levels down stay empty, so types that contain themselves stop
				// nesting.
				int n = depth < 3 ? 2 : 0;
				// Arrays are made at their final length and set by index; other lists need a
				// parameterless constructor and are grown with Add.
				IList list = type.IsArray ? Array.CreateInstance(item, n) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < n; i++)
				{
					if (type.IsArray) list[i] = Fill(item, depth + 1);
					else list.Add(Fill(item, depth + 1));
				}
				return list;
			}
			// Any other type needs a parameterless constructor; only its public instance fields
			// are filled.
			object obj = Activator.CreateInstance(type);
			foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				f.SetValue(obj, Fill(f.FieldType, depth + 1));
			}
			return obj;
		}

		static Type ItemType(Type type)
		{
			return type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
		}

		static void Compare(object a, object b, Type type, string path, List<string> diffs)
		{
			if (a == null || b == null)
			{
				// Two nulls match; a single null is a difference.
				if (a != b) diffs.Add(path + ": " + a + " vs " + b);
			}
			else if (a is IList la)
			{
				IList lb = (IList)b;
				// A count mismatch is reported once and skips the items of that list.
				if (la.Count != lb.Count)
				{
					diffs.Add(path + ": count " + la.Count + " vs " + lb.Count);
					return;
				}
				for (int i = 0; i < la.Count; i++)
				{
					Compare(la[i], lb[i], ItemType(type), path + "[" + i + "]", diffs);
				}
			}
			else if (type.IsPrimitive || type.IsEnum || a is string || a is DateTime || a is IPAddress)
			{
				if (!a.Equals(b)) diffs.Add(path + ": " + a + " vs " + b);
			}
			else
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					Compare(f.GetValue(a), f.GetValue(b), f.FieldType, path + "." + f.Name, diffs);
				}
			}
		}

		[Fact]
		public void EveryPacketClassSurvivesARoundTrip()
		{
			List<string> diffs = new List<string>();
			int count = 0;
			foreach (Type type in PacketCodec.PacketTypes)
			{
				count++;
				object packet = Fill(type, 0);
				object back = PacketCodec.Read(new MemoryStream(PacketCodec.Encode(packet)));
				// A null or a packet of another type is reported, and its fields are not compared.
				if (back == null || back.GetType() != type)
				{
					diffs.Add(type.Name + " came back as " + back);
					continue;
				}
				Compare(packet, back, type, type.Name, diffs);
			}
			// Fails if PacketTypes is empty, which would otherwise pass with no diffs.
			Assert.True(count > 0);
			Assert.Empty(diffs);
		}

		[Fact]
		public void BrokenFramesThrowAndTheEndReadsAsNull()
		{
			G2C_RequestGetMailDataAck ack = new G2C_RequestGetMailDataAck();
			ack.result_code = eResultCode.STILL_GET_COOL_TIME;
			byte[] frame = PacketCodec.Encode(ack);
			// One byte short of a full frame makes Read throw EndOfStreamException.
			Assert.Throws<EndOfStreamException>(() => PacketCodec.Read(new MemoryStream(frame, 0, frame.Length - 1)));

			byte[] unknown = (byte[])frame.Clone();
			// Writing 9999 into the four bytes at offset 5 makes Read reject the frame with
			// InvalidDataException.
			BitConverter.TryWriteBytes(new Span<byte>(unknown, 5, 4), 9999);
			Assert.Throws<InvalidDataException>(() => PacketCodec.Read(new MemoryStream(unknown)));

			MemoryStream stream = new MemoryStream(frame);
			Assert.IsType<G2C_RequestGetMailDataAck>(PacketCodec.Read(stream));
			// After one whole frame, Read returns null at the end of the stream instead of
			// throwing.
			Assert.Null(PacketCodec.Read(stream));
		}
	}
}
