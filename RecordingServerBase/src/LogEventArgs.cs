/*
 * Carry a parsed log reply. LogEventArgs holds plain message strings, and LogDetailEventArgs holds
 * LogEntry items. Both also carry a success flag and the command type, and their setters are
 * internal, so outside code cannot change them.
 */
using System;
using System.Collections.Generic;

namespace RecordingServerBase
{
	public class LogEventArgs : EventArgs
	{
		public CommandType Command { get; internal set; }
		public List<string> Messages { get; internal set; }
		public bool Succeeded { get; internal set; }

		public LogEventArgs(List<string> messages, bool succeeded, CommandType command)
		{
			Command = command;
			Messages = messages;
			Succeeded = succeeded;
		}
	}

	public class LogDetailEventArgs : EventArgs
	{
		public CommandType Command { get; internal set; }
		public List<LogEntry> Messages { get; internal set; }
		public bool Succeeded { get; internal set; }

		public LogDetailEventArgs(List<LogEntry> messages, bool succeeded, CommandType command)
		{
			Command = command;
			Messages = messages;
			Succeeded = succeeded;
		}
	}
}
