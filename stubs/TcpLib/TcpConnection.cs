// Stand-in for TcpLib, the outside TCP packet library that RecordingServerBase.Connection uses; no
// registry serves it. Only the members Connection calls: a client connection that sends each packet
// behind a header holding its length and raises one OnPacketReceived per whole packet received.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TcpLib
{
	public enum ConnectionStates
	{
		Connected,
		ConnectionFailed,
		NotConnected
	}

	public class ConnectionStateChangeEventArgs : EventArgs
	{
		public ConnectionStates State { get; private set; }

		public ConnectionStateChangeEventArgs(ConnectionStates state)
		{
			State = state;
		}
	}

	public class ErrorEventArgs : EventArgs
	{
		public SocketError TcpError { get; private set; }

		public ErrorEventArgs(SocketError tcpError)
		{
			TcpError = tcpError;
		}
	}

	public class PacketReceivedEventArgs : EventArgs
	{
		/// <summary>
		/// One whole packet, without its header.
		/// </summary>
		public byte[] Data { get; private set; }

		public PacketReceivedEventArgs(byte[] data)
		{
			Data = data;
		}
	}

	public delegate void ConnectionStateChangedEventHandler(object sender, ConnectionStateChangeEventArgs e);
	public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);
	public delegate void PacketReceivedEventHandler(object sender, PacketReceivedEventArgs e);

	public class TcpConnection
	{
		private readonly int _lengthOffset;
		private readonly object _sendLock = new object();
		private TcpClient _client;
		private bool _autoReceive;

		public event ConnectionStateChangedEventHandler OnConnectionStateChanged;
		public event ErrorEventHandler OnError;
		public event PacketReceivedEventHandler OnPacketReceived;

		/// <summary>
		/// The packet length is written as a 32-bit big-endian number at lengthOffset of a header of
		/// headerLength bytes.
		/// </summary>
		public TcpConnection(int lengthOffset, int headerLength)
		{
			_lengthOffset = lengthOffset;
			Header = new byte[headerLength];
		}

		/// <summary>
		/// The header put in front of every packet, its length field filled in per packet.
		/// </summary>
		public byte[] Header { get; set; }

		public bool IsConnected
		{
			get { TcpClient client = _client; return client != null && client.Connected; }
		}

		/// <summary>
		/// Reading starts when this is set while connected.
		/// </summary>
		public bool AutoReceive
		{
			get { return _autoReceive; }
			set
			{
				if (value && !_autoReceive && IsConnected)
				{
					TcpClient client = _client;
					new Thread(() => Receive(client)) { IsBackground = true }.Start();
				}
				_autoReceive = value;
			}
		}

		/// <summary>
		/// Returns once the connection is made or has failed, after raising the matching state.
		/// </summary>
		public void Connect(string ip, int port)
		{
			try
			{
				TcpClient client = new TcpClient();
				client.Connect(ip, port);
				_client = client;
			}
			catch (SocketException e)
			{
				RaiseError(e.SocketErrorCode);
				RaiseState(ConnectionStates.ConnectionFailed);
				return;
			}
			RaiseState(ConnectionStates.Connected);
		}

		public void Close()
		{
			TcpClient client = Interlocked.Exchange(ref _client, null);
			_autoReceive = false;
			if (client != null)
			{
				client.Close();
				RaiseState(ConnectionStates.NotConnected);
			}
		}

		public void SendPacket(byte[] data)
		{
			byte[] header = (byte[])Header.Clone();
			byte[] length = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(data.Length));
			Array.Copy(length, 0, header, _lengthOffset, length.Length);
			try
			{
				lock (_sendLock)
				{
					NetworkStream stream = _client.GetStream();
					stream.Write(header, 0, header.Length);
					stream.Write(data, 0, data.Length);
				}
			}
			catch (Exception e) when (e is IOException || e is InvalidOperationException)
			{
				RaiseError(SocketError.NotConnected);
				Close();
			}
		}

		private void Receive(TcpClient client)
		{
			try
			{
				// ReadBytes returns fewer bytes than asked for only at the end of the stream.
				BinaryReader reader = new BinaryReader(client.GetStream());
				byte[] header;
				while ((header = reader.ReadBytes(Header.Length)).Length == Header.Length)
				{
					int length = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(header, _lengthOffset));
					byte[] data = reader.ReadBytes(length);
					if (data.Length < length)
						break;
					if (OnPacketReceived != null)
						OnPacketReceived(this, new PacketReceivedEventArgs(data));
				}
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
			{
			}
			// The server closed the connection; a Close of ours has already reported it.
			if (Interlocked.CompareExchange(ref _client, null, client) == client)
			{
				client.Close();
				RaiseState(ConnectionStates.NotConnected);
			}
		}

		private void RaiseState(ConnectionStates state)
		{
			if (OnConnectionStateChanged != null)
				OnConnectionStateChanged(this, new ConnectionStateChangeEventArgs(state));
		}

		private void RaiseError(SocketError error)
		{
			if (OnError != null)
				OnError(this, new ErrorEventArgs(error));
		}
	}
}
