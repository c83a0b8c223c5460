// Stand-in for a PTZ camera, a device: a console program that answers what CameraControl sends on
// one loopback address and nothing more. Axis over HTTP on port 80: query=position answers pan,
// tilt and zoom lines; continuouspantiltmove and continuouszoommove set the speeds; pan, tilt and
// zoom set the position; other parameters are taken as they come. Bosch RCP on TCP 1756: a
// registration is answered with a client ID, a position query with the 0x01D0 reply, a speed
// command sets the speeds. The position follows the speeds over time. It prints each command.
//   mono CameraStandIn.exe [address]    (default 127.0.0.1; ports 80 and 1756 need root)
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace CameraStandIn
{
    public class CameraStandIn
    {
        private readonly IPAddress _address;
        private readonly HttpListener _http = new HttpListener();
        private readonly TcpListener _rcp;
        private readonly object _lock = new object();
        private DateTime _moved = DateTime.Now;
        private double _pan, _tilt = -45, _zoom = 1;
        private double _panSpeed, _tiltSpeed, _zoomSpeed;
        private int _clientIDs;

        public CameraStandIn(IPAddress address)
        {
            _address = address;
            _http.Prefixes.Add(string.Format("http://{0}:80/", address));
            _rcp = new TcpListener(address, 1756);
        }

        /// <summary>
        /// Pan in degrees from -180 to 180.
        /// </summary>
        public double Pan { get { lock (_lock) { Move(); return _pan; } } }
        /// <summary>
        /// Tilt in degrees from -90 (down) to 90.
        /// </summary>
        public double Tilt { get { lock (_lock) { Move(); return _tilt; } } }
        /// <summary>
        /// Zoom from 1 to 6000.
        /// </summary>
        public double Zoom { get { lock (_lock) { Move(); return _zoom; } } }

        /// <summary>
        /// Speeds as an Axis camera takes them, -100 to 100: half a degree a second per unit for pan
        /// and tilt, 100 zoom units a second per unit for zoom.
        /// </summary>
        public double PanSpeed { get { lock (_lock) return _panSpeed; } }
        public double TiltSpeed { get { lock (_lock) return _tiltSpeed; } }
        public double ZoomSpeed { get { lock (_lock) return _zoomSpeed; } }

        public static void Main(string[] args)
        {
            IPAddress address = IPAddress.Parse(args.Length > 0 ? args[0] : "127.0.0.1");
            new CameraStandIn(address).Start();
            Console.WriteLine("Camera stand-in on {0}: Axis HTTP port 80, Bosch RCP port 1756", address);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            _http.Start();
            _rcp.Start();
            new Thread(ServeHttp) { IsBackground = true }.Start();
            new Thread(AcceptRcp) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _http.Close();
            _rcp.Stop();
        }

        private void Move()
        {
            double seconds = (DateTime.Now - _moved).TotalSeconds;
            _moved = DateTime.Now;
            _pan = (_pan + _panSpeed * seconds / 2 + 540) % 360 - 180;
            _tilt = Math.Max(-90, Math.Min(90, _tilt + _tiltSpeed * seconds / 2));
            _zoom = Math.Max(1, Math.Min(6000, _zoom + _zoomSpeed * 100 * seconds));
        }

        private void SetSpeeds(double pan, double tilt, double zoom)
        {
            lock (_lock)
            {
                Move();
                _panSpeed = pan;
                _tiltSpeed = tilt;
                _zoomSpeed = zoom;
            }
        }

        private void ServeHttp()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = _http.GetContext();
                    Console.WriteLine("{0:HH:mm:ss.fff} {1} HTTP {2}", DateTime.Now, _address, context.Request.RawUrl);
                    byte[] answer = Encoding.ASCII.GetBytes(HandleAxis(HttpUtility.ParseQueryString(context.Request.Url.Query)));
                    context.Response.ContentType = "text/plain";
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
            }
        }

        private string HandleAxis(System.Collections.Specialized.NameValueCollection query)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            lock (_lock)
            {
                Move();
                foreach (string key in query.AllKeys)
                {
                    string[] values = (query[key] ?? string.Empty).Split(',');
                    switch (key)
                    {
                        case "continuouspantiltmove":
                            _panSpeed = double.Parse(values[0], c);
                            _tiltSpeed = double.Parse(values[1], c);
                            break;
                        case "continuouszoommove":
                            _zoomSpeed = double.Parse(values[0], c);
                            break;
                        case "pan":
                            _pan = double.Parse(values[0], c);
                            break;
                        case "tilt":
                            _tilt = double.Parse(values[0], c);
                            break;
                        case "zoom":
                            _zoom = double.Parse(values[0], c);
                            break;
                    }
                }
                if (query["query"] == "position")
                    return string.Format(c, "pan={0:0.00}\r\ntilt={1:0.00}\r\nzoom={2:0}\r\n", _pan, _tilt, _zoom);
            }
            return string.Empty;
        }

        private void AcceptRcp()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _rcp.AcceptTcpClient();
                    new Thread(() => ServeRcp(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// A frame is a 4-byte TCP header (length of the whole frame in bytes 2 and 3), the 16-byte
        /// RCP header (tag in bytes 0 and 1, client ID in 6 and 7, payload length in 14 and 15) and
        /// the payload.
        /// </summary>
        private void ServeRcp(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    BinaryReader reader = new BinaryReader(stream);
                    byte[] header;
                    while ((header = reader.ReadBytes(4)).Length == 4)
                    {
                        int length = (header[2] << 8) + header[3] - 4;
                        byte[] frame = reader.ReadBytes(length);
                        if (frame.Length < length)
                            break;
                        byte[] payload = new byte[(frame[14] << 8) + frame[15]];
                        Array.Copy(frame, 16, payload, 0, payload.Length);
                        Console.WriteLine("{0} RCP tag {1:X2}{2:X2} payload {3}", _address, frame[0], frame[1], BitConverter.ToString(payload));
                        if (frame[0] == 0xFF && frame[1] == 0x00)
                            Reply(stream, frame, Interlocked.Increment(ref _clientIDs), new byte[0]);
                        else if (frame[0] == 0x09 && frame[1] == 0xA5 && payload.Length > 5 && payload[4] == 0xD0)
                            Reply(stream, frame, (frame[6] << 8) + frame[7], PositionPayload(payload));
                        else if (frame[0] == 0x09 && frame[1] == 0xA5 && payload.Length > 8 && payload[4] == 0x10)
                            // Bosch speeds, sign and magnitude with pan's sign bit set for positive values
                            // and tilt's and zoom's for negative ones, rescaled by CameraControl from ±127 to
                            // ±80 where Axis gets ±60; tilt and zoom point the other way than Axis's.
                            SetSpeeds(Signed(payload[6], true) * 60 / 80, -Signed(payload[7], false) * 60 / 80, -Signed(payload[8], false));
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private static double Signed(byte value, bool positiveBit)
        {
            double magnitude = value & 0x7F;
            return ((value & 0x80) != 0) == positiveBit ? magnitude : -magnitude;
        }

        /// <summary>
        /// Pan in hundredths of a degree from 0 to 36000, tilt in hundredths of a degree above
        /// straight down, zoom in tenths, motor 0.
        /// </summary>
        private byte[] PositionPayload(byte[] query)
        {
            int pan, tilt, zoom;
            lock (_lock)
            {
                Move();
                pan = (int)Math.Round((_pan + 360) % 360 * 100);
                tilt = (int)Math.Round((_tilt + 90) * 100);
                zoom = (int)Math.Round(_zoom * 10);
            }
            return new byte[] { query[0], query[1], query[2], 0x01, 0xD0, 0x00,
                (byte)(pan >> 8), (byte)pan, (byte)(tilt >> 8), (byte)tilt, (byte)(zoom >> 8), (byte)zoom, 0, 0 };
        }

        private static void Reply(NetworkStream stream, byte[] request, int clientID, byte[] payload)
        {
            byte[] reply = new byte[4 + 16 + payload.Length];
            reply[0] = 0x03;
            reply[2] = (byte)(reply.Length >> 8);
            reply[3] = (byte)reply.Length;
            Array.Copy(request, 0, reply, 4, 4);
            reply[4 + 4] = 0x01; // action: reply
            reply[4 + 6] = (byte)(clientID >> 8);
            reply[4 + 7] = (byte)clientID;
            reply[4 + 14] = (byte)(payload.Length >> 8);
            reply[4 + 15] = (byte)payload.Length;
            Array.Copy(payload, 0, reply, 20, payload.Length);
            stream.Write(reply, 0, reply.Length);
        }
    }
}
