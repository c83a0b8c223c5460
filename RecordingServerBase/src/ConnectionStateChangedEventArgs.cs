using System;
using TcpLib;

namespace RecordingServerBase
{
	public class ConnectionStateChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Contains the current connection state.
		/// </summary>
		public ConnectionStateType ConnectionState { get; internal set; }

		/// <summary>
		/// Constructor for events indicating a change to a new Connection State.
		/// </summary>
		public ConnectionStateChangedEventArgs(ConnectionStates state)
		{
			// A state not named here leaves ConnectionState at its default value, whichever that
			// enum declares first.
			switch (state)
			{
				case ConnectionStates.Connected:
					ConnectionState = ConnectionStateType.Connected;
					break;
				case ConnectionStates.ConnectionFailed:
					ConnectionState = ConnectionStateType.ConnectionFailed;
					break;
				case ConnectionStates.NotConnected:
					ConnectionState = ConnectionStateType.NotConnected;
					break;
			}
		}
	}
}
