// The game's own networking library (missing from the first commit): the wire format of packets, shared by client and server.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace BRIVONOR
{
	/// <summary>
	/// A frame is: int32 length of the rest of the frame, byte kind (which PID enum, see Kind), int32 id (the
	/// PID value), then the public instance fields of the packet in declaration order, base-class fields
	/// first. All numbers are little-endian. bool is one byte, char two, a string is an int32 byte count and
	/// its UTF-8 bytes (null is written as empty), DateTime is its ticks (int64), an enum is its underlying
	/// integer, a List or array is an int32 count and the items (null is written as empty), an IPAddress is
	/// its text (null is written as empty and read back as null), any other class or struct is its fields
	/// (a null one is written as a new instance). The packet classes are found by their [Packet] attribute.
	/// </summary>
	public static class PacketCodec
	{
		// The kind byte of a frame is the index of the packet's PID enum here, plus one.
		static readonly Type[] pidTypes = { typeof(PID_C2L), typeof(PID_L2C), typeof(PID_C2G), typeof(PID_G2C), typeof(PID_C2M), typeof(PID_M2C) };

		static readonly Dictionary<long, Type> typeById = new Dictionary<long, Type>();
		static readonly Dictionary<Type, PacketAttribute> attributeByType = new Dictionary<Type, PacketAttribute>();
		static readonly ConcurrentDictionary<Type, FieldInfo[]> fieldsByType = new ConcurrentDictionary<Type, FieldInfo[]>();
		static readonly UTF8Encoding utf8 = new UTF8Encoding( false, true );

		static PacketCodec()
		{
			Type[] types;
			try
			{
				types = typeof(PacketAttribute).Assembly.GetTypes();
			}
			catch( ReflectionTypeLoadException e )
			{
				types = e.Types;
			}
			foreach( Type type in types )
			{
				if( type == null )
				{
					continue;
				}
				PacketAttribute attribute = type.GetCustomAttribute<PacketAttribute>( false );
				if( attribute == null )
				{
					continue;
				}
				long key = Key( Kind( attribute.pidType ), attribute.id );
				if( typeById.ContainsKey( key ) )
				{
					throw new InvalidOperationException( "Packet id " + attribute.pidType.Name + "." + Enum.ToObject( attribute.pidType, attribute.id ) + " is used by both " + typeById[key].Name + " and " + type.Name );
				}
				typeById[key]			= type;
				attributeByType[type]	= attribute;
			}
		}

		/// <summary>The packet classes, each with its [Packet] attribute.</summary>
		public static IEnumerable<Type> PacketTypes
		{
			get { return attributeByType.Keys; }
		}

		/// <summary>The [Packet] attribute of a packet class, or null for a class that is not a packet.</summary>
		public static PacketAttribute GetAttribute( Type packetType )
		{
			PacketAttribute attribute;
			attributeByType.TryGetValue( packetType, out attribute );
			return attribute;
		}

		/// <summary>The kind byte of a PID enum type: 1 PID_C2L, 2 PID_L2C, 3 PID_C2G, 4 PID_G2C, 5 PID_C2M, 6 PID_M2C.</summary>
		public static byte Kind( Type pidType )
		{
			int index = Array.IndexOf( pidTypes, pidType );
			if( index < 0 )
			{
				throw new ArgumentException( pidType + " is not a PID enum" );
			}
			return (byte)( index + 1 );
		}

		/// <summary>Writes one packet as a frame.</summary>
		public static void Write( Stream stream, object packet )
		{
			byte[] frame = Encode( packet );
			stream.Write( frame, 0, frame.Length );
			stream.Flush();
		}

		/// <summary>One packet as the bytes of a frame.</summary>
		public static byte[] Encode( object packet )
		{
			if( packet == null )
			{
				throw new ArgumentNullException( "packet" );
			}
			PacketAttribute attribute = GetAttribute( packet.GetType() );
			if( attribute == null )
			{
				throw new ArgumentException( packet.GetType() + " has no [Packet] attribute" );
			}

			MemoryStream body = new MemoryStream();
			BinaryWriter writer = new BinaryWriter( body );
			writer.Write( 0 );
			writer.Write( Kind( attribute.pidType ) );
			writer.Write( attribute.id );
			WriteValue( writer, packet.GetType(), packet );
			writer.Flush();

			byte[] frame = body.ToArray();
			BitConverter.TryWriteBytes( new Span<byte>( frame, 0, 4 ), frame.Length - 4 );
			if( !BitConverter.IsLittleEndian )
			{
				Array.Reverse( frame, 0, 4 );
			}
			return frame;
		}

		/// <summary>
		/// Reads one frame and gives its packet; null when the stream ends before a frame begins. Throws
		/// EndOfStreamException when it ends inside a frame, InvalidDataException on an unknown id or a frame
		/// whose length does not match its packet.
		/// </summary>
		public static object Read( Stream stream )
		{
			byte[] head = new byte[4];
			int first = stream.Read( head, 0, 4 );
			if( first == 0 )
			{
				return null;
			}
			stream.ReadExactly( head, first, 4 - first );
			int length = new BinaryReader( new MemoryStream( head ) ).ReadInt32();
			if( length < 5 )
			{
				throw new InvalidDataException( "Bad frame length " + length );
			}
			byte[] body = new byte[length];
			stream.ReadExactly( body, 0, length );
			return Decode( body );
		}

		// The frame without its length: kind, id, fields.
		static object Decode( byte[] body )
		{
			MemoryStream memory = new MemoryStream( body );
			BinaryReader reader = new BinaryReader( memory );
			byte kind = reader.ReadByte();
			int id = reader.ReadInt32();
			Type type;
			if( !typeById.TryGetValue( Key( kind, id ), out type ) )
			{
				throw new InvalidDataException( "Unknown packet kind " + kind + " id " + id );
			}
			object packet = ReadValue( reader, type );
			if( memory.Position != body.Length )
			{
				throw new InvalidDataException( type.Name + " frame has " + ( body.Length - memory.Position ) + " bytes left over" );
			}
			return packet;
		}

		/// <summary>The first bytes a client sends on a new game-server connection: the login ack's connectionKey (int64).</summary>
		public static void WriteConnectionKey( Stream stream, long connectionKey )
		{
			byte[] bytes = BitConverter.GetBytes( connectionKey );
			if( !BitConverter.IsLittleEndian )
			{
				Array.Reverse( bytes );
			}
			stream.Write( bytes, 0, bytes.Length );
			stream.Flush();
		}

		/// <summary>Reads the connectionKey a client sends first on a game-server connection.</summary>
		public static long ReadConnectionKey( Stream stream )
		{
			byte[] bytes = new byte[8];
			stream.ReadExactly( bytes, 0, 8 );
			return new BinaryReader( new MemoryStream( bytes ) ).ReadInt64();
		}

		static long Key( byte kind, int id )
		{
			return ( (long)kind << 32 ) | (uint)id;
		}

		// Public instance fields, base class first, each class's in declaration order.
		static FieldInfo[] Fields( Type type )
		{
			return fieldsByType.GetOrAdd( type, t =>
			{
				List<Type> chain = new List<Type>();
				for( Type level = t; level != null && level != typeof(object) && level != typeof(ValueType); level = level.BaseType )
				{
					chain.Insert( 0, level );
				}
				List<FieldInfo> fields = new List<FieldInfo>();
				foreach( Type level in chain )
				{
					fields.AddRange( level.GetFields( BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly ).OrderBy( f => f.MetadataToken ) );
				}
				return fields.ToArray();
			} );
		}

		static bool IsList( Type type )
		{
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
		}

		static void WriteString( BinaryWriter writer, string value )
		{
			byte[] bytes = value == null ? new byte[0] : utf8.GetBytes( value );
			writer.Write( bytes.Length );
			writer.Write( bytes );
		}

		static void WriteValue( BinaryWriter writer, Type type, object value )
		{
			if( type.IsEnum )
			{
				Type underlying = Enum.GetUnderlyingType( type );
				WriteValue( writer, underlying, Convert.ChangeType( value, underlying ) );
			}
			else if( type == typeof(bool) )		writer.Write( (bool)value );
			else if( type == typeof(byte) )		writer.Write( (byte)value );
			else if( type == typeof(sbyte) )	writer.Write( (sbyte)value );
			else if( type == typeof(char) )		writer.Write( (ushort)(char)value );
			else if( type == typeof(short) )	writer.Write( (short)value );
			else if( type == typeof(ushort) )	writer.Write( (ushort)value );
			else if( type == typeof(int) )		writer.Write( (int)value );
			else if( type == typeof(uint) )		writer.Write( (uint)value );
			else if( type == typeof(long) )		writer.Write( (long)value );
			else if( type == typeof(ulong) )	writer.Write( (ulong)value );
			else if( type == typeof(float) )	writer.Write( (float)value );
			else if( type == typeof(double) )	writer.Write( (double)value );
			else if( type == typeof(string) )	WriteString( writer, (string)value );
			else if( type == typeof(DateTime) )	writer.Write( ( (DateTime)value ).Ticks );
			else if( type == typeof(IPAddress) )	WriteString( writer, value == null ? null : value.ToString() );
			else if( type.IsArray || IsList( type ) )
			{
				Type itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				IList items = (IList)value;
				writer.Write( items == null ? 0 : items.Count );
				if( items != null )
				{
					foreach( object item in items )
					{
						WriteValue( writer, itemType, item );
					}
				}
			}
			else if( IsRecord( type ) )
			{
				if( value == null )
				{
					value = NewInstance( type );
				}
				foreach( FieldInfo field in Fields( type ) )
				{
					WriteValue( writer, field.FieldType, field.GetValue( value ) );
				}
			}
			else
			{
				throw new NotSupportedException( "The packet codec cannot write " + type );
			}
		}

		static object ReadValue( BinaryReader reader, Type type )
		{
			if( type.IsEnum )
			{
				return Enum.ToObject( type, ReadValue( reader, Enum.GetUnderlyingType( type ) ) );
			}
			if( type == typeof(bool) )		return reader.ReadBoolean();
			if( type == typeof(byte) )		return reader.ReadByte();
			if( type == typeof(sbyte) )		return reader.ReadSByte();
			if( type == typeof(char) )		return (char)reader.ReadUInt16();
			if( type == typeof(short) )		return reader.ReadInt16();
			if( type == typeof(ushort) )	return reader.ReadUInt16();
			if( type == typeof(int) )		return reader.ReadInt32();
			if( type == typeof(uint) )		return reader.ReadUInt32();
			if( type == typeof(long) )		return reader.ReadInt64();
			if( type == typeof(ulong) )		return reader.ReadUInt64();
			if( type == typeof(float) )		return reader.ReadSingle();
			if( type == typeof(double) )	return reader.ReadDouble();
			if( type == typeof(string) )	return ReadString( reader );
			if( type == typeof(DateTime) )	return new DateTime( reader.ReadInt64() );
			if( type == typeof(IPAddress) )
			{
				string text = ReadString( reader );
				return text.Length == 0 ? null : IPAddress.Parse( text );
			}
			if( type.IsArray || IsList( type ) )
			{
				Type itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				int count = reader.ReadInt32();
				if( count < 0 )
				{
					throw new InvalidDataException( "Bad item count " + count + " for " + type );
				}
				if( type.IsArray )
				{
					Array array = Array.CreateInstance( itemType, count );
					for( int i = 0; i < count; ++i )
					{
						array.SetValue( ReadValue( reader, itemType ), i );
					}
					return array;
				}
				IList list = (IList)Activator.CreateInstance( type );
				for( int i = 0; i < count; ++i )
				{
					list.Add( ReadValue( reader, itemType ) );
				}
				return list;
			}
			if( IsRecord( type ) )
			{
				object value = NewInstance( type );
				foreach( FieldInfo field in Fields( type ) )
				{
					field.SetValue( value, ReadValue( reader, field.FieldType ) );
				}
				return value;
			}
			throw new NotSupportedException( "The packet codec cannot read " + type );
		}

		static string ReadString( BinaryReader reader )
		{
			int length = reader.ReadInt32();
			if( length < 0 || length > reader.BaseStream.Length - reader.BaseStream.Position )
			{
				throw new InvalidDataException( "Bad string length " + length );
			}
			return utf8.GetString( reader.ReadBytes( length ) );
		}

		// A class or struct written field by field (packets and the L_* records they carry).
		static bool IsRecord( Type type )
		{
			return ( type.IsClass || ( type.IsValueType && !type.IsPrimitive ) ) && !type.IsAbstract && !type.IsInterface
				&& type != typeof(object) && !typeof(IEnumerable).IsAssignableFrom( type ) && !typeof(Delegate).IsAssignableFrom( type ) && !type.IsPointer && type != typeof(decimal);
		}

		static object NewInstance( Type type )
		{
			if( type.IsValueType || type.GetConstructor( BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null ) != null )
			{
				return Activator.CreateInstance( type, true );
			}
			return RuntimeHelpers.GetUninitializedObject( type );
		}
	}
}
