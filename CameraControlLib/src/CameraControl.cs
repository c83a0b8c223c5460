using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Timers;

namespace CameraControlLib
{
    /// <summary>
    /// Class for Kameracontrol support
    /// </summary>
    public class CameraControl
    {
        /// <summary>
        /// Size of the receive buffer and of every outgoing frame; a reply is only parsed from what
        /// fits in these bytes.
        /// </summary>
        private const int BUFFER_SIZE = 1024;
        /// <summary>
        /// Used for Event of PTZChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void PTZChangedEventHandler(object sender, PTZChangedEventArgs e);
        /// <summary>
        /// Called when PTZ Event changed.
        /// Be warned, this event is Called on PTZTCP Interval
        /// </summary>
        public event PTZChangedEventHandler OnPTZChanged;

        /// <summary>
        /// Host name or address, used both for the TCP connect and as the host part of the HTTP
        /// command URLs.
        /// </summary>
        private string _url;
        private TcpClient _tcpClient;
        private NetworkStream _tcpStream;
        private byte[] _buffer;

        /// <summary>
        /// Zero until the camera answers the registration; every outgoing RCP packet is stamped
        /// with this value.
        /// </summary>
        private int _clientID;
        /// <summary>
        /// Target position at the last follow step that aimed at it; its timestamp is the start of
        /// the time span used for the pan speed estimate.
        /// </summary>
        private Position _lastTransponderPosition;
        private Position _suspectedPosition;
        private bool _follow;
        /// <summary>
        /// Last computed target orientation in thousandths of a radian; it is returned unchanged
        /// when the target moved less than MinimalMovementInMM.
        /// </summary>
        private PTZ _lastPTZCalc;

        private Timer _timer;
        private Timer _followTimer;

        private double _timerInterval = 500;

        /// <summary>
        /// Initializes a new Instance of the <see cref="CameraControl" /> class.
        /// </summary>
        public CameraControl()
        {
            _buffer = new byte[BUFFER_SIZE];
            MaxPanSpeed = 200;
            MaxTiltSpeed = 200;
            MaxZoomSpeed = 3;
            CurrentCameraPosition = new PTZ();
            CameraPosition = new Position();
            CameraVector = new Position(0, 0, 1000, 0);
            TargetPositions = new List<Position>();
            MinimalMovementInMM = 30;
            _lastTransponderPosition = new Position();
            _suspectedPosition = new Position();
            _lastPTZCalc = new PTZ();
            MinTiltSpeed = 1;
            Type = CameraType.Bosch;

            // Both timers fire once per Start (AutoReset false). The position timer is started by
            // GetPtzAxis and the follow timer by CalcFollow, so polling only continues while
            // something restarts them.
            _timer = new Timer(_timerInterval);
            _timer.AutoReset = false;
            _timer.Elapsed += CameraPositionTimerElapsed;

            _followTimer = new Timer(100);
            _followTimer.AutoReset = false;
            _followTimer.Elapsed += FollowTimerElapsed;
        }

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this <see cref="CameraControl" /> is connected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if connected; otherwise, <c>false</c>.
        /// </value>
        public bool Connected
        {
            get
            {
                // Only the TCP protocol has a connection state; HTTP cameras report connected
                // from Connect until Close.
                if (Type == CameraType.Bosch)
                {
                    if (_tcpClient == null)
                        return false;
                    else
                        return _tcpClient.Connected;
                }
                else
                    return _url != null;
            }
        }

        /// <summary>
        /// Gets the client ID.
        /// </summary>
        /// <value>
        /// The client ID.
        /// </value>
        public int ClientID
        {
            get
            {
                return _clientID;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether 
        /// if <c>true</c> calculate Pan and Tilt Values to follow Target Positions.
        /// </summary>
        /// <value>
        /// <c>true</c> if follow; otherwise, <c>false</c>.
        /// </value>
        public bool Follow
        {
            get
            {
                return _follow;
            }
            set
            {
                // Setting false does not stop the timer, but FollowTimerElapsed and CalcFollow
                // check Follow and do nothing.
                _follow = value;
                if (_follow)
                    _followTimer.Start();
            }
        }

        /// <summary>
        /// Gets or sets the timer intervall in mill sec. The smaller the interval the faster you cause traffic and computation power.
        /// </summary>
        /// <value>
        /// The timer intervall in MS.
        /// </value>
        public double TimerIntervallInMS
        {
            get
            {
                return _timerInterval;
            }
            set
            {
                _timerInterval = value;
                // The timer is replaced rather than changed; the new one is not running until the
                // next GetPtzAxis call starts it.
                if (_timer != null)
                {
                    _timer.Stop();
                    _timer = new Timer(value);
                    _timer.AutoReset = false;
                    _timer.Elapsed += CameraPositionTimerElapsed;
                }
            }
        }

        private PTZ CurrentCameraPosition { get; set; }

        /// <summary>
        /// Gets the target positions.
        /// </summary>
        public List<Position> TargetPositions { get; set; }

        /// <summary>
        /// Gets the maximum pan speed of the camera. Should be 200
        /// </summary>
        public int MaxPanSpeed { get; internal set; }

        /// <summary>
        /// Gets the maximum tilt speed of the camera. Should be 200
        /// </summary>
        public int MaxTiltSpeed { get; internal set; }

        /// <summary>
        /// Gets or sets the maximum zoom speed of the camera. Should be 3
        /// </summary>
        /// <value>
        /// The maximum zoom speed.
        /// </value>
        public int MaxZoomSpeed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CameraControl"/> is invert. Invert the calculated Pan and Tilt Values
        /// </summary>
        /// <value>
        ///   <c>true</c> if the control is inverted; otherwise, <c>false</c>.
        /// </value>
        public bool InversePicture { get; set; }

        /// <summary>
        /// Gets or sets the tilt offset of the camera if not transponderTrack is parallel
        /// </summary>
        /// <value>
        /// The tilt offset.
        /// </value>
        public int TiltOffset { get; set; }

        /// <summary>
        /// Gets a minimal movement in mm.
        /// If the suspected new position is smaller then this value, no camera movement is done.
        /// </summary>
        /// <value>
        /// The minimal movement in mm.
        /// </value>
        public int MinimalMovementInMM { get; set; }

        /// <summary>
        /// Gets or sets the pan offset in degrees if panpostion of the camera is not north.
        /// </summary>
        /// <value>
        /// The pan offset in degrees.
        /// </value>
        public double PanOffsetInDegrees { get; set; }

        /// <summary>
        /// Gets or sets the tilt offset in degrees if the track is not parallel and the transponder does not except.
        /// </summary>
        /// <value>
        /// The tilt offset in degrees instead of .
        /// </value>
        public double TiltOffsetInDegrees { get; set; }

        /// <summary>
        /// Gets or sets the transponder height in mm when direct control to transponder is wished.
        /// </summary>
        /// <value>
        /// The transponder height in mm.
        /// </value>
        public int TransponderHeightInMM { get; set; }

        /// <summary>
        /// Gets or sets the camera position relative to refpoint of computer screen.
        /// </summary>
        /// <value>
        /// The camera position.
        /// </value>
        public Position CameraPosition { get; set; }

        /// <summary>
        /// Gets or sets the camera vector.
        /// </summary>
        /// <value>
        /// The camera vector.
        /// </value>
        public Position CameraVector { get; set; }

        /// <summary>
        /// Gets or sets the minimum tilt speed. Ignore offset lessoer equal of this value
        /// </summary>
        /// <value>
        /// The minimum tilt speed.
        /// </value>
        public double MinTiltSpeed { get; set; }

        /// <summary>
        /// Gets or sets the minimum zoom lenght.
        /// </summary>
        /// <value>
        /// The minimum zoom lenght.
        /// </value>
        public int MinZoomLength { get; set; }

        /// <summary>
        /// Gets or sets the maximum zoom lenght.
        /// </summary>
        /// <value>
        /// The maximum zoom lenght.
        /// </value>
        public int MaxZoomLength { get; set; }

        /// <summary>
        /// Gets or sets the minimum zoom at in mm.
        /// </summary>
        /// <value>
        /// The minimum zoom at in mm.
        /// </value>
        public int MinZoomAtInMM { get; set; }

        /// <summary>
        /// Gets or sets the maximum zoom at in mm.
        /// </summary>
        /// <value>
        /// The maximum zoom at in mm.
        /// </value>
        public int MaxZoomAtInMM { get; set; }

        /// <summary>
        /// Gets or sets the type of the camera.
        /// </summary>
        /// <value>
        /// The type of the camera.
        /// </value>
        public CameraType Type { get; set; }

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        /// <value>
        /// The username.
        /// </value>
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password { get; set; }
        #endregion

        /// <summary>
        /// Connects to PTZ Control Endpoint.
        /// </summary>
        /// <param name="url">The URL.</param>
        public void Connect(string url)
        {
            _url = url;
            if (Type == CameraType.Bosch)
            {
                _tcpClient = new TcpClient();
                try
                {
                    // Fixed TCP port for the RCP protocol. A failed connect is swallowed, and
                    // Connected then reports false so nothing below runs.
                    _tcpClient.Connect(url, 1756);
                }
                catch
                {
                }

                if (Connected == true)
                {
                    // Reading starts before the registration is sent so that the reply carrying
                    // the client ID is received.
                    _tcpStream = _tcpClient.GetStream();
                    _tcpStream.BeginRead(_buffer, 0, BUFFER_SIZE, new AsyncCallback(OnBeginRead), null);
                    SendRegistration();
                }
            }
            else
            {
                // For HTTP cameras this starts the first position poll.
                GetPTZ();
            }
        }

        /// <summary>
        /// Closes the NETRCP Endpoint.
        /// </summary>
        public void Close()
        {
            if (Connected)
            {
                // Handlers are detached first so that no position event is raised during shutdown.
                OnPTZChanged = null;
                _followTimer.Stop();
                _timer.Stop();
                // Follow is cleared before the stop command so a pending follow step does not send
                // new speeds afterwards.
                if (Follow)
                    Follow = false;
                // All-zero speeds stop any continuous pan, tilt and zoom movement.
                SendPTZ(new PTZ());
                if (_tcpClient != null)
                    _tcpClient.Close();
                _url = null;
            }
        }

        /// <summary>
        /// Sends a registration package to camera tcp endpoint (Bosch only).
        /// </summary>
        public void SendRegistration()
        {
            // Fixed registration request; the camera replies with a ClientRegistration packet
            // whose client ID is stored in OnBeginRead.
            RCPPacket paket = new RCPPacket();
            paket.Tag = RCPTag.ClientRegistration;
            paket.DataType = RCPDataType.POctet;
            paket.Write = true;
            paket.Action = RCPAction.Request;
            paket.PayloadLength = 17;
            paket.Payload[0] = 1;
            paket.Payload[1] = 0;
            paket.Payload[2] = 0;
            paket.Payload[3] = 0;
            paket.Payload[4] = 0;
            paket.Payload[5] = 7;
            paket.Payload[6] = 0;
            paket.Payload[7] = 1;
            paket.Payload[8] = 0xFF;
            paket.Payload[9] = 0x03;
            paket.Payload[10] = 43;
            paket.Payload[11] = 108;
            paket.Payload[12] = 105;
            paket.Payload[13] = 118;
            paket.Payload[14] = 101;
            paket.Payload[15] = 58;
            paket.Payload[16] = 43;
            SendPacket(paket);
        }

        /// <summary>
        /// Sends the PTZ command.
        /// </summary>
        /// <param name="ptz">The PTZ.</param>
        public void SendPTZ(PTZ ptz)
        {
            // Clamps in place, so the caller's PTZ object is changed as well. Bosch and Axis
            // scaling below expects values within these limits.
            if (ptz.Pan > MaxPanSpeed)
                ptz.Pan = MaxPanSpeed;
            if (ptz.Pan < -MaxPanSpeed)
                ptz.Pan = -MaxPanSpeed;
            if (ptz.Tilt > MaxTiltSpeed)
                ptz.Tilt = MaxTiltSpeed;
            if (ptz.Tilt < -MaxTiltSpeed)
                ptz.Tilt = -MaxTiltSpeed;
            if (ptz.Zoom > MaxZoomSpeed)
                ptz.Zoom = MaxZoomSpeed;
            if (ptz.Zoom < -MaxZoomSpeed)
                ptz.Zoom = -MaxZoomSpeed;

            // Any other camera type ignores the command.
            switch (Type)
            {
                case CameraType.Bosch:
                    SendPtzBosch(ptz);
                    break;
                case CameraType.Axis:
                    SendPTZAxis(ptz);
                    break;
            }
        }

        /// <summary>
        /// Sends the PTZ command.
        /// </summary>
        /// <param name="pan">The pan.</param>
        /// <param name="tilt">The tilt.</param>
        /// <param name="zoom">The zoom.</param>
        public void SendPTZ(double pan, double tilt, double zoom)
        {
            SendPTZ(new PTZ(pan, tilt, zoom));
        }

        /// <summary>
        /// Sends a free command to camera.
        /// look for Axis PTZ CGI
        /// http://www.axis.com/partner_pages/vapix_library/#subject/G2/G4/Gffe7/list
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="value">The value.</param>
        public void SendFreeCommand(string parameter, string value)
        {
            // Has no effect for Bosch cameras. Parameter and value are inserted into the URL as
            // given.
            if(Type == CameraType.Axis)
            {
                string command = string.Format(System.Globalization.CultureInfo.InvariantCulture, "http://{0}/axis-cgi/com/ptz.cgi?camera=1&{1}={2}", _url, parameter, value);
                SendHTTPRequest(command);
            }
        }

        /// <summary>
        /// Gets the PTZ from current camera.
        /// </summary>
        public void GetPTZ()
        {
            switch(Type)
            {
                case CameraType.Bosch:
                    GetPTZBosch();
                    break;
                case CameraType.Axis:
                    GetPtzAxis();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Axis polling step: queries the position synchronously, reports it and, if following,
        /// computes and sends new speeds. This timer is not restarted here.
        /// </summary>
        private void CameraPositionTimerElapsed(object sender, ElapsedEventArgs e)
        {
            string command = string.Format(System.Globalization.CultureInfo.InvariantCulture, "http://{0}/axis-cgi/com/ptz.cgi?camera=1&query=position", _url);
            SendHTTPRequest(command, true);
            // Raised even when the query failed, with the last known position.
            if (OnPTZChanged != null)
                OnPTZChanged(this, new PTZChangedEventArgs(CurrentCameraPosition));

            if (Follow)
                CalcFollow(CurrentCameraPosition);
        }

        /// <summary>
        /// Drives the follow loop: GetPTZ triggers a position update, whose handler calls
        /// CalcFollow, which restarts this timer.
        /// </summary>
        private void FollowTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (Follow)
                GetPTZ();     
        }

        private void SendPtzBosch(PTZ ptz)
        {
            // Rescales the range ±127 to ±80, for example 127 becomes 80. After clamping at 200, a
            // value of 200 becomes about 126, which still fits in seven bits.
            ptz.Pan = ptz.Pan * 80 / 127;
            ptz.Tilt = ptz.Tilt * 80 / 127;

            RCPPacket paket = new RCPPacket();
            paket.Tag = RCPTag.BicomCommand;
            paket.DataType = RCPDataType.POctet;
            paket.NumericDescriptor = 0x01;
            paket.SessionID = 0x00;
            paket.Write = true;
            paket.Action = RCPAction.Request;
            paket.PayloadLength = 9;
            paket.Payload[0] = 0x81;
            paket.Payload[1] = 0x00;
            paket.Payload[2] = 0x06;
            paket.Payload[3] = 0x01;
            paket.Payload[4] = 0x10;
            paket.Payload[5] = 0x89;
            // Sign-and-magnitude byte with the high bit as direction. Pan sets the bit for
            // positive values, so 50 becomes 178 and -50 becomes 50. Tilt and zoom set it for
            // negative values. A magnitude above 127 would spill into the direction bit.
            byte value = 0;
            if (ptz.Pan >= 0)
                value = (byte)(128 + Math.Abs(Math.Round(ptz.Pan)));
            else
                value = (byte)(Math.Abs(Math.Round(ptz.Pan)));
            paket.Payload[6] = value;

            if (ptz.Tilt >= 0)
                value = (byte)(Math.Round(ptz.Tilt));
            else
                value = (byte)(128 + Math.Abs(Math.Round(ptz.Tilt)));
            paket.Payload[7] = value;

            if (Math.Round(ptz.Zoom) >= 0)
                value = (byte)(Math.Abs(Math.Round(ptz.Zoom)));
            else
                value = (byte)(128 + Math.Abs(Math.Round(ptz.Zoom)));
            paket.Payload[8] = value;
            SendPacket(paket);
        }

        /// <summary>
        /// Position query. The camera answers with a BicomCommand whose bytes 3 and 4 are 0x01 and
        /// 0xD0, which ReceiveBicomCommand handles.
        /// </summary>
        private void GetPTZBosch()
        {
            RCPPacket paket = new RCPPacket();
            paket.Tag = RCPTag.BicomCommand;
            paket.DataType = RCPDataType.POctet;
            paket.Write = true;
            paket.PayloadLength = 6;
            paket.Payload[0] = 0x87;
            paket.Payload[1] = 0x00;
            paket.Payload[2] = 0x06;
            paket.Payload[3] = 0x01;
            paket.Payload[4] = 0xD0;
            paket.Payload[5] = 0x01;
            SendPacket(paket);
        }

        /// <summary>
        /// Frame layout is TCP header, then RCP packet fields, then payload. The header length
        /// counts all three parts. Nothing is sent while disconnected.
        /// </summary>
        private void SendPacket(RCPPacket packet)
        {
            if (Connected)
            {
                packet.ClientID = _clientID;

                byte[] data = new byte[BUFFER_SIZE];
                TcpHeader header = new TcpHeader();
                header.PacketLength = header.Header.Length + packet.Data.Length;

                if (packet.PayloadLength > 0)
                    header.PacketLength += packet.PayloadLength;

                System.Array.Copy(header.Header, 0, data, 0, header.Header.Length);
                System.Array.Copy(packet.Data, 0, data, header.Header.Length, packet.Data.Length);
                System.Array.Copy(packet.Payload, 0, data, header.Header.Length + packet.Data.Length, packet.PayloadLength);

                if (_tcpStream != null && _tcpStream.CanWrite)
                    _tcpStream.Write(data, 0, header.PacketLength);
            }
        }

        /// <summary>
        /// Asynchronous read loop. Each callback parses one buffer and re-arms the read. A failing
        /// EndRead, or one that reads nothing because the camera closed the connection, ends the
        /// loop for good.
        /// </summary>
        private void OnBeginRead(IAsyncResult ar)
        {
            try
            {
                if (_tcpStream.EndRead(ar) == 0)
                    return;
            }
            catch
            {
                return;
            }

            TcpHeader header = new TcpHeader();
            // Beyond that, the read count is not used; header, packet and payload are taken from
            // fixed offsets in the buffer.
            System.Array.Copy(_buffer, header.Header, header.Header.Length);

            RCPPacket packet = new RCPPacket();
            System.Array.Copy(_buffer, header.Header.Length, packet.Data, 0, packet.Data.Length);

            // Error replies are skipped, but reading continues.
            if (packet.Action == RCPAction.Error)
            {
                _tcpStream.BeginRead(_buffer, 0, BUFFER_SIZE, new AsyncCallback(OnBeginRead), null);
                return;
            }
           
            int payloadOffset = header.Header.Length + packet.Data.Length;
            if (header.PacketLength > payloadOffset)
            {
                // The copied payload is limited by the declared length, the bytes left in the
                // buffer and the payload array size.
                int payloadLength = Math.Min(header.PacketLength - payloadOffset, Math.Min(_buffer.Length - payloadOffset, packet.Payload.Length));
                if (payloadLength > 0)
                    System.Array.Copy(_buffer, payloadOffset, packet.Payload, 0, payloadLength);
            }

            switch (packet.Tag)
            {
                case RCPTag.ClientRegistration:
                    // Registration reply: keep the assigned client ID and ask for the first
                    // position right away.
                    _clientID = packet.ClientID;
                    GetPTZ();
                    break;
                case RCPTag.BicomCommand:
                    ReceiveBicomCommand(packet);
                    break;
            }
            try
            {
                _tcpStream.BeginRead(_buffer, 0, BUFFER_SIZE, new AsyncCallback(OnBeginRead), null);
            }
            catch
            {
            }
        }

        private void ReceiveBicomCommand(RCPPacket packet)
        {
            // Requires at least six payload bytes and a length that fits the payload array. The
            // 0x01D0 case reads up to byte 13.
            if (packet.PayloadLength > 5 && packet.PayloadLength <= packet.Payload.Length)
            {
                PTZ oldPTZ = CurrentCameraPosition.Clone();
                // Bytes 3 and 4 form a big-endian 16-bit command code: DataByte2 is the high byte
                // and DataByte3 the low byte, so 0x01 and 0xD0 give 0x01D0.
                IntSplit flag = new IntSplit();
                flag.DataByte2 = packet.Payload[3];
                flag.DataByte3 = packet.Payload[4];
                IntSplit data = new IntSplit();
                switch (flag.Data)
                {
                    case 0x01D0:
                            data.DataByte2 = packet.Payload[6];
                            data.DataByte3 = packet.Payload[7];
                            // Converts the raw value to thousandths of a radian (raw × π/18 ÷ 10);
                            // for example, raw 18000 gives 3142. Without InversePicture the
                            // direction is mirrored (6283 minus that value).
                            if(InversePicture)
                                CurrentCameraPosition.Pan = Math.Round(data.Data * (Math.PI * 100 / 180) / 10);
                            else
                                CurrentCameraPosition.Pan = Math.Round((2 * Math.PI * 10000 - data.Data * (Math.PI * 100 / 180)) / 10);

                            data.DataByte2 = packet.Payload[8];
                            data.DataByte3 = packet.Payload[9];
                            // Mirrored around π × 1000 unless inverted. The inverted form shifts
                            // the raw value by TiltOffset × 100 first.
                            if (InversePicture)
                                CurrentCameraPosition.Tilt = Math.Round((data.Data + TiltOffset * 100) * (Math.PI / 18));
                            else
                                CurrentCameraPosition.Tilt = Math.Round(Math.PI * 1000 - data.Data * (Math.PI / 18));

                            data.DataByte2 = packet.Payload[10];
                            data.DataByte3 = packet.Payload[11];
                            // Integer division, so the zoom is truncated; for example, raw 1239
                            // gives 123.
                            CurrentCameraPosition.Zoom = data.Data / 10;

                            data.DataByte2 = packet.Payload[12];
                            data.DataByte3 = packet.Payload[13];
                            CurrentCameraPosition.Motor = data.Data;

                            // On Bosch cameras the follow step runs once per position reply.
                            if (Follow)
                                CalcFollow(CurrentCameraPosition);

                            break;
                    case 0x0112:
                            // For single-axis replies the value is in the last two payload bytes.
                            data.DataByte2 = packet.Payload[packet.PayloadLength - 2];
                            data.DataByte3 = packet.Payload[packet.PayloadLength - 1];
                            // Math.Round returns a double, so this division keeps the fraction,
                            // unlike the integer divisions for tilt and zoom below.
                            CurrentCameraPosition.Pan = (Math.Round(2 * Math.PI * 10000) - data.Data) / 10;
                            break;
                    case 0x0113:
                            data.DataByte2 = packet.Payload[packet.PayloadLength - 2];
                            data.DataByte3 = packet.Payload[packet.PayloadLength - 1];
                            CurrentCameraPosition.Tilt = data.Data / 10;
                            break;
                    case 0x0115:
                            data.DataByte2 = packet.Payload[packet.PayloadLength - 2];
                            data.DataByte3 = packet.Payload[packet.PayloadLength - 1];
                            CurrentCameraPosition.Zoom = data.Data / 10;
                            break;
                    // No position change is taken from this reply, so no event is raised.
                    case 0x0114:
                        return;
                    default:
                        return;
                }
                if(OnPTZChanged != null)
                    OnPTZChanged(this, new PTZChangedEventArgs(CurrentCameraPosition));
            }
        }

        /// <summary>
        /// The argument is the current camera position. The follow timer is restarted only when
        /// there are targets, so following stops polling once TargetPositions is empty.
        /// </summary>
        private void CalcFollow(PTZ oldPTZ)
        {
            if (TargetPositions.Count > 0 && Follow)
            {
                // With several targets the group calculation aims at their average position.
                if (TargetPositions.Count == 1)
                    _lastPTZCalc = CalcPanTiltZoom(_lastPTZCalc);
                else
                    _lastPTZCalc = CalcPanTiltZoomGroup();

                PTZ newPTZ = CalcCameraSpeed(_lastPTZCalc, oldPTZ);

                // The current target becomes the reference for the next speed estimate.
                _lastTransponderPosition = _suspectedPosition.Clone();
                SendPTZ(newPTZ);
                if(Follow)
                    _followTimer.Start();
            }
        }
        
        /// <summary>
        /// Returns target pan and tilt in thousandths of a radian, and zoom in lens units. Pan is
        /// measured from the +X axis, mirrored when the target lies at smaller Y than the camera,
        /// shifted by PanOffsetInDegrees and folded into 0 to 2π.
        /// </summary>
        private PTZ CalcPanTiltZoom(PTZ lastPTZCalc)
        {
            double diffDistance = 0;
            PTZ newPTZ = lastPTZCalc.Clone();
            Position transponderPos = CalcTransponderPos();

            double sx = transponderPos.XInMM - _lastTransponderPosition.XInMM;
            double sy = transponderPos.YInMM - _lastTransponderPosition.YInMM;

            try
            {
                diffDistance = (int)(Math.Round(Math.Sqrt(sx * sx + sy * sy)));
            }
            catch
            {
            }

            // The target moved too little since the last step it was aimed at: the previous
            // result is returned unchanged, already in thousandths of a radian.
            if (diffDistance < MinimalMovementInMM)
                return newPTZ;

            _suspectedPosition = transponderPos.Clone();
            sx = _suspectedPosition.XInMM - CameraPosition.XInMM;
            sy = _suspectedPosition.YInMM - CameraPosition.YInMM;

            // Horizontal camera-to-target distance, rounded down to whole millimetres.
            diffDistance = (long)(Math.Floor(Hypot(sx, sy)));
            
            // Too close: the previous result is returned unchanged, already in thousandths of a
            // radian.
            if (diffDistance < MinimalMovementInMM)
                return newPTZ;

            // Guards the division in Acos against a zero distance.
            if (diffDistance > 0)
            {
                newPTZ.Pan = Math.Acos(sx / diffDistance);

                if (_suspectedPosition.YInMM < CameraPosition.YInMM)
                    newPTZ.Pan = (2 * Math.PI) - newPTZ.Pan;

                newPTZ.Pan = newPTZ.Pan + (PanOffsetInDegrees * Math.PI / 180);
                while (newPTZ.Pan < 0)
                    newPTZ.Pan = newPTZ.Pan + (2 * Math.PI);
                while (newPTZ.Pan > 2 * Math.PI)
                    newPTZ.Pan = newPTZ.Pan - (2 * Math.PI);

                Position distVector = new Position();
                distVector.XInMM = sx;
                distVector.YInMM = sy;
                distVector.ZInMM = CameraPosition.ZInMM - TransponderHeightInMM;
                // Z is forced to 1000 on every step, overriding any value the caller set.
                CameraVector.ZInMM = 1000;

                newPTZ.Tilt = AngleBetweenVectors(distVector, CameraVector);
                // NaN appears when the cosine leaves [-1, 1] through rounding, or when a vector
                // has zero length.
                if (double.IsNaN(newPTZ.Tilt))
                    newPTZ.Tilt = 0;
                newPTZ.Zoom = MinZoomLength;
                int zoomRange = MaxZoomLength - MinZoomLength;
                // Linear zoom between the two distances. For example, with zoom 20..604, distances
                // 1000..11000 mm and a distance of 6000, the zoom is 20 + floor(584 × 0.5) = 312.
                // At or below MinZoomAtInMM it stays at MinZoomLength.
                if (diffDistance > MinZoomAtInMM)
                    if (diffDistance < MaxZoomAtInMM)
                        newPTZ.Zoom = newPTZ.Zoom + Math.Floor(zoomRange * (diffDistance - MinZoomAtInMM) / (MaxZoomAtInMM - MinZoomAtInMM));
                    else newPTZ.Zoom = MaxZoomLength;
            }
            // Scales radians to thousandths of a radian, the unit the camera position uses.
            newPTZ.Pan = Math.Round(newPTZ.Pan * 1000);
            newPTZ.Tilt = Math.Round(newPTZ.Tilt * 1000);
            return newPTZ;
        }

        private double DegreeToRadian(double angle)
        {
            return Math.PI * angle / 180.0;
        }

        private double RadianToDegree(double rad)
        {
            return (180 / Math.PI) * rad;
        }

        private PTZ CalcPanTiltZoomGroup()
        {
          // CalcTransponderPos averages every set target, so the group is followed like one target.
          return CalcPanTiltZoom(_lastPTZCalc);
        }

        /// <summary>
        /// All pan values are in thousandths of a radian, with 6283 ≈ 2π × 1000. The 2048/4218
        /// checks detect a step across zero. For example, an old pan of 6200 and a new pan of 100
        /// differ by -183, not 6100.
        /// </summary>
        private PTZ CalcCameraSpeed(PTZ newPTZ, PTZ oldPTZ)
        {
            PTZ speedPTZ = new PTZ();

            double timeoffset = _suspectedPosition.TimeStampInMS - _lastTransponderPosition.TimeStampInMS;
            double transponderSpeed = 0;

            // Timestamps are milliseconds since midnight. A zero or negative span, such as the
            // same tick or crossing midnight, gives no target speed.
            if (timeoffset > 0)
            {
                if (oldPTZ.Pan > 4218 && newPTZ.Pan < 2048)
                    transponderSpeed = (oldPTZ.Pan - (newPTZ.Pan + 6283)) * 180 / (Math.PI * timeoffset);
                else if (oldPTZ.Pan < 2048 && newPTZ.Pan > 4218)
                    transponderSpeed = ((6283 + oldPTZ.Pan) - newPTZ.Pan) * 180 / (Math.PI * timeoffset);
                else transponderSpeed = (oldPTZ.Pan - newPTZ.Pan) * 180 / (Math.PI * timeoffset);
            }
            // 100 means the full estimated target motion is added to the prediction.
            double predictProz = 100;
            double predictPan = newPTZ.Pan + (transponderSpeed * predictProz * Math.PI) / 100.0;
            if (predictPan > 6283)
                predictPan = predictPan - 6283;
            if (predictPan < 0)
                predictPan = predictPan + 6283;
            // Pan error converted to degrees and weighted by 4. For example, old 1000 and
            // predicted 1100 give -5.73° × 4 ≈ -22.9.
            double cameraSpeed = 0;
            if (oldPTZ.Pan > 4218 && predictPan < 2048)
                cameraSpeed = (oldPTZ.Pan - (predictPan + 6283)) / 1000.0 * 180.0 / Math.PI;
            else if (oldPTZ.Pan < 2048 && predictPan > 4218)
                cameraSpeed = ((6283 + oldPTZ.Pan) - predictPan) / 1000.0 * 180.0 / Math.PI;
            else cameraSpeed = (oldPTZ.Pan - predictPan) / 1000.0 * 180.0 / Math.PI;

            cameraSpeed = cameraSpeed * 4;
            double send_val_speed = (transponderSpeed * 4) + cameraSpeed;

            // The command is limited to ±127 before the per-camera scaling in SendPTZ.
            if (send_val_speed > 127)
                send_val_speed = 127;
            else if (send_val_speed < -127)
                send_val_speed = -127;

            speedPTZ.Pan = send_val_speed;

            if (timeoffset > 0)
            {
                if (Math.Abs(newPTZ.Tilt - oldPTZ.Tilt) > 2)
                    speedPTZ.Tilt = (oldPTZ.Tilt - newPTZ.Tilt) / 5;
            }
            // Without a time span the tilt correction is applied here instead, once either way,
            // and limited like it.
            if (timeoffset <= 0 && Math.Abs(newPTZ.Tilt - oldPTZ.Tilt) > 2)
                speedPTZ.Tilt = speedPTZ.Tilt + (oldPTZ.Tilt - newPTZ.Tilt) / 5;
            if (speedPTZ.Tilt > 127)
                speedPTZ.Tilt = 127;
            else if (speedPTZ.Tilt < -127)
                speedPTZ.Tilt = -127;

            // Dead band: tilt speeds of MinTiltSpeed or less are sent as zero so the camera does
            // not creep.
            if (Math.Abs(speedPTZ.Tilt) <= MinTiltSpeed)
                speedPTZ.Tilt = 0;

            double diffZoom = oldPTZ.Zoom - newPTZ.Zoom;

            if (Type == CameraType.Bosch)
            {
                // The zoom speed divisor grows with the current zoom, so a large zoom value gives
                // a gentler speed for the same difference.
                if (oldPTZ.Zoom < 200)
                    speedPTZ.Zoom = diffZoom / 10;
                else if (oldPTZ.Zoom < 350)
                    speedPTZ.Zoom = diffZoom / 25;
                else if (oldPTZ.Zoom < 600)
                    speedPTZ.Zoom = diffZoom / 50;
                else
                    speedPTZ.Zoom = diffZoom / 100;
            }
            else
                speedPTZ.Zoom = diffZoom / 100;
            speedPTZ.Zoom = Math.Round(speedPTZ.Zoom);

            // Zoom differences under 20 units produce no zoom movement.
            if (Math.Abs(diffZoom) < 20)
                speedPTZ.Zoom = 0;

            return speedPTZ;
        }

        /// <summary>
        /// Entries at exactly (0,0) are treated as unset and skipped. The timestamp is milliseconds
        /// since midnight.
        /// </summary>
        private Position CalcTransponderPos()
        {
            Position position = new Position();
            position.TimeStampInMS = GetMSOffDay();

            int posCount = 0;
            foreach (Position target in TargetPositions)
            {
                if (target.XInMM != 0 || target.YInMM != 0)
                {
                    position.XInMM += target.XInMM;
                    position.YInMM += target.YInMM;
                    posCount++;
                }
            }
            if (posCount > 0)
            {
                position.XInMM = position.XInMM / posCount;
                position.YInMM = position.YInMM / posCount;
            }
            return position;
        }

        private double Hypot(double a, double b)
        {
            return Math.Sqrt(Math.Pow(a, 2) + Math.Pow(b, 2));
        }

        private double AngleBetweenVectors(Position a, Position b)
        {
            double dotProduct = a.XInMM * b.XInMM + a.YInMM * b.YInMM + a.ZInMM * b.ZInMM;
            double lengthA = Math.Sqrt(a.XInMM * a.XInMM + a.YInMM * a.YInMM + a.ZInMM * a.ZInMM);
            double lengthB = Math.Sqrt(b.XInMM * b.XInMM + b.YInMM * b.YInMM + b.ZInMM * b.ZInMM);
            return Math.Acos(dotProduct / (lengthA * lengthB));
        }

        /// <summary>
        /// Range 0 to 86,399,999, which fits in an int. It restarts at zero at midnight.
        /// </summary>
        private int GetMSOffDay()
        {
            DateTime now = DateTime.Now;

            int result = now.Millisecond;
            result += now.Second * 1000;
            result += now.Minute * 60 * 1000;
            result += now.Hour * 60 * 60 * 1000;
            return result;
        }

        #region Axis
        /// <summary>
        /// Axis direction differs from Bosch: tilt and zoom signs are flipped, and pan/tilt are
        /// rescaled from ±127 to ±60.
        /// </summary>
        private void SendPTZAxis(PTZ ptz)
        {
            ptz.Tilt = ptz.Tilt * -1;
            ptz.Zoom = ptz.Zoom * -1;
            ptz.Pan = ptz.Pan * 60 / 127;
            ptz.Tilt = ptz.Tilt * 60 / 127;

            // InvariantCulture keeps a dot as the decimal separator whatever the machine locale.
            string command = string.Format(System.Globalization.CultureInfo.InvariantCulture, "http://{0}/axis-cgi/com/ptz.cgi?camera=1&continuouspantiltmove={1},{2}&continuouszoommove={3}", _url, ptz.Pan, ptz.Tilt, ptz.Zoom);
            SendHTTPRequest(command);
        }

        private void GetPtzAxis()
        {
            _timer.Start();
        }

        /// <summary>
        /// Every exception is swallowed, including HTTP and parse errors, so a failed query leaves
        /// the last position in place.
        /// </summary>
        private void SendHTTPRequest(string requeststring, bool get = false)
        {
            HttpWebResponse response = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requeststring);
                request.PreAuthenticate = true;
                request.Credentials = new NetworkCredential(Username, Password);
                response = (HttpWebResponse)request.GetResponse();

                if (get)
                {
                    string[] lines;
                    byte[] result = new byte[BUFFER_SIZE];
                    // A single Read is made. The reply is expected as "key=value" lines: pan,
                    // tilt, zoom, in that order and in degrees for pan and tilt.
                    response.GetResponseStream().Read(result, 0, result.Length);
                    string tmp = System.Text.Encoding.ASCII.GetString(result);

                    lines = tmp.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                    tmp = lines[1];
                    double rad_tilt = DegreeToRadian(double.Parse(tmp.Split('=')[1], System.Globalization.CultureInfo.InvariantCulture));
                    // Degrees to thousandths of a radian, shifted by π/2. For example, -45° gives
                    // 785.
                    CurrentCameraPosition.Tilt = Math.Abs(Math.Round((rad_tilt + Math.PI / 2) * 1000));
                    // Pan is only taken when tilt exceeds 80.
                    if (CurrentCameraPosition.Tilt > 80)
                    {
                        tmp = lines[0];
                        var deg_pan = double.Parse(tmp.Split('=')[1], System.Globalization.CultureInfo.InvariantCulture);
                        double radian = DegreeToRadian(deg_pan);
                        var pan_rad = Math.Abs(Math.Round((radian + Math.PI) * 1000));

                        // Shifted by π and mirrored. For example, 0° gives 6283 - 3142 = 3141.
                        CurrentCameraPosition.Pan = Math.Round(2 * Math.PI * 1000 - pan_rad);
                    }

                    tmp = lines[2];
                    CurrentCameraPosition.Zoom = Math.Round(double.Parse(tmp.Split('=')[1], System.Globalization.CultureInfo.InvariantCulture) / 1.664);
                }
            }
            catch 
            {
            }
            finally
            {
                // Closed after a failed parse too, so the connection goes back to the pool.
                if (response != null)
                    response.Close();
            }
        }
        #endregion
    }
}
