using System;

namespace RecordingServerBase
{
	/// <summary>
	/// Carries only a text message, either a send failure or an exception's full text.
	/// </summary>
	public class ErrorEventArgs: EventArgs
	{
		/// <summary>
		/// A message related to the error event.
		/// </summary>
		public string Message { get; internal set; }
		#region constructors
		public ErrorEventArgs(string message)
		{
			Message = message;
		}
		#endregion
	}
}
