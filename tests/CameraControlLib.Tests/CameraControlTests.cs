/*
 * Drives CameraControl over loopback against CameraStandIn cameras and, in two tests, against
 * hand-made servers that misbehave: a raw TCP socket that answers once and hangs up, and an HTTP
 * server that answers every request with one short line. WaitUntil and NextPosition are the shared
 * tools. NextPosition hooks OnPTZChanged, runs a request and blocks until the first report
 * arrives. WaitUntil polls any condition with a ten-second limit. Each test stops its camera or
 * listener in finally, so a failed assertion does not leave the address and port held.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CameraControlLib;
using Xunit;
using CameraStandInDevice = CameraStandIn.CameraStandIn;

namespace CameraControlLib.Tests
{
    /// <summary>
    /// CameraControl against the camera stand-in, each test on its own loopback address.
    /// </summary>
    public class CameraControlTests
    {
        /// <summary>
        /// Polls condition every 20 ms and returns at once if it already holds. It fails the test
        /// with "timed out waiting for" plus what once 10 s have passed.
        /// </summary>
        private static void WaitUntil(Func<bool> condition, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < 10000, "timed out waiting for " + what);
                Thread.Sleep(20);
            }
        }

        private static PTZ NextPosition(CameraControl control, Action request)
        {
            PTZ position = null;
            // Only the first report is kept: once position is set, ?? leaves it as it is, so later
            // reports during the wait do not replace it.
            CameraControl.PTZChangedEventHandler handler = (s, e) => position = position ?? e.CameraPosition.Clone();
            // The handler is attached before request runs, so a report raised while Connect or
            // GetPTZ is still running is caught too.
            control.OnPTZChanged += handler;
            request();
            WaitUntil(() => position != null, "a position");
            // Detached afterwards, so later reports cannot change the local position once it has
            // been returned.
            control.OnPTZChanged -= handler;
            return position;
        }

        private static CameraStandInDevice StartCamera(string address)
        {
            CameraStandInDevice camera = new CameraStandInDevice(IPAddress.Parse(address));
            camera.Start();
            return camera;
        }

        [Fact]
        public void AxisReportsItsPositionAndTakesMovesUntilClosed()
        {
            CameraStandInDevice camera = StartCamera("127.0.0.41");
            try
            {
                CameraControl control = new CameraControl { Type = CameraType.Axis };

                // Connecting alone is expected to bring a report; no GetPTZ call is made for this
                // first position.
                PTZ first = NextPosition(control, () => control.Connect("127.0.0.41"));
                // A raw Axis command. The next poll is expected to show pan 1571, twice the 785
                // that the Follow test's summary gives for 45 degrees.
                control.SendFreeCommand("pan", "90");
                PTZ turned = NextPosition(control, control.GetPTZ);
                control.SendPTZ(new PTZ(500, -500, 10));

                Assert.True(control.Connected);
                Assert.Equal(new PTZ(3141, 785, 1), first);
                Assert.Equal(1571, turned.Pan);
                // The third argument is the number of decimal places compared, so any speed that
                // rounds to 94.49 passes.
                Assert.Equal(94.49, camera.PanSpeed, 2);
                Assert.Equal(94.49, camera.TiltSpeed, 2);
                Assert.Equal(-3, camera.ZoomSpeed);

                // Close is expected to have stopped all three axes by the time it returns; unlike
                // in the Bosch test, nothing is waited for here.
                control.Close();
                Assert.False(control.Connected);
                Assert.Equal(new[] { 0.0, 0.0, 0.0 }, new[] { camera.PanSpeed, camera.TiltSpeed, camera.ZoomSpeed });
            }
            finally
            {
                camera.Stop();
            }
        }

        [Fact]
        public void BoschRegistersReportsItsPositionAndTakesSpeeds()
        {
            CameraStandInDevice camera = StartCamera("127.0.0.42");
            try
            {
                CameraControl control = new CameraControl { Type = CameraType.Bosch };

                PTZ first = NextPosition(control, () => control.Connect("127.0.0.42"));
                control.SendPTZ(new PTZ(127, 0, 0));
                // The Bosch camera gets its speed after SendPTZ returns, so the test waits for pan
                // speed 60 before timing the move.
                WaitUntil(() => camera.PanSpeed == 60, "the pan speed");
                // The 100 ms of movement lets the pan leave its start of 6283, so the next poll
                // should fall between 6000 and 6282.
                Thread.Sleep(100);
                PTZ moved = NextPosition(control, control.GetPTZ);

                Assert.True(control.Connected);
                // The Bosch connection is expected to have been given a nonzero ClientID.
                Assert.NotEqual(0, control.ClientID);
                Assert.Equal(new PTZ(6283, 2356, 1), first);
                Assert.InRange(moved.Pan, 6000, 6282);

                control.Close();
                // Here the stop arrives later, so the test waits for pan speed 0 instead of
                // asserting it at once.
                WaitUntil(() => camera.PanSpeed == 0, "the stop");
                Assert.False(control.Connected);
            }
            finally
            {
                camera.Stop();
            }
        }

        /// <summary>
        /// One target at (1000, 1000), or two whose average is there: seen from the camera at the
        /// origin that is 45 degrees, pan 785. The camera starts at pan 611.
        /// </summary>
        [Theory]
        [InlineData("127.0.0.43", new double[] { 1000, 1000 })]
        [InlineData("127.0.0.44", new double[] { 0, 1000, 2000, 1000 })]
        public void FollowTurnsTheCameraTowardItsTargets(string address, double[] targets)
        {
            CameraStandInDevice camera = StartCamera(address);
            try
            {
                CameraControl control = new CameraControl { Type = CameraType.Axis };
                // The first report is awaited only to know that the connection is up; its position
                // is discarded.
                NextPosition(control, () => control.Connect(address));
                // Puts the camera at the starting pan 611 named in the summary, so Follow has to
                // turn it toward 785.
                control.SendFreeCommand("pan", "145");
                double pan = 0;
                // Attached after the connect report, this keeps the pan of every later report, so
                // the wait below sees the camera's progress.
                control.OnPTZChanged += (s, e) => pan = e.CameraPosition.Pan;

                // Reads targets two at a time as x and y, each Position with z 0; the array must
                // have an even length.
                for (int i = 0; i < targets.Length; i += 2)
                    control.TargetPositions.Add(new Position(targets[i], targets[i + 1], 0));
                // Follow is turned on only after every target is in the list.
                control.Follow = true;

                // Tilt 785 to 1571: (785 - 1571) / 5 limited to -127, which Axis gets as 60.
                WaitUntil(() => camera.TiltSpeed != 0, "the tilt speed");
                Assert.Equal(60, camera.TiltSpeed, 2);
                // Being within 30 of 785 is enough, since the camera is not expected to stop
                // exactly on the target.
                WaitUntil(() => Math.Abs(pan - 785) < 30, "pan 785, now " + pan);
                control.Close();
            }
            finally
            {
                camera.Stop();
            }
        }
    
        /// <summary>
        /// A camera that answers the registration's position query once and then closes the
        /// connection: the reply is reported once, not read again from the buffer.
        /// </summary>
        [Fact]
        public void BoschStopsReadingWhenTheCameraClosesTheConnection()
        {
            // A bare listener on port 1756 plays the Bosch camera, so the test decides exactly
            // which bytes are sent and when the connection closes.
            TcpListener listener = new TcpListener(IPAddress.Parse("127.0.0.45"), 1756);
            listener.Start();
            try
            {
                int reports = 0;
                CameraControl control = new CameraControl { Type = CameraType.Bosch };
                control.OnPTZChanged += (s, e) => Interlocked.Increment(ref reports);
                // The listener's backlog lets Connect complete before AcceptTcpClient is reached.
                control.Connect("127.0.0.45");
                using (TcpClient camera = listener.AcceptTcpClient())
                {
                    NetworkStream stream = camera.GetStream();
                    // The registration, 37 bytes, then the 0x01D0 position reply as the stand-in
                    // camera frames it.
                    new BinaryReader(stream).ReadBytes(37);
                    byte[] reply = new byte[34];
                    reply[3] = 34;
                    reply[4] = 0x09;
                    reply[5] = 0xA5;
                    reply[8] = 0x01;
                    reply[19] = 14;
                    reply[23] = 0x01;
                    reply[24] = 0xD0;
                    // Leaving the using block disposes the client right after this write, so the
                    // camera side hangs up after the one reply.
                    stream.Write(reply, 0, reply.Length);
                }
                WaitUntil(() => reports > 0, "the position");
                // The half-second pause gives a reader that kept parsing the old buffer time to
                // report again; exactly one report must remain.
                Thread.Sleep(500);
                Assert.Equal(1, reports);
            }
            finally
            {
                listener.Stop();
            }
        }

        /// <summary>
        /// A camera whose position query answers with one short line: each poll still reports, so
        /// no connection is left open to stall the next.
        /// </summary>
        [Fact]
        public void AxisKeepsPollingWhenTheCameraAnswersShort()
        {
            HttpListener camera = new HttpListener();
            camera.Prefixes.Add("http://127.0.0.46:80/");
            camera.Start();
            new Thread(() =>
            {
                try
                {
                    // The loop ends only when GetContext throws after camera.Close in finally; the
                    // empty catch then lets the thread exit.
                    while (true)
                    {
                        HttpListenerContext context = camera.GetContext();
                        byte[] answer = Encoding.ASCII.GetBytes("Error\r\n");
                        context.Response.OutputStream.Write(answer, 0, answer.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
            try
            {
                int reports = 0;
                // With a 50 ms interval, five polls take far less than the ten-second limit of
                // WaitUntil unless one of them stalls.
                CameraControl control = new CameraControl { Type = CameraType.Axis, TimerIntervallInMS = 50 };
                // Each report starts the next poll, so the count keeps growing only if every short
                // answer still ends in a report.
                control.OnPTZChanged += (s, e) => { Interlocked.Increment(ref reports); control.GetPTZ(); };
                control.Connect("127.0.0.46");
                WaitUntil(() => reports >= 5, "five polls");
                control.Close();
            }
            finally
            {
                camera.Close();
            }
        }
    }
}
