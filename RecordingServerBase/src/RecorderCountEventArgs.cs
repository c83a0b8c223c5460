/*
 * Carries the recorder count from a reply together with the command type it answers.
 */
using System;

namespace RecordingServerBase
{
	public class RecorderCountEventArgs : EventArgs
	{
		public CommandType Command { get; internal set; }
		public int Count { get; internal set; }

		public RecorderCountEventArgs(int count, CommandType command)
		{
			Command = command;
			Count = count;
		}
	}
}
