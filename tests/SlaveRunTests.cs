/*
 * Starts a Modbus TCP slave through SlaveRun on a free local port, drives it with TcpClient
 * connections built by Harness, and checks replies as dash-separated hex strings. The tests also
 * read the status objects, run messages and log files that the run produces. Each test sets up the
 * run and its clients in using blocks so they are disposed when the test ends.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ModbusSlaveSimulation;
using Xunit;

namespace ModbusSlaveSimulation.Tests
{
    public class SlaveRunTests
    {
        /// <summary>
        /// Reply tail after the transaction and protocol ids: length low byte 05, unit 01, function
        /// 03, byte count 02, register value 00 05. Because it fixes unit 01, it only fits requests
        /// to address 1.
        /// </summary>
        private const string REPLY_03 = "05-01-03-02-00-05";

        /// <summary>
        /// FileShare.ReadWrite lets the file be opened even if another handle still has it open for
        /// writing.
        /// </summary>
        private static string ReadLog(string dir, string name)
        {
            using (StreamReader reader = new StreamReader(new FileStream(Path.Combine(dir, name),
                FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd();
        }

        [Fact]
        public void Tcp_slave_answers_the_configured_reply_an_exception_01_and_nothing_outside_the_range()
        {
            string port = Harness.FreePort();
            using (new SlaveRun(Harness.Settings(0, port)))
            using (TcpClient a = Harness.Connect(port))
            using (TcpClient b = Harness.Connect(port))
            {
                // Request arguments are transaction id, unit, function, then four data bytes,
                // which matches the raw frame in the next test and the data log line below.
                Assert.Equal("00-01-00-00-00-" + REPLY_03, Harness.Request(a, 0x0001, 1, 3, 0, 0, 0, 1));
                // Unit 2 answers function 4 with 84, which is the function code with its high bit
                // set, followed by exception code 01.
                Assert.Equal("00-02-00-00-00-03-02-84-01", Harness.Request(a, 0x0002, 2, 4, 0, 0, 0, 1));
                Assert.Equal("00-03-00-00-00-03-03-86-02", Harness.Request(a, 0x0003, 3, 6, 0, 1, 0, 3));
                // Unit 9 gets no reply at all, so the returned string is empty.
                Assert.Equal("", Harness.Request(a, 0x0004, 9, 3, 0, 0, 0, 1));
                // After a request that got no reply, each client still gets its own replies.
                Assert.Equal("00-05-00-00-00-" + REPLY_03, Harness.Request(b, 0x0005, 1, 3, 0, 0, 0, 1));
                Assert.Equal("00-06-00-00-00-" + REPLY_03, Harness.Request(a, 0x0006, 1, 3, 0, 0, 0, 1));
            }
        }

        [Fact]
        public void Tcp_frames_that_arrive_in_parts_or_together_are_answered_with_their_transaction_ids()
        {
            string port = Harness.FreePort();
            using (new SlaveRun(Harness.Settings(0, port)))
            using (TcpClient a = Harness.Connect(port))
            {
                byte[] frame = { 0x12, 0x34, 0, 0, 0, 6, 1, 3, 0, 0, 0, 1 };
                // Sending the first 5 bytes and pausing before the other 7 makes them arrive
                // separately, so the slave must wait for the whole frame that the length field
                // announces.
                a.GetStream().Write(frame, 0, 5);
                Thread.Sleep(100);
                a.GetStream().Write(frame, 5, 7);
                Assert.Equal("12-34-00-00-00-" + REPLY_03, Harness.Reply(a));

                // An unanswered request (address 09) comes between two that are answered.
                byte[] frames = { 0, 7, 0, 0, 0, 6, 2, 3, 0, 0, 0, 1, 0, 8, 0, 0, 0, 6, 9, 3, 0, 0, 0, 1,
                                  0, 9, 0, 0, 0, 6, 3, 3, 0, 0, 0, 1 };
                // Three frames arrive in one write, and Reply(a, 2) collects two replies back to
                // back: transaction 7 from unit 2 and transaction 9 from unit 3.
                a.GetStream().Write(frames, 0, frames.Length);
                Assert.Equal("00-07-00-00-00-05-02-03-02-00-05-00-09-00-00-00-05-03-03-02-00-05",
                    Harness.Reply(a, 2));
            }
        }

        [Fact]
        public void Tcp_clients_over_ListenMaxCnn_are_refused()
        {
            string port = Harness.FreePort();
            using (SlaveRun run = new SlaveRun(Harness.Settings(0, port)))
            using (TcpClient a = Harness.Connect(port))
            using (TcpClient b = Harness.Connect(port))
            using (TcpClient c = Harness.Connect(port))
            {
                // A Read that returns 0 means the server closed the third connection, while the
                // two earlier clients stay open.
                Assert.Equal(0, c.GetStream().Read(new byte[8], 0, 8));
                Assert.Equal("00-01-00-00-00-" + REPLY_03, Harness.Request(b, 1, 1, 3, 0, 0, 0, 1));
                Assert.Contains(run.Messages(), m => m.StartsWith("Refused"));
            }
        }

        [Fact]
        public void Status_fed_to_the_grid_counts_requests_and_replies_per_address()
        {
            string port = Harness.FreePort();
            using (SlaveRun run = new SlaveRun(Harness.Settings(0, port)))
            using (TcpClient a = Harness.Connect(port))
            {
                Harness.Request(a, 1, 2, 3, 0, 0, 0, 1);
                Harness.Request(a, 2, 2, 4, 0, 9, 0, 1);
                Harness.Request(a, 3, 9, 3, 0, 0, 0, 1);
                // update_status is called directly so the counters are copied into recv_status and
                // send_status before they are read.
                run.mgr.update_status();

                // By these assertions, mb_arg index 1 holds address 02 and index 0 holds address
                // 01. Address 02 got two requests and two replies, one of them an exception.
                thread_manager.modbus_cmd_resp_class addr_02 = run.recv_status.mb_arg[1];
                Assert.Equal(2, addr_02.recv_qty);
                Assert.Equal(2, run.send_status.mb_arg[1].send_qty);
                // resp_data holds the function code and four data bytes of the latest request to
                // the address as comma-separated hex.
                Assert.Equal("04,00,09,00,01", addr_02.resp_data);
                Assert.Equal("127.0.0.1@" + ((IPEndPoint)a.Client.LocalEndPoint).Port, addr_02.resp_from);
                Assert.Equal(0, run.recv_status.mb_arg[0].recv_qty);
            }
        }

        [Fact]
        public void Log_files_hold_the_lines_that_LogContent_asks_for()
        {
            string port = Harness.FreePort();
            cfg_data cfg = Harness.Settings(0, port);
            using (new SlaveRun(cfg))
            using (TcpClient a = Harness.Connect(port))
                Harness.Request(a, 1, 1, 3, 0, 0, 0, 1);
            // The logs are read after the using blocks have disposed the run.
            Assert.Contains("recv request", ReadLog(cfg.LogDir, "SlaveLog_01.txt"));
            Assert.Contains("send response", ReadLog(cfg.LogDir, "SlaveLog_01.txt"));
            Assert.Equal("", ReadLog(cfg.LogDir, "SlaveLog_02.txt"));
            Assert.Contains("Connected from 127.0.0.1", ReadLog(cfg.LogDir, "SlaveLog_thread.txt"));
            Assert.Contains("recv:00 01 00 00 00 06 01 03 00 00 00 01", ReadLog(cfg.LogDir, "SlaveLog_data.txt"));
            Assert.Contains("send:00 01 00 00 00 05 01 03 02 00 05", ReadLog(cfg.LogDir, "SlaveLog_data.txt"));

            // Detail data alone: the per-address logs stay empty, and the thread log holds notices only.
            cfg.LogContent = (int)cfg_data.LOG_CTT.DETAIL_DATA;
            // The same port is reused once the first run has been disposed.
            using (new SlaveRun(cfg))
            using (TcpClient a = Harness.Connect(port))
                Harness.Request(a, 1, 1, 3, 0, 0, 0, 1);
            Assert.Equal("", ReadLog(cfg.LogDir, "SlaveLog_01.txt"));
            Assert.DoesNotContain("thread recv", ReadLog(cfg.LogDir, "SlaveLog_thread.txt"));
            Assert.Contains("send:", ReadLog(cfg.LogDir, "SlaveLog_data.txt"));
        }

        [Fact]
        public void A_second_run_after_a_stop_answers_again()
        {
            string port = Harness.FreePort();
            using (SlaveRun run = new SlaveRun(Harness.Settings(0, port)))
            {
                TcpClient a = Harness.Connect(port);
                Assert.Equal("00-01-00-00-00-" + REPLY_03, Harness.Request(a, 1, 1, 3, 0, 0, 0, 1));
                run.Stop();
                // After Stop, the open client reads 0 bytes because its connection was closed.
                Assert.Equal(0, a.GetStream().Read(new byte[8], 0, 8));

                // The same manager is started again and listens on the same port.
                run.mgr.mthread_start();
                using (TcpClient b = Harness.Connect(port))
                    Assert.Equal("00-02-00-00-00-" + REPLY_03, Harness.Request(b, 2, 1, 3, 0, 0, 0, 1));
            }
        }
    }
}
