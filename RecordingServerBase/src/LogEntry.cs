using System;

namespace RecordingServerBase
{
	/// <summary>
	/// One entry of the server's detailed log.
	/// </summary>
	public class LogEntry
	{
		public DateTime Time { get; internal set; }
		public LogLevelType Level { get; internal set; }
		public string Message { get; internal set; }
	}
}
