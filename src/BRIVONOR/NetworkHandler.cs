// The game's own networking library (missing from the first commit): hands each received packet to the handlers registered for its type.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace BRIVONOR
{
	public class NetworkHandler : Singleton<NetworkHandler>
	{
		public delegate void delegateOnReceivedPacket<T>( T packet );

		readonly Dictionary<Type, Delegate> handlers = new Dictionary<Type, Delegate>();

		public void Add_G2C_Handler<T>( delegateOnReceivedPacket<T> handler )		{ Add( typeof(T), handler ); }
		public void Remove_G2C_Handler<T>( delegateOnReceivedPacket<T> handler )	{ Remove( typeof(T), handler ); }
		public void Add_L2C_Handler<T>( delegateOnReceivedPacket<T> handler )		{ Add( typeof(T), handler ); }
		public void Remove_L2C_Handler<T>( delegateOnReceivedPacket<T> handler )	{ Remove( typeof(T), handler ); }

		void Add( Type packetType, Delegate handler )
		{
			Delegate current;
			handlers.TryGetValue( packetType, out current );
			handlers[packetType] = Delegate.Combine( current, handler );
		}

		void Remove( Type packetType, Delegate handler )
		{
			Delegate current;
			if( handlers.TryGetValue( packetType, out current ) )
			{
				Delegate rest = Delegate.Remove( current, handler );
				if( rest == null )
				{
					handlers.Remove( packetType );
				}
				else
				{
					handlers[packetType] = rest;
				}
			}
		}

		/// <summary>
		/// Calls the handlers registered for the packet's type, in the order they were added. The handlers are
		/// those registered when the call begins, so a handler may add or remove handlers. A packet with no
		/// handler is dropped.
		/// </summary>
		public void Dispatch( object packet )
		{
			Delegate handler;
			if( !handlers.TryGetValue( packet.GetType(), out handler ) )
			{
				return;
			}
			try
			{
				handler.DynamicInvoke( packet );
			}
			catch( TargetInvocationException e )
			{
				ExceptionDispatchInfo.Capture( e.InnerException ).Throw();
			}
		}
	}
}
