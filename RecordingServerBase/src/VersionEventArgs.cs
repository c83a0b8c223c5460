/*
 * Keeps the raw version string and, when it can, splits it into numeric major, minor and build
 * parts.
 */
using System;

namespace RecordingServerBase
{
	public class VersionEventArgs : EventArgs
	{
		public CommandType Command { get; internal set; }

		public string Version { get; internal set; }

		public int Major { get; internal set; }
		public int Minor { get; internal set; }
		public int Build { get; internal set; }

		public VersionEventArgs(string version, CommandType command)
		{
			Command = command;
			Version = version;

			Major = 0;
			Minor = 0;
			Build = 0;
			try
			{
				string[] items = version.Split(new char[]{'.'}, StringSplitOptions.RemoveEmptyEntries);
				if (items.Length == 4)
				{
					Major = int.Parse(items[0]);
					Minor = int.Parse(items[1]);
					Build = int.Parse(items[2]);
				}
			}
			catch
			{
			}
		}
	}
}
