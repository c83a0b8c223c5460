namespace RecordingServerBase
{
	/// <summary>
	/// A drive the recording server mounts to write its recordings to.
	/// </summary>
	public class DriveMount
	{
		public enum MountType
		{
			Network
		}

		public string Path { get; set; }
		public string Domain { get; set; }
		public string Username { get; set; }
		public string Password { get; set; }
		public MountType Type { get; set; }
	}
}
