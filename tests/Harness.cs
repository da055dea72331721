using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ModbusSlaveSimulation;
using Xunit;

// thread_manager keeps its queues and log manager in static fields, as one program run does.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ModbusSlaveSimulation.Tests
{
    /// <summary>
    /// One run of the slave, joined as Form_Main joins it: a thread_manager over the settings,
    /// started, with the UI callback recording what it is handed.
    /// </summary>
    internal sealed class SlaveRun : IDisposable
    {
        public readonly thread_manager mgr;
        private readonly List<string> messages = new List<string>();
        public thread_manager.status_class send_status, recv_status;
        private readonly ManualResetEvent stopped = new ManualResetEvent(false);

        public SlaveRun(cfg_data cfg)
        {
            mgr = new thread_manager(on_ui, cfg);
            mgr.mthread_start();
        }

        private void on_ui(int type, object argv)
        {
            lock (messages)
            {
                if (type == (int)Form_Main.UI_TYPE.DBG_WND) messages.Add((string)argv);
                if ("Stoped\r\n".Equals(argv)) stopped.Set();
                if (type == (int)Form_Main.UI_TYPE.GRID_UPDATE_SEND) send_status = (thread_manager.status_class)argv;
                if (type == (int)Form_Main.UI_TYPE.GRID_UPDATE_RECV) recv_status = (thread_manager.status_class)argv;
            }
        }

        public string[] Messages()
        {
            lock (messages) return messages.ToArray();
        }

        /// <summary>
        /// Stops the run and waits for its end as Form_Main does before Start is offered again:
        /// the workers close the log files, held in a static field, after "Stoped".
        /// </summary>
        public void Stop()
        {
            if (!mgr.run_flag) return;
            mgr.mthread_stop();
            Assert.True(stopped.WaitOne(5000));
            stopped.Reset();
            Thread.Sleep(100);
        }

        public void Dispose()
        {
            Stop();
        }
    }

    internal static class Harness
    {
        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mbsim_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Addresses 01 to 03; function 03 answers 02,00,05 and function 06 the exception 02.
        /// </summary>
        public static cfg_data Settings(int protocol, string port)
        {
            cfg_data cfg = new cfg_data();
            cfg.modbus_data.Protocol = protocol;
            cfg.modbus_data.ListenPort = port;
            cfg.modbus_data.Listen_Mac_Cnn = 2;
            cfg.modbus_data.PortName = "/tmp/ttyMB0";
            cfg.modbus_data.BaudRate = "9600";
            cfg.modbus_data.Parity = "None";
            cfg.modbus_data.DataBits = "8";
            cfg.modbus_data.StopBits = "One";
            cfg.modbus_data.MB_StartAddr = 1;
            cfg.modbus_data.MB_Addr_Qty = 3;
            cfg.modbus_data.pdu_resp_list.Add(Pdu(3, "02,00,05", false));
            cfg.modbus_data.pdu_resp_list.Add(Pdu(6, "02", true));
            cfg.LogDir = TempDir();
            cfg.LogContent = 3;
            return cfg;
        }

        public static cfg_data.pdu_response_set Pdu(byte func, string data, bool exception)
        {
            cfg_data.pdu_response_set pdu = new cfg_data.pdu_response_set();
            pdu.Function_Code = func;
            pdu.Data_String = data;
            pdu.Exception = exception;
            return pdu;
        }

        public static string FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port.ToString();
        }

        /// <summary>
        /// Connects to the slave once it listens (init runs on its own thread).
        /// </summary>
        public static TcpClient Connect(string port)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    TcpClient client = new TcpClient("127.0.0.1", int.Parse(port));
                    client.ReceiveTimeout = 1000;
                    return client;
                }
                catch (SocketException)
                {
                    if (i == 50) throw;
                    Thread.Sleep(100);
                }
            }
        }

        public static void Send(TcpClient client, int tid, byte unit, params byte[] pdu)
        {
            byte[] frame = new byte[7 + pdu.Length];
            frame[0] = (byte)(tid >> 8);
            frame[1] = (byte)tid;
            frame[5] = (byte)(pdu.Length + 1);
            frame[6] = unit;
            pdu.CopyTo(frame, 7);
            client.GetStream().Write(frame, 0, frame.Length);
        }

        /// <summary>
        /// The next replies (frames of them) as hex, or what came of them when none or no more
        /// comes within a second.
        /// </summary>
        public static string Reply(TcpClient client, int frames = 1)
        {
            byte[] buf = new byte[520];
            int qty = 0, end = 0;
            try
            {
                while (frames > 0)
                {
                    qty += client.GetStream().Read(buf, qty, buf.Length - qty);
                    while ((frames > 0) && (qty >= end + 6) && (qty >= end + 6 + buf[end + 5]))
                    {
                        end += 6 + buf[end + 5];
                        frames--;
                    }
                }
            }
            catch (IOException)
            {
            }
            return BitConverter.ToString(buf, 0, qty);
        }

        public static string Request(TcpClient client, int tid, byte unit, params byte[] pdu)
        {
            Send(client, tid, unit, pdu);
            return Reply(client);
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Shows a dialog modelessly and lets its Shown handler run.
        /// </summary>
        public static void Show(Form form)
        {
            form.Show();
            Application.DoEvents();
        }
    }
}
