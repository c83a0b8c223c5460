using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace RecordingServerBase
{
	/// <summary>
	/// Turns the server's XML answers into event arguments. An answer's root carries its Type and
	/// Succeeded; recorders come as Recorder elements, log lines as Log elements, detailed log
	/// entries as LogEntry elements, the version and the recorder count as root attributes.
	/// </summary>
	public class ResponeParser
	{
		public RecorderEventArgs CreateRecorderEventArgs(XDocument xml, CommandType command)
		{
			List<RecorderEntry> recorders = new List<RecorderEntry>();
			foreach (XElement recorder in xml.Root.Elements("Recorder"))
			{
				recorders.Add(new RecorderEntry((string)recorder.Attribute("CameraIP"), (int)recorder.Attribute("CameraID"),
					(int)recorder.Attribute("RecorderID"), (long)recorder.Attribute("TimeRemaining")));
			}
			return new RecorderEventArgs(recorders, Succeeded(xml), command);
		}

		public ResponseEventArgs CreateResponseEventArgs(XDocument xml, CommandType command)
		{
			return new ResponseEventArgs(Succeeded(xml), command);
		}

		public LogEventArgs CreateGetLogEventArgs(XDocument xml)
		{
			List<string> messages = new List<string>();
			foreach (XElement log in xml.Root.Elements("Log"))
			{
				messages.Add(log.Value);
			}
			return new LogEventArgs(messages, Succeeded(xml), CommandType.GetLog);
		}

		public LogDetailEventArgs CreateGetLogDetailEventArgs(XDocument xml)
		{
			List<LogEntry> entries = new List<LogEntry>();
			foreach (XElement entry in xml.Root.Elements("LogEntry"))
			{
				entries.Add(new LogEntry
				{
					Time = (DateTime)entry.Attribute("Time"),
					Level = (LogLevelType)Enum.Parse(typeof(LogLevelType), (string)entry.Attribute("Level")),
					Message = (string)entry.Attribute("Message")
				});
			}
			return new LogDetailEventArgs(entries, Succeeded(xml), CommandType.GetLogDetail);
		}

		public VersionEventArgs CreateGetVersionEventArgs(XDocument xml)
		{
			return new VersionEventArgs((string)xml.Root.Attribute("Version"), CommandType.GetVersion);
		}

		public RecorderCountEventArgs CreateRecorderCountEventArgs(XDocument xml)
		{
			return new RecorderCountEventArgs((int)xml.Root.Attribute("Count"), CommandType.GetRecorderCount);
		}

		private static bool Succeeded(XDocument xml)
		{
			return (bool?)xml.Root.Attribute("Succeeded") ?? false;
		}
	}
}
