/*
 * Carry recorder lists for Start, Stop and recorder lookup replies. Each RecorderEntry ties a
 * camera's IP and ID to a recorder ID and a remaining time. StopRecording reads only RecorderID,
 * to name the recorders that should stop.
 */
using System;
using System.Collections.Generic;

namespace RecordingServerBase
{
	public class RecorderEventArgs : EventArgs
	{
		public CommandType Command { get; internal set; }
		public List<RecorderEntry> Recorder { get; internal set; }
		public bool Succeeded { get; internal set; }

		public RecorderEventArgs(List<RecorderEntry> recorder, bool succeeded, CommandType command)
		{
			Command = command;
			Recorder = recorder;
			Succeeded = succeeded;
		}
	}

	public class RecorderEntry
	{
		public string CameraIP { get; internal set; }
		public int CameraID { get; internal set; }
		public int RecorderID { get; internal set; }
		public long TimeRemaining { get; internal set; }

		public RecorderEntry(string cameraIP, int cameraID, int recorderID, long timeRemaining)
		{
			CameraIP = cameraIP;
			CameraID = cameraID;
			RecorderID = recorderID;
			TimeRemaining = timeRemaining;
		}
	}
}
