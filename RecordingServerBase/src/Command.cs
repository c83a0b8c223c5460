/*
 * Builds recording-server commands from static state: SenderGuid and LogLevel are shared by every
 * call, so they must be set before commands are built. CreateCommand starts from
 * CreateSimpleCommand's root and then appends one element per camera and then per drive mount, in
 * list order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace RecordingServerBase
{
	/// <summary>
	/// Builds the XML commands sent to the recording server: a Command root carrying the Type and
	/// the sender guid, with a Camera element per camera and a DriveMount element per drive.
	/// </summary>
	public static class Command
	{
		public static Guid SenderGuid { get; set; }

		public static LogLevelType LogLevel { get; set; }

		public static XDocument CreateCommand(CommandType type, List<Camera> cameras = null, List<DriveMount> driveMounts = null)
		{
			XDocument command = CreateSimpleCommand(type, SenderGuid);
			// Only SetLogLevel carries the level, written by its enum name, for example "Debug".
			if (type == CommandType.SetLogLevel)
			{
				command.Root.Add(new XAttribute("LogLevel", LogLevel));
			}
			// A null or empty list adds nothing, and one command can carry both cameras and drive
			// mounts.
			if (cameras != null)
			{
				foreach (Camera camera in cameras)
				{
					// The IP is cast to object so that ?? can fall back to an empty string;
					// otherwise the attribute holds IPAddress.ToString().
					command.Root.Add(new XElement("Camera",
						new XAttribute("ID", camera.ID),
						new XAttribute("IP", (object)camera.IP ?? string.Empty),
						new XAttribute("Name", camera.Name ?? string.Empty),
						new XAttribute("Username", camera.Username ?? string.Empty),
						new XAttribute("Password", camera.Password ?? string.Empty),
						new XAttribute("Manufacturer", camera.Manufacturer),
						new XAttribute("StreamIndex", camera.StreamIndex),
						new XAttribute("EnableAudio", camera.EnableAudio),
						new XAttribute("RecordingType", camera.RecordingType),
						new XAttribute("RecordingPath", camera.RecordingPath ?? string.Empty),
						new XAttribute("Filename", camera.Filename ?? string.Empty),
						new XAttribute("TimeoutInMS", camera.TimeoutInMS)));
				}
			}
			if (driveMounts != null)
			{
				foreach (DriveMount mount in driveMounts)
				{
					command.Root.Add(new XElement("DriveMount",
						new XAttribute("Path", mount.Path ?? string.Empty),
						new XAttribute("Domain", mount.Domain ?? string.Empty),
						new XAttribute("Username", mount.Username ?? string.Empty),
						new XAttribute("Password", mount.Password ?? string.Empty),
						new XAttribute("Type", mount.Type)));
				}
			}
			return command;
		}

		public static XDocument CreateSimpleCommand(CommandType type, Guid senderGuid)
		{
			return new XDocument(new XElement("Command", new XAttribute("Type", type), new XAttribute("SenderGuid", senderGuid)));
		}

		/// <summary>
		/// Throws for a name that is no CommandType.
		/// </summary>
		public static CommandType CommandTypeByName(string name)
		{
			// Matching is case-sensitive, so "start" throws; a numeric string such as "1" gives
			// the member with that number, Stop.
			return (CommandType)Enum.Parse(typeof(CommandType), name);
		}
	}
}
