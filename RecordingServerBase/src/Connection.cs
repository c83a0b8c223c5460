/*
 * Wraps a TcpLib connection to a recording server, sending XML commands and turning each XML reply
 * into a typed event. Each request method builds an XDocument through Command, and SendCommand
 * sends it as one UTF-8 packet. Incoming packets go through OnPacketReceived, where the root
 * "Type" attribute selects the event and ResponeParser builds its arguments. Connect must be
 * called first; receiving only starts once TcpLib reports the Connected state. The sender GUID and
 * the log level live on Command, not on this object.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;
using TcpLib;

namespace RecordingServerBase
{
	public class Connection
	{
		//call back event handling
		public delegate void ErrorEventHander(object sender, ErrorEventArgs e);
		/// <summary>
		/// Raised when a command cannot be sent, when TcpLib reports an error, and for any
		/// exception while a received packet is handled; no exception reaches the caller in these
		/// cases.
		/// </summary>
		public event ErrorEventHander OnError;

		public delegate void ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e);
		/// <summary>
		/// The sender passed to handlers is the TcpConnection that changed state, not this
		/// Connection.
		/// </summary>
		public event ConnectionStateChanged OnConnectionStateChanged;

		//response handler
		public delegate void StartRecordingResponse(object sender, RecorderEventArgs e);
		/// <summary>
		/// Each response event fires for every received packet whose Type maps to that command;
		/// replies are not matched against sent requests.
		/// </summary>
		public event StartRecordingResponse OnStartResponse;

		public delegate void StopRecordingResponse(object sender, RecorderEventArgs e);
		public event StopRecordingResponse OnStopResponse;

		public delegate void GetLogResponse(object sender, LogEventArgs e);
		public event GetLogResponse OnGetLogResponse;

		public delegate void GetLogDetailResponse(object sender, LogDetailEventArgs e);
		public event GetLogDetailResponse OnGetLogDetailResponse;

		public delegate void ClearLogResponse(object sender, ResponseEventArgs e);
		public event ClearLogResponse OnClearLogResponse;

		public delegate void GetVersionResponse(object sender, VersionEventArgs e);
		public event GetVersionResponse OnGetVersionResponse;

		public delegate void SetLogLevelResponse(object sender, ResponseEventArgs e);
		public event SetLogLevelResponse OnSetLogLevelResponse;

		public delegate void MountDrivesResponse(object sender, ResponseEventArgs e);
		public event MountDrivesResponse OnMountDrivesResponse;

		public delegate void GetRecorderByIPResponse(object sender, RecorderEventArgs e);
		public event GetRecorderByIPResponse OnGetRecorderByIPResponse;

		public delegate void GetRecorderByGUIDResponse(object sender, RecorderEventArgs e);
		public event GetRecorderByGUIDResponse OnGetRecorderByGUIDResponse;

		public delegate void GetRecorderCountResponse(object sender, RecorderCountEventArgs e);
		public event GetRecorderCountResponse OnGetRecorderCountResponse;

		public delegate void SendReportResponse(object sender, ResponseEventArgs e);
		public event SendReportResponse OnSendReportResponse;

		/// <summary>
		/// Null before Connect and after Disconnect; each Connect replaces it with a new
		/// TcpConnection.
		/// </summary>
		private TcpConnection _connection = null;
		/// <summary>
		/// One encoding serves both directions, so commands and replies are both UTF-8.
		/// </summary>
		private UTF8Encoding _encoding = new UTF8Encoding();
		private ResponeParser _parser = new ResponeParser();


		#region proproties
		public System.Guid SenderGuid
		{
			// Reads and writes the value on Command rather than on this instance, so it is the
			// same value that command building uses.
			get { return(Command.SenderGuid); }
			set { Command.SenderGuid = value; }
		}

		public bool IsConnected
		{
			// False before Connect, after Disconnect, or while TcpLib does not report a live
			// connection.
			get { return (_connection != null && _connection.IsConnected); }
		}
		#endregion


		#region construction
		/// <summary>
		/// constructs a new connection object.
		/// </summary>
		public Connection()
		{
		}
		#endregion


		#region connect methods
		/// <summary>
		/// The outcome arrives later through OnConnectionStateChanged and OnError, not as a return
		/// value.
		/// </summary>
		public void Connect(string ip, int port)
		{
			// disconnect from last server
			Disconnect();

			_connection = new TcpConnection(0, 4);
			_connection.Header = new byte[4];
			// add event handlers
			_connection.OnConnectionStateChanged += new ConnectionStateChangedEventHandler(OnConnectionStateChangedEvent);
			_connection.OnError += new TcpLib.ErrorEventHandler(OnConnectionError);
			// Handlers are attached before Connect so events raised during connecting are not
			// missed.
			_connection.OnPacketReceived += new PacketReceivedEventHandler(OnPacketReceived);

			// connect to server
			_connection.Connect(ip, port);
		}

		/// <summary>
		/// Closes and clears the connection, also one that is still connecting or has failed, so a
		/// later Connect leaves no earlier connection open.
		/// </summary>
		public void Disconnect()
		{
			if (_connection != null)
			{
				_connection.Close();
				// Clearing the field makes IsConnected false and makes SendCommand refuse to send.
				_connection = null;
			}
		}
		#endregion


		#region send recording events
		/// <summary>
		/// Drive mounts are optional; null is handed to Command unchanged.
		/// </summary>
		public void StartRecording(List<Camera> cameras, List<DriveMount> driveMounts = null)
		{
			SendCommand(Command.CreateCommand(CommandType.Start, cameras, driveMounts), CommandType.Start);
		}

		/// <summary>
		/// A null or empty list sends a stop command with no Recorder elements; entries with
		/// RecorderID 3 and 7 add two Recorder children carrying RecorderID="3" and RecorderID="7".
		/// </summary>
		public void StopRecording(List<RecorderEntry> recorder = null)
		{
			// create stop command
			XDocument command = Command.CreateSimpleCommand(CommandType.Stop, SenderGuid);
			// add the given recorders
			if (recorder != null)
			{
				foreach (RecorderEntry rec in recorder)
				{
					// Only RecorderID is taken from each entry; camera data and remaining time are
					// not sent.
					command.Root.Add(new XElement("Recorder", new XAttribute("RecorderID", rec.RecorderID)));
				}
			}

			// send to server
			SendCommand(command, CommandType.Stop);
		}

		public void GetLog()
		{
			SendCommand(Command.CreateCommand(CommandType.GetLog), CommandType.GetLog);
		}

		public void GetLogDetail()
		{
			SendCommand(Command.CreateCommand(CommandType.GetLogDetail), CommandType.GetLogDetail);
		}

		public void ClearLog()
		{
			SendCommand(Command.CreateCommand(CommandType.ClearLog), CommandType.ClearLog);
		}

		public void GetVersion()
		{
			SendCommand(Command.CreateCommand(CommandType.GetVersion), CommandType.GetVersion);
		}

		public void SetLogLevel(LogLevelType logLevel)
		{
			// The level is stored on Command before the command is built, not passed as an
			// argument, so this assignment must come first.
			Command.LogLevel = logLevel;
			SendCommand(Command.CreateCommand(CommandType.SetLogLevel), CommandType.SetLogLevel);
		}

		public void MountDrives(List<DriveMount> driveMounts)
		{
			// No cameras are passed; only the drive mounts go into the command.
			SendCommand(Command.CreateCommand(CommandType.MountDrives, null, driveMounts), CommandType.MountDrives);
		}

		public void GetRecorderByIP()
		{
			SendCommand(Command.CreateCommand(CommandType.GetRecorderByIP), CommandType.GetRecorderByIP);
		}

		public void GetRecorderByGUID()
		{
			SendCommand(Command.CreateCommand(CommandType.GetRecorderByGUID), CommandType.GetRecorderByGUID);
		}

		public void GetRecorderCount()
		{
			SendCommand(Command.CreateCommand(CommandType.GetRecorderCount), CommandType.GetRecorderCount);
		}

		public void SendReport()
		{
			SendCommand(Command.CreateCommand(CommandType.SendReport), CommandType.SendReport);
		}
		#endregion


		#region private implementation methods
		/// <summary>
		/// With a null command, no connection, or a connection not yet connected, nothing is sent
		/// and OnError gets "unable to send command X" with X the command type; otherwise the XML
		/// goes out unindented as one packet.
		/// </summary>
		private void SendCommand(XDocument command, CommandType type)
		{
			if (command != null && _connection != null && _connection.IsConnected)
			{
				_connection.SendPacket(_encoding.GetBytes(command.ToString(SaveOptions.DisableFormatting)));
			}
			else
			{
				//errors going on, post an ErrorEventArgs message.
				if (OnError != null)
				{
					OnError(this, new ErrorEventArgs(string.Format("unable to send command {0}", type)));
				}
			}
		}
		#endregion


		#region events
		/// <summary>
		/// Each packet is treated as one complete XML document. Invalid UTF-8 text, malformed XML,
		/// a missing Type attribute, a parser failure or an exception thrown by a subscriber all
		/// end in the catch below.
		/// </summary>
		private void OnPacketReceived(object sender, PacketReceivedEventArgs e)
		{
			try
			{
				// convert the packet to xml
				string response = _encoding.GetString(e.Data, 0, e.Data.Length);
				XDocument xml = XDocument.Parse(response);
				// send the response to parser
				string type = xml.Root.Attribute("Type").Value;
				CommandType command = Command.CommandTypeByName(type);
				// A CommandType not listed in this switch raises no event, and the packet is
				// dropped silently.
				switch(command)
				{
					case CommandType.Start:
						if (OnStartResponse != null)
						{
							// Start and Stop replies share one parser method; the command type
							// passed in is what tells the two apart in the event arguments.
							OnStartResponse(this, _parser.CreateRecorderEventArgs(xml, CommandType.Start));
						}
						break;
					case CommandType.Stop:
						if (OnStopResponse != null)
						{
							OnStopResponse(this, _parser.CreateRecorderEventArgs(xml, CommandType.Stop));
						}
						break;
					case CommandType.GetLog:
						if (OnGetLogResponse != null)
						{
							OnGetLogResponse(this, _parser.CreateGetLogEventArgs(xml));
						}
						break;
					case CommandType.GetLogDetail:
						if (OnGetLogDetailResponse != null)
						{
							OnGetLogDetailResponse(this, _parser.CreateGetLogDetailEventArgs(xml));
						}
						break;
					case CommandType.ClearLog:
						if (OnClearLogResponse != null)
						{
							OnClearLogResponse(this, _parser.CreateResponseEventArgs(xml, CommandType.ClearLog));
						}
						break;
					case CommandType.GetVersion:
						if (OnGetVersionResponse != null)
						{
							OnGetVersionResponse(this, _parser.CreateGetVersionEventArgs(xml));
						}
						break;
					case CommandType.SetLogLevel:
						if (OnSetLogLevelResponse != null)
						{
							OnSetLogLevelResponse(this, _parser.CreateResponseEventArgs(xml, CommandType.SetLogLevel));
						}
						break;
					case CommandType.MountDrives:
						if (OnMountDrivesResponse != null)
						{
							OnMountDrivesResponse(this, _parser.CreateResponseEventArgs(xml, CommandType.MountDrives));
						}
						break;
					case CommandType.GetRecorderByIP:
						if (OnGetRecorderByIPResponse != null)
						{
							OnGetRecorderByIPResponse(this, _parser.CreateRecorderEventArgs(xml, CommandType.GetRecorderByIP));
						}
						break;
					case CommandType.GetRecorderByGUID:
						if (OnGetRecorderByGUIDResponse != null)
						{
							OnGetRecorderByGUIDResponse(this, _parser.CreateRecorderEventArgs(xml, CommandType.GetRecorderByGUID));
						}
						break;
					case CommandType.GetRecorderCount:
						if (OnGetRecorderCountResponse != null)
						{
							OnGetRecorderCountResponse(this, _parser.CreateRecorderCountEventArgs(xml));
						}
						break;
					case CommandType.SendReport:
						if (OnSendReportResponse != null)
						{
							OnSendReportResponse(this, _parser.CreateResponseEventArgs(xml, CommandType.SendReport));
						}
						break;
				}
			}
			catch (System.Exception error)
			{
				//errors going on, post an ErrorEventArgs message.
				if (OnError != null)
				{
					// The message is the full exception text, stack trace included.
					OnError(this, new ErrorEventArgs(error.ToString()));
				}
			}
		}

		private void OnConnectionError(object sender, TcpLib.ErrorEventArgs e)
		{
			//errors going on, post an ErrorEventArgs message.
			if (OnError != null)
			{
				// The TcpLib error value is converted to text, and the TcpConnection is passed as
				// sender.
				OnError(sender, new ErrorEventArgs(e.TcpError.ToString()));
			}
		}

		private void OnConnectionStateChangedEvent(object sender, ConnectionStateChangeEventArgs e)
		{
			//update our status as we changed connection states.
			if (e.State == ConnectionStates.Connected)
			{
				// Automatic receiving is switched on only after Connected, so no packet reaches
				// OnPacketReceived before then.
				_connection.AutoReceive = true;
			}

			//notify we got a change of states.
			if (OnConnectionStateChanged != null)
			{
				// The TcpLib state is translated to ConnectionStateType before subscribers see it.
				OnConnectionStateChanged(sender, new ConnectionStateChangedEventArgs(e.State));
			}
		}
		#endregion
	}
}
