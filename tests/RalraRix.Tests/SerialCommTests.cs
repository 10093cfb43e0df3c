/*
 * Tests SerialComm over a real serial link: socat joins two pseudo-terminals, SerialComm opens one
 * end and each test drives the other through a SerialPort playing the device. The constructor
 * connects and opens both ends before every test, and Dispose closes them and kills socat. The
 * tests cover answered and unanswered queries, exact and short binary reads, relay framing and a
 * port that does not exist.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace RalraRix.Tests
{
    /// <summary>
    /// A pty pair made by socat: SerialComm opens one end, the test plays the device on the other.
    /// </summary>
    public sealed class PtyPair : IDisposable
    {
        private readonly string dir = Directory.CreateTempSubdirectory("ptys").FullName;
        private readonly Process socat;
        public string ProgramPort => Path.Combine(dir, "program");
        public string DevicePort => Path.Combine(dir, "device");

        public PtyPair()
        {
            // Raw mode with echo off lets bytes pass unchanged and keeps written data from coming
            // back; each link option puts a symlink at one of the two paths.
            socat = Process.Start("socat", string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", ProgramPort, DevicePort));
            // Waits at most 100 times 50 ms, about five seconds, for both links; if they never
            // appear the constructor returns anyway and the Connect assertion fails.
            for (int i = 0; i < 100 && !(File.Exists(ProgramPort) && File.Exists(DevicePort)); i++)
            {
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
            socat.Kill();
            socat.WaitForExit();
            Directory.Delete(dir, true);
        }
    }

    public class SerialCommTests : IDisposable
    {
        private readonly PtyPair ptys = new PtyPair();
        private readonly SerialComm comm = new SerialComm();
        private readonly SerialPort device;

        public SerialCommTests()
        {
            Assert.True(comm.Connect(ptys.ProgramPort, 9600, 300));
            device = new SerialPort(ptys.DevicePort, 9600) { ReadTimeout = 2000 };
            device.Open();
        }

        public void Dispose()
        {
            comm.Close();
            device.Close();
            ptys.Dispose();
        }

        private byte[] ReadFromDevice(int count)
        {
            byte[] buffer = new byte[count];
            // Read may return fewer bytes than asked, so this loops until count bytes arrive; each
            // Read throws TimeoutException after 2000 ms without data.
            for (int read = 0; read < count; )
            {
                read += device.Read(buffer, read, count - read);
            }
            return buffer;
        }

        [Fact]
        public void QueryReturnsTheFirstNonEmptyLine()
        {
            string asked = "";
            // The handler runs on a SerialPort event thread and gathers pieces until the whole
            // command has arrived, then replies with an empty line before the answer and another
            // line after it, so the assertion shows both are skipped.
            device.DataReceived += (s, e) =>
            {
                asked += device.ReadExisting();
                if (asked.EndsWith("*IDN?\n"))
                {
                    device.Write("\nPSU 1.0\nnext\n");
                }
            };
            string recv = "";

            Assert.True(comm.SerialQuery("*IDN?\n", ref recv));
            Assert.Equal("PSU 1.0", recv);
        }

        [Fact]
        public void UnansweredQueryTimesOut()
        {
            string recv = "";

            Assert.False(comm.SerialQuery("*IDN?\n", ref recv));
            Assert.Equal("timeout!", recv);
        }

        [Fact]
        public void ReceiveReturnsTheBytesSent()
        {
            byte[] sent = { 0x10, 0x00, 0xFF, 0x7E, 0x02 };
            device.Write(sent, 0, sent.Length);
            byte[] buffer = new byte[sent.Length];

            Assert.Equal(sent.Length, comm.Receive(buffer, sent.Length));
            Assert.Equal(sent, buffer);
        }

        [Fact]
        public void ReceiveTimesOutWhenTooFewBytesArrive()
        {
            device.Write(new byte[] { 0x10, 0x00 }, 0, 2);

            // Running Receive on a task keeps a blocking read from hanging the test; -1 means it
            // gave up with two of the five bytes.
            var receive = System.Threading.Tasks.Task.Run(() => comm.Receive(new byte[5], 5));

            Assert.True(receive.Wait(5000));
            Assert.Equal(-1, receive.Result);
        }

        [Fact]
        public void SendToRelayFramesTheText()
        {
            comm.SendToRelay("CH1ON");

            // Seven bytes: 0x02, the ASCII of CH1ON, then 0x03.
            byte[] expected = new byte[] { 0x02 }.Concat(Encoding.ASCII.GetBytes("CH1ON")).Append((byte)0x03).ToArray();
            Assert.Equal(expected, ReadFromDevice(expected.Length));
        }

        [Fact]
        public void ConnectToAMissingPortFails()
        {
            // A new SerialComm is used, so the field's open connection is left alone.
            Assert.False(new SerialComm().Connect("/dev/no-such-port", 9600));
        }
    }
}
