namespace RecordingServerBase
{
	/// <summary>
	/// The commands the recording server understands; the name is sent as the Type attribute of a
	/// command and comes back as the Type attribute of its answer.
	/// </summary>
	public enum CommandType
	{
		Start,
		Stop,
		GetLog,
		GetLogDetail,
		ClearLog,
		GetVersion,
		SetLogLevel,
		MountDrives,
		GetRecorderByIP,
		GetRecorderByGUID,
		GetRecorderCount,
		SendReport
	}
}
