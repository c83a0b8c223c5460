/*
 * Three named states with default numbering, so Connected is zero.
 */
namespace RecordingServerBase
{
	public enum ConnectionStateType
	{
		Connected,
		ConnectionFailed,
		NotConnected
	}
}
