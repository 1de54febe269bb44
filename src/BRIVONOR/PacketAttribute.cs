// The game's own networking library (missing from the first commit): binds a packet class to its id and log mode.
using System;

namespace BRIVONOR
{
	[AttributeUsage( AttributeTargets.Class, Inherited = false )]
	public class PacketAttribute : Attribute
	{
		// The PID enum the id belongs to (PID_C2G, PID_G2C, ...): the direction of the packet.
		public readonly Type pidType;
		public readonly int id;
		public readonly PacketLogType logType;

		public PacketAttribute( PID_C2L pid, PacketLogType logType ) : this( typeof(PID_C2L), (int)pid, logType ) {}
		public PacketAttribute( PID_L2C pid, PacketLogType logType ) : this( typeof(PID_L2C), (int)pid, logType ) {}
		public PacketAttribute( PID_C2G pid, PacketLogType logType ) : this( typeof(PID_C2G), (int)pid, logType ) {}
		public PacketAttribute( PID_G2C pid, PacketLogType logType ) : this( typeof(PID_G2C), (int)pid, logType ) {}
		public PacketAttribute( PID_C2M pid, PacketLogType logType ) : this( typeof(PID_C2M), (int)pid, logType ) {}
		public PacketAttribute( PID_M2C pid, PacketLogType logType ) : this( typeof(PID_M2C), (int)pid, logType ) {}

		PacketAttribute( Type pidType, int id, PacketLogType logType )
		{
			this.pidType	= pidType;
			this.id			= id;
			this.logType	= logType;
		}
	}
}
