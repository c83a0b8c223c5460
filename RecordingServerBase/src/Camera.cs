/*
 * A plain data holder with auto-properties only and no checks. Command.CreateCommand sends most of
 * its values as Camera attributes and writes a null IP or null strings as empty. Show, IsRecording
 * and RecorderID are not sent.
 */
using System.Net;

namespace RecordingServerBase
{
	/// <summary>
	/// A camera as the recording server records it and as the views show it.
	/// </summary>
	public class Camera
	{
		public enum CameraManufacturerEnum
		{
			AXIS,
			ONVIF,
			Panasonic,
			Vivotek
		}

		public enum RecordingTypeEnum
		{
			OnDemand
		}

		public int ID { get; set; }
		public IPAddress IP { get; set; }
		public string Name { get; set; }
		public string Username { get; set; }
		public string Password { get; set; }
		public CameraManufacturerEnum Manufacturer { get; set; }
		public int StreamIndex { get; set; }
		public bool EnableAudio { get; set; }
		public bool Show { get; set; }
		public RecordingTypeEnum RecordingType { get; set; }
		public string RecordingPath { get; set; }
		public string Filename { get; set; }
		public long TimeoutInMS { get; set; }
		public bool IsRecording { get; set; }
		public int RecorderID { get; set; }
	}
}
