/*
 * Carries only a success flag and the command type, for replies that return no other data.
 */
using System;

namespace RecordingServerBase
{
	public class ResponseEventArgs : EventArgs
	{
		public CommandType Command { get; internal set; }
		public bool Succeeded { get; internal set; }

		public ResponseEventArgs(bool succeeded, CommandType command)
		{
			Command = command;
			Succeeded = succeeded;
		}
	}
}
