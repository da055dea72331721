/*
 * Drives the slave over a pair of linked serial devices. Each test starts a run with the Harness
 * settings, opens the master end and exchanges raw frames, RTU with CRC in one test and ASCII with
 * LRC in the other. Both check a normal answer, an exception answer, silence for an address
 * outside 01 to 03 and silence for a frame whose check byte was changed. They then check the
 * counters reported through update_status.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using Xunit;

namespace ModbusSlaveSimulation.Tests
{
    /// <summary>
    /// Runs on the serial line stand-in (stubs/serial_line.sh): the slave on /tmp/ttyMB0, the
    /// master here on /tmp/ttyMB1.
    /// </summary>
    public class SerialTests
    {
        private static SerialPort Master()
        {
            // Fails with this message when the master device is absent.
            Assert.True(File.Exists("/tmp/ttyMB1"), "run the tests through stubs/serial_line.sh");
            SerialPort master = new SerialPort("/tmp/ttyMB1", 9600, Parity.None, 8, StopBits.One);
            master.Open();
            return master;
        }

        /// <summary>
        /// Writes a request and gives what comes back within 300 ms.
        /// </summary>
        private static byte[] Exchange(SerialPort master, byte[] request)
        {
            master.Write(request, 0, request.Length);
            // A fixed wait rather than a read timeout, so an empty reply is how a dropped frame
            // shows.
            Thread.Sleep(300);
            byte[] reply = new byte[master.BytesToRead];
            if (reply.Length > 0)
                master.Read(reply, 0, reply.Length);
            return reply;
        }

        private static string Rtu(SerialPort master, params byte[] request)
        {
            return BitConverter.ToString(Exchange(master, request));
        }

        private static string Ascii(SerialPort master, string request)
        {
            return Encoding.ASCII.GetString(Exchange(master, Encoding.ASCII.GetBytes(request)));
        }

        [Fact]
        public void Rtu_slave_answers_with_crc_and_drops_frames_outside_the_range_or_with_a_bad_crc()
        {
            using (SlaveRun run = new SlaveRun(Harness.Settings(1, "502")))
            using (SerialPort master = Master())
            {
                // Gives the run time to open its end of the line before the first request.
                Thread.Sleep(500);
                Assert.Equal("01-03-02-00-05-78-47", Rtu(master, 1, 3, 0, 0, 0, 1, 0x84, 0x0A));
                // Function 04 is not among the configured replies; the test expects exception 01
                // with the function's top bit set, 84.
                Assert.Equal("02-84-01-72-C0", Rtu(master, 2, 4, 0, 0, 0, 1, 0x31, 0xF9));
                Assert.Equal("", Rtu(master, 9, 3, 0, 0, 0, 1, 0x85, 0x42));
                // The same request as the first, with its last CRC byte changed from 0A to 0B.
                Assert.Equal("", Rtu(master, 1, 3, 0, 0, 0, 1, 0x84, 0x0B));
                run.mgr.update_status();
                // The dropped frames must leave these counts at one.
                Assert.Equal(1, run.recv_status.mb_arg[0].recv_qty);
                Assert.Equal(1, run.send_status.mb_arg[1].send_qty);
            }
        }

        [Fact]
        public void Ascii_slave_answers_with_lrc_and_drops_frames_outside_the_range_or_with_a_bad_lrc()
        {
            using (SlaveRun run = new SlaveRun(Harness.Settings(2, "502")))
            using (SerialPort master = Master())
            {
                Thread.Sleep(500);
                Assert.Equal(":0103020005F5\r\n", Ascii(master, ":010300000001FB\r\n"));
                Assert.Equal(":02840179\r\n", Ascii(master, ":020400000001F9\r\n"));
                // Address 09 with a correct LRC (0x0D negated is F3), so it is dropped for being
                // outside the range, not for its check.
                Assert.Equal("", Ascii(master, ":090300000001F3\r\n"));
                Assert.Equal("", Ascii(master, ":010300000001F0\r\n"));
                run.mgr.update_status();
                Assert.Equal(1, run.recv_status.mb_arg[0].recv_qty);
                Assert.Equal(1, run.send_status.mb_arg[1].send_qty);
            }
        }
    }
}
