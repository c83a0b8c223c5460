/*
 * Exercises each Connection command against a recording server that is started for every test and
 * stopped in Dispose. A shared connection is opened in the constructor under a new sender guid.
 * Connection answers through events, so Await subscribes a handler, makes the call and blocks up
 * to five seconds for the handler to fire, then returns its event arguments. The first two tests
 * make their own connections to watch the connection-state events. The rest send commands over the
 * shared connection and check each answer's command type, recorder entries, count, version or log
 * contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using RecordingServerBase;
using RecordingServerStandIn;
using Xunit;

namespace RecordingServerBase.Tests
{
    /// <summary>
    /// Every Connection call against the recording-server stand-in. One class, so that the tests
    /// run one after another: the sender guid is shared by all connections.
    /// </summary>
    public class ConnectionTests : IDisposable
    {
        private const string Address = "127.0.0.31";
        /// <summary>
        /// The server is created with port 0, and the tests connect to _server.Port, read after
        /// Start.
        /// </summary>
        private readonly RecordingServer _server = new RecordingServer(IPAddress.Parse(Address), 0, "1.5.2.0");
        /// <summary>
        /// The shared connection, which the constructor gives a new sender guid before connecting.
        /// </summary>
        private readonly Connection _connection = new Connection();

        public ConnectionTests()
        {
            _server.Start();
            _connection.SenderGuid = Guid.NewGuid();
            _connection.Connect(Address, _server.Port);
        }

        public void Dispose()
        {
            _connection.Disconnect();
            _server.Stop();
        }

        /// <summary>
        /// The handler stores the arguments before setting the event, so result is filled in
        /// whenever Wait returns true. A five-second timeout fails the test with "no answer".
        /// </summary>
        private static T Await<T>(Action<Action<T>> subscribe, Action call)
        {
            T result = default(T);
            using (ManualResetEventSlim answered = new ManualResetEventSlim())
            {
                subscribe(e => { result = e; answered.Set(); });
                call();
                Assert.True(answered.Wait(5000), "no answer");
            }
            return result;
        }

        private static Camera NewCamera(int id, string ip, long timeoutInMS)
        {
            return new Camera { ID = id, IP = IPAddress.Parse(ip), Name = "cam" + id, TimeoutInMS = timeoutInMS };
        }

        [Fact]
        public void ConnectAndDisconnectRaiseTheirStates()
        {
            Connection connection = new Connection();
            List<ConnectionStateType> states = new List<ConnectionStateType>();
            // Connect and Disconnect each raise one state change: Connected, then NotConnected, in
            // that order.
            connection.OnConnectionStateChanged += (s, e) => states.Add(e.ConnectionState);

            connection.Connect(Address, _server.Port);
            Assert.True(connection.IsConnected);
            connection.Disconnect();

            Assert.False(connection.IsConnected);
            Assert.Equal(new[] { ConnectionStateType.Connected, ConnectionStateType.NotConnected }, states.ToArray());
        }

        [Fact]
        public void ConnectWithoutServerFailsAndCommandsRaiseOnError()
        {
            Connection connection = new Connection();
            List<ConnectionStateType> states = new List<ConnectionStateType>();
            List<string> errors = new List<string>();
            connection.OnConnectionStateChanged += (s, e) => states.Add(e.ConnectionState);
            connection.OnError += (s, e) => errors.Add(e.Message);

            // The server is stopped first, so Connect raises only ConnectionFailed and the first
            // error. GetVersion on the unconnected object raises the second error, whose text is
            // checked below.
            _server.Stop();
            connection.Connect(Address, _server.Port);
            connection.GetVersion();

            Assert.False(connection.IsConnected);
            Assert.Equal(new[] { ConnectionStateType.ConnectionFailed }, states.ToArray());
            Assert.Equal(2, errors.Count);
            Assert.Equal("unable to send command GetVersion", errors[1]);
        }

        [Fact]
        public void StartAndStopRecordingAnswerTheirRecorders()
        {
            // Two cameras, with timeouts of 60000 and 120000 ms. The answer lists one recorder per
            // camera, in request order, with distinct recorder IDs.
            RecorderEventArgs started = Await<RecorderEventArgs>(h => _connection.OnStartResponse += (s, e) => h(e),
                () => _connection.StartRecording(new List<Camera> { NewCamera(0, "127.0.0.1", 60000), NewCamera(2, "127.0.0.2", 120000) }));

            Assert.True(started.Succeeded);
            Assert.Equal(CommandType.Start, started.Command);
            Assert.Equal(new[] { "127.0.0.1", "127.0.0.2" }, started.Recorder.Select(r => r.CameraIP));
            Assert.Equal(new[] { 0, 2 }, started.Recorder.Select(r => r.CameraID));
            // TimeRemaining counts down from the 120000 ms timeout, so a fresh recorder is
            // expected to be between 110000 and 120000.
            Assert.InRange(started.Recorder[1].TimeRemaining, 110000, 120000);
            Assert.NotEqual(started.Recorder[0].RecorderID, started.Recorder[1].RecorderID);

            // Stopping only the second recorder answers with that single entry, camera ID 2.
            RecorderEventArgs stopped = Await<RecorderEventArgs>(h => _connection.OnStopResponse += (s, e) => h(e),
                () => _connection.StopRecording(new List<RecorderEntry> { started.Recorder[1] }));

            Assert.Equal(CommandType.Stop, stopped.Command);
            Assert.Equal(started.Recorder[1].RecorderID, stopped.Recorder.Single().RecorderID);
            Assert.Equal(2, stopped.Recorder.Single().CameraID);
        }

        [Fact]
        public void RecorderQueriesAnswerFromTheServersRecorders()
        {
            Guid other = Guid.NewGuid(), own = _connection.SenderGuid;
            // The first recording is made under another guid, then the guid is set back. The
            // server now holds two recorders from two senders.
            _connection.SenderGuid = other;
            Await<RecorderEventArgs>(h => _connection.OnStartResponse += (s, e) => h(e),
                () => _connection.StartRecording(new List<Camera> { NewCamera(1, "127.0.0.1", 60000) }));
            _connection.SenderGuid = own;
            RecorderEventArgs started = Await<RecorderEventArgs>(h => _connection.OnStartResponse += (s, e) => h(e),
                () => _connection.StartRecording(new List<Camera> { NewCamera(3, "127.0.0.3", 60000) }));

            // By GUID answers only the own recorder, camera 3. By IP, which takes no argument,
            // answers both, in camera order 1 then 3. The count is 2.
            RecorderEventArgs byGuid = Await<RecorderEventArgs>(h => _connection.OnGetRecorderByGUIDResponse += (s, e) => h(e), _connection.GetRecorderByGUID);
            RecorderEventArgs byIP = Await<RecorderEventArgs>(h => _connection.OnGetRecorderByIPResponse += (s, e) => h(e), _connection.GetRecorderByIP);
            RecorderCountEventArgs count = Await<RecorderCountEventArgs>(h => _connection.OnGetRecorderCountResponse += (s, e) => h(e), _connection.GetRecorderCount);

            Assert.Equal(CommandType.GetRecorderByGUID, byGuid.Command);
            Assert.Equal(started.Recorder.Single().RecorderID, byGuid.Recorder.Single().RecorderID);
            Assert.Equal(new[] { 1, 3 }, byIP.Recorder.Select(r => r.CameraID));
            Assert.Equal(2, count.Count);
        }

        [Fact]
        public void GetVersionAnswersTheServersVersion()
        {
            VersionEventArgs version = Await<VersionEventArgs>(h => _connection.OnGetVersionResponse += (s, e) => h(e), _connection.GetVersion);

            Assert.Equal("1.5.2.0", version.Version);
            Assert.Equal(1, version.Major);
            Assert.Equal(5, version.Minor);
            Assert.Equal(2, version.Build);
        }

        [Fact]
        public void MountDrivesSetLogLevelAndSendReportAnswerSuccess()
        {
            // Each of the three commands answers Succeeded with its own command type.
            ResponseEventArgs mount = Await<ResponseEventArgs>(h => _connection.OnMountDrivesResponse += (s, e) => h(e),
                () => _connection.MountDrives(new List<DriveMount> { new DriveMount { Path = @"\\server\share", Username = "user", Password = "secret" } }));
            ResponseEventArgs level = Await<ResponseEventArgs>(h => _connection.OnSetLogLevelResponse += (s, e) => h(e), () => _connection.SetLogLevel(LogLevelType.Debug));
            ResponseEventArgs report = Await<ResponseEventArgs>(h => _connection.OnSendReportResponse += (s, e) => h(e), _connection.SendReport);

            Assert.True(mount.Succeeded && level.Succeeded && report.Succeeded);
            Assert.Equal(new[] { CommandType.MountDrives, CommandType.SetLogLevel, CommandType.SendReport }, new[] { mount.Command, level.Command, report.Command });
        }

        [Fact]
        public void LogsAnswerTheHandledRequestsUntilCleared()
        {
            // A GetVersion request is made first so the log has an entry to look for.
            Await<VersionEventArgs>(h => _connection.OnGetVersionResponse += (s, e) => h(e), _connection.GetVersion);

            LogEventArgs log = Await<LogEventArgs>(h => _connection.OnGetLogResponse += (s, e) => h(e), _connection.GetLog);
            LogDetailEventArgs detail = Await<LogDetailEventArgs>(h => _connection.OnGetLogDetailResponse += (s, e) => h(e), _connection.GetLogDetail);
            ResponseEventArgs cleared = Await<ResponseEventArgs>(h => _connection.OnClearLogResponse += (s, e) => h(e), _connection.ClearLog);
            LogEventArgs afterClear = Await<LogEventArgs>(h => _connection.OnGetLogResponse += (s, e) => h(e), _connection.GetLog);

            // The plain log holds "GetVersion from" followed by the sender guid, and the detail
            // log holds the same request at level Info. After ClearLog, GetLog no longer lists it.
            Assert.Contains(log.Messages, m => m.StartsWith("GetVersion from " + _connection.SenderGuid));
            Assert.Contains(detail.Messages, m => m.Message.StartsWith("GetVersion") && m.Level == LogLevelType.Info);
            Assert.True(cleared.Succeeded);
            Assert.DoesNotContain(afterClear.Messages, m => m.StartsWith("GetVersion"));
        }
    }
}
