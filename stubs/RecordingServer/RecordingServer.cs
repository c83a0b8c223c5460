// Stand-in for the recording server, a server this project cannot have: a console program that
// speaks its protocol on loopback (each packet behind a 4-byte big-endian length, UTF-8 XML with
// the command's Type on the root) and keeps the recorders that Start creates, per sender guid and
// client address, until Stop or until their time runs out. It records no video. It prints each
// request it handles.
//   mono RecordingServer.exe [port] [version] [address]    (defaults: 4001 1.5.0.0 127.0.0.1)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace RecordingServerStandIn
{
	public class RecordingServer
	{
		private class Recorder
		{
			public int ID;
			public Guid Sender;
			public IPAddress Client;
			public string CameraIP;
			public int CameraID;
			public DateTime Ends;
		}

		private class LogLine
		{
			public DateTime Time;
			public string Message;
		}

		private readonly TcpListener _listener;
		private readonly string _version;
		private readonly object _lock = new object();
		private readonly List<Recorder> _recorders = new List<Recorder>();
		private readonly List<LogLine> _log = new List<LogLine>();
		private int _nextRecorderID = 1;

		public RecordingServer(IPAddress address, int port, string version)
		{
			_listener = new TcpListener(address, port);
			_version = version;
		}

		public int Port
		{
			get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
		}

		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 4001;
			string version = args.Length > 1 ? args[1] : "1.5.0.0";
			IPAddress address = IPAddress.Parse(args.Length > 2 ? args[2] : "127.0.0.1");
			RecordingServer server = new RecordingServer(address, port, version);
			server.Start();
			Console.WriteLine("Recording server stand-in, version {0}, listening on {1}:{2}", version, address, server.Port);
			Thread.Sleep(Timeout.Infinite);
		}

		public void Start()
		{
			_listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			_listener.Stop();
		}

		private void Accept()
		{
			try
			{
				while (true)
				{
					TcpClient client = _listener.AcceptTcpClient();
					new Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			}
			catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
			{
			}
		}

		private void Serve(TcpClient client)
		{
			IPAddress clientIP = ((IPEndPoint)client.Client.RemoteEndPoint).Address;
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					BinaryReader reader = new BinaryReader(stream);
					byte[] header;
					while ((header = reader.ReadBytes(4)).Length == 4)
					{
						int length = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(header, 0));
						byte[] data = reader.ReadBytes(length);
						if (data.Length < length)
							break;
						XDocument answer = Handle(XDocument.Parse(Encoding.UTF8.GetString(data)).Root, clientIP);
						byte[] body = Encoding.UTF8.GetBytes(answer.ToString(SaveOptions.DisableFormatting));
						stream.Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(body.Length)), 0, 4);
						stream.Write(body, 0, body.Length);
					}
				}
				catch (Exception e) when (e is IOException || e is System.Xml.XmlException)
				{
					Console.WriteLine("Client {0}: {1}", clientIP, e.Message);
				}
			}
		}

		private XDocument Handle(XElement command, IPAddress clientIP)
		{
			string type = (string)command.Attribute("Type");
			Guid sender = (Guid)command.Attribute("SenderGuid");
			XElement answer = new XElement("Response", new XAttribute("Type", type), new XAttribute("Succeeded", true));
			lock (_lock)
			{
				foreach (Recorder ended in _recorders.Where(r => r.Ends <= DateTime.Now).ToList())
				{
					_recorders.Remove(ended);
					Log("Recorder {0} ended: its time ran out", ended.ID);
				}
				Log("{0} from {1} at {2}", type, sender, clientIP);
				switch (type)
				{
					case "Start":
						foreach (XElement camera in command.Elements("Camera"))
						{
							Recorder recorder = new Recorder { ID = _nextRecorderID++, Sender = sender, Client = clientIP,
								CameraIP = (string)camera.Attribute("IP"), CameraID = (int)camera.Attribute("ID"),
								Ends = DateTime.Now.AddMilliseconds((long)camera.Attribute("TimeoutInMS")) };
							_recorders.Add(recorder);
							Log("Recorder {0}: camera {1} ({2}) to {3}{4} for {5} ms", recorder.ID, recorder.CameraID, recorder.CameraIP,
								(string)camera.Attribute("RecordingPath"), (string)camera.Attribute("Filename"), (long)camera.Attribute("TimeoutInMS"));
							answer.Add(RecorderElement(recorder));
						}
						break;
					case "Stop":
						foreach (XElement stop in command.Elements("Recorder"))
						{
							Recorder recorder = _recorders.Find(r => r.ID == (int)stop.Attribute("RecorderID"));
							if (recorder != null)
							{
								_recorders.Remove(recorder);
								answer.Add(RecorderElement(recorder));
							}
						}
						break;
					case "GetRecorderByGUID":
						answer.Add(_recorders.Where(r => r.Sender == sender).Select(RecorderElement));
						break;
					case "GetRecorderByIP":
						answer.Add(_recorders.Where(r => r.Client.Equals(clientIP)).Select(RecorderElement));
						break;
					case "GetRecorderCount":
						answer.Add(new XAttribute("Count", _recorders.Count));
						break;
					case "GetVersion":
						answer.Add(new XAttribute("Version", _version));
						break;
					case "GetLog":
						answer.Add(_log.Select(l => new XElement("Log", l.Message)));
						break;
					case "GetLogDetail":
						answer.Add(_log.Select(l => new XElement("LogEntry", new XAttribute("Time", l.Time), new XAttribute("Level", "Info"), new XAttribute("Message", l.Message))));
						break;
					case "ClearLog":
						_log.Clear();
						break;
					case "SetLogLevel":
						Log("Log level {0}", (string)command.Attribute("LogLevel"));
						break;
					case "MountDrives":
						foreach (XElement mount in command.Elements("DriveMount"))
							Log("Mount {0} as {1}\\{2}", (string)mount.Attribute("Path"), (string)mount.Attribute("Domain"), (string)mount.Attribute("Username"));
						break;
					case "SendReport":
						break;
					default:
						answer.SetAttributeValue("Succeeded", false);
						break;
				}
			}
			return new XDocument(answer);
		}

		private static XElement RecorderElement(Recorder recorder)
		{
			long remaining = Math.Max(0, (long)(recorder.Ends - DateTime.Now).TotalMilliseconds);
			return new XElement("Recorder", new XAttribute("CameraIP", recorder.CameraIP), new XAttribute("CameraID", recorder.CameraID),
				new XAttribute("RecorderID", recorder.ID), new XAttribute("TimeRemaining", remaining));
		}

		/// <summary>
		/// Prints the line and keeps it for GetLog.
		/// </summary>
		private void Log(string format, params object[] args)
		{
			string message = string.Format(format, args);
			Console.WriteLine("{0:HH:mm:ss} {1}", DateTime.Now, message);
			_log.Add(new LogLine { Time = DateTime.Now, Message = message });
		}
	}
}
