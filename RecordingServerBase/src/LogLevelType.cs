/*
 * Default numbering runs from Error, zero, to Debug, three.
 */
namespace RecordingServerBase
{
	public enum LogLevelType
	{
		Error,
		Warning,
		Info,
		Debug
	}
}
