/*
 * Runs a Modbus slave simulator that answers requests with canned PDU responses taken from
 * configuration. The constructor picks a TCP or serial protocol object; mthread_start creates the
 * log files and two auto-reset wait handles, then starts an init thread, a receive worker and a
 * send worker, and the workers hold until do_init sets the handles. On each receive event, frames
 * are drained from que_recv_byte_buf, modbus_response builds a reply, and the reply is queued in
 * que_send_byte_buf for thread_send. For TCP, the sender also takes one socket from que_socket_fd
 * for each reply. Both workers report their end through mthread_event_finish, which clears the run
 * state once both have stopped.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net.Sockets;
using myLibrary.yTool;
using myLibrary.yProtocol;
using myLibrary.yForms;

namespace ModbusSlaveSimulation
{
    public class thread_manager
    {
        #region "data struct"
        public enum RUN_TYPE : int
        {
            INIT = 0,
            RUNNING = 1,
            FINISHED = 2,
            FAILED = 3
        };
        public class modbus_cmd_resp_class
        {
            private int _send_qty;
            public int send_qty
            {
                get { return _send_qty; }
                set { _send_qty = value; }
            }
            private int _recv_qty;
            public int recv_qty
            {
                get { return _recv_qty; }
                set { _recv_qty = value; }
            }
            private int _resp_time;
            public int resp_time
            {
                get { return _resp_time; }
                set { _resp_time = value; }
            }
            private string _resp_data;
            public string resp_data
            {
                get { return _resp_data; }
                set { _resp_data = value; }
            }
            private string _resp_from;
            public string resp_from
            {
                get { return _resp_from; }
                set { _resp_from = value; }
            }
            private Byte _slave_addr;
            public Byte slave_addr
            {
                get { return _slave_addr; }
                set { _slave_addr = value; }
            }
        }
        /// <summary>
        /// Holds one counter record per simulated slave, plus the worker's run state as a RUN_TYPE
        /// value stored in an int.
        /// </summary>
        public class status_class
        {
            public modbus_cmd_resp_class[] mb_arg;
            private int _slave_qty;
            public int slave_qty
            {
                get { return _slave_qty; }
            }
            private int _run_stat;
            public int run_stat
            {
                get { return _run_stat; }
                set { _run_stat = value; }
            }
            /// <summary>
            /// Addresses are consecutive from addr_start, so qty 3 with start 5 gives slaves 5, 6
            /// and 7; addr is a Byte and wraps from 255 to 0.
            /// </summary>
            public status_class(int qty, Byte addr_start)
            {
                try
                {
                    Byte addr = addr_start;
                    mb_arg = new modbus_cmd_resp_class[qty];
                    _slave_qty = qty;
                    for (int i = 0; i < qty; i++)
                    {
                        mb_arg[i] = new modbus_cmd_resp_class();
                        mb_arg[i].slave_addr = addr;
                        mb_arg[i].send_qty = 0;
                        mb_arg[i].recv_qty = 0;
                        mb_arg[i].resp_time = 0;
                        mb_arg[i].resp_data = "";
                        mb_arg[i].resp_from = "";
                        addr++;
                    }
                    // Every worker's status starts as INIT; the workers move it to FINISHED or
                    // FAILED when they end.
                    _run_stat = (int)RUN_TYPE.INIT;
                }
                catch (Exception exc)
                {
                    throw new Exception("status_class:" + qty + ":" + exc.Message);
                }
            }
        };
        public class subThreadEventArgs : EventArgs
        {
            public int thread_type { get; private set; }
            public subThreadEventArgs(int thread_type)
            {
                this.thread_type = thread_type;
            }
        }
        public class subThreadRecvEventArgs : EventArgs
        {
            public Byte slave_addr { get; private set; }
            public subThreadRecvEventArgs(Byte slave_addr)
            {
                this.slave_addr = slave_addr;
            }
        }
        #endregion
        #region "members"
        /// <summary>
        /// Guards que_recv_byte_buf while mthread_event_recv drains it.
        /// </summary>
        public static object locker = new object();
        /// <summary>
        /// Guards que_send_byte_buf, and on the sender side que_socket_fd too; mthread_event_recv
        /// takes it while already holding locker.
        /// </summary>
        public static object locker_send = new object();
        public static log_manager log_mgr = null;
        /// <summary>
        /// Shared by log_send and mthread_event_mb_notice, so those writes cannot overlap; detail
        /// data uses locker_log_data instead.
        /// </summary>
        public static object locker_log = new object();
        public static object locker_log_data = new object();
        public static Queue<byte[]> que_recv_byte_buf = new Queue<byte[]>();
        public static Queue<byte[]> que_send_byte_buf = new Queue<byte[]>();
        public static Queue<Socket> que_socket_fd = new Queue<Socket>();
        /// <summary>
        /// The int selects the UI action: 0 carries a text message, 5 signals that the run has
        /// ended, and 8 and 9 carry the send and receive status objects.
        /// </summary>
        public delegate void callback_update_UI(int type, object argv);
        private callback_update_UI update_main_ui;
        private cfg_data cfg_settings;
        private Interface_modbus modbus_proc;
        private thread_send thd_send;
        private thread_recv thd_recv;
        private Thread init_td;
        private Form_myMsg myMsgBox;
        private bool _run_flag;
        public bool run_flag { get { return (_run_flag); } }
        #endregion
        #region "exported API"
        public thread_manager(callback_update_UI main_ui_callback, cfg_data settings)
        {
            try
            {
                _run_flag = false;
                update_main_ui = main_ui_callback;
                myMsgBox = new Form_myMsg();
                cfg_settings = settings;

                // thread_send logs per-slave lines at indices 0 to count-1; notices and the
                // sender's own messages use index count, and detail data uses count+1.
                log_mgr = new log_manager(cfg_settings.LogDir, cfg_settings.modbus_data.MB_StartAddr, cfg_settings.modbus_data.MB_Addr_Qty);

                // Protocol 0 is TCP listening on ListenPort; 1 and 2 are passed through to
                // Modbus_Serial; any other value leaves modbus_proc null, and mthread_start then
                // refuses to run.
                if (cfg_settings.modbus_data.Protocol == 0)
                {
                    modbus_proc = new Modbus_TCP(1, "", cfg_settings.modbus_data.ListenPort, log_detail_data);
                    ((Modbus_TCP)modbus_proc).listen_max = cfg_settings.modbus_data.Listen_Mac_Cnn;
                    ((Modbus_TCP)modbus_proc).myLibModbusNoticeEvent += new EventHandler(mthread_event_mb_notice);
                }
                else if ((cfg_settings.modbus_data.Protocol == 1) ||
                    (cfg_settings.modbus_data.Protocol == 2))
                {
                    modbus_proc = new Modbus_Serial(cfg_settings.modbus_data.Protocol,
                        cfg_settings.modbus_data.PortName,
                        cfg_settings.modbus_data.BaudRate,
                        cfg_settings.modbus_data.Parity,
                        cfg_settings.modbus_data.DataBits,
                        cfg_settings.modbus_data.StopBits,
                        log_detail_data);
                } 
            }
            catch (Exception exc)
            {
                throw new Exception("thread_manager:" + exc.Message);
            }
        }
        /// <summary>
        /// weh[1] is the handle thread_send waits on before its loop; do_init sets both handles.
        /// </summary>
        public static EventWaitHandle[] weh;
        public void mthread_start()
        {
            try
            {
                if (_run_flag)
                {
                    throw new Exception("mthread_start:already run");
                }
                if (modbus_proc == null)
                {
                    throw new Exception("mthread_start:modbus_proc null");
                }
                update_main_ui(7, 0);
                log_mgr.create_files();
                if (cfg_settings.modbus_data.Protocol == 0)
                {
                    update_main_ui(0, "Waiting connection...\r\n");
                }
                // The handles are created before any thread starts, because do_init sets them and
                // the workers block on them.
                weh = new EventWaitHandle[2];
                for (int i = 0; i < 2; i++)
                {
                    weh[i] = new EventWaitHandle(false, EventResetMode.AutoReset);
                }

                // Init runs on its own thread, so opening the port or listener does not block the
                // caller; the workers start right away and wait on the handles.
                init_td = new Thread(do_init);
                init_td.Start();

                thd_recv = new thread_recv(cfg_settings, modbus_proc);
                thd_recv.subThreadFinish += new EventHandler(mthread_event_finish);
                thd_recv.subThreadRecv += new EventHandler(mthread_event_recv);
                thd_recv.start();
                thd_send = new thread_send(cfg_settings, modbus_proc);
                thd_send.subThreadFinish += new EventHandler(mthread_event_finish);
                thd_send.start();

                // Set only after every thread has started; any exception above leaves it false and
                // is rethrown with a prefix.
                _run_flag = true;
            }
            catch (Exception exc)
            {
                throw new Exception("mthread_start:" + exc.Message);
            }
        }
        /// <summary>
        /// Only clears the workers' flags and does not wait; their loops see the change on their
        /// next pass.
        /// </summary>
        public void mthread_stop_run()
        {
            try
            {
                if (thd_send != null)
                thd_send.run_flag = false;
                if (thd_recv != null)
                thd_recv.run_flag = false;
            }
            catch (Exception exc)
            {
                throw new Exception("mthread_stop_run:" + exc.Message);
            }
        }
        /// <summary>
        /// Each worker's stop waits for that worker to reach its exit code, so this returns only
        /// after the send loop has ended.
        /// </summary>
        public void mthread_stop()
        {
            try
            {
                if (thd_send != null)
                thd_send.stop();
                if (thd_recv != null)
                thd_recv.stop();
                _run_flag = false;
            }
            catch (Exception exc)
            {
                throw new Exception("mthread_stop:" + exc.Message);
            }
        }
        #endregion
        private void log_detail_data(string msg)
        {
            try
            {
                // Bit 1 (value 2) of LogContent enables the detailed data log, written at index
                // count+1.
                if ((cfg_settings.LogContent & 2) == 2)
                {
                    lock (locker_log_data)
                    {
                        log_mgr.write_log(cfg_settings.modbus_data.MB_Addr_Qty + 1, msg);
                    }
                }


            }
            catch (Exception exc)
            {
                throw new Exception("thread_manager.log_detail_data:" + exc.Message);
            }
        }

        private void do_init()
        {
            try
            {
                // On success both handles are set, which releases the waiting workers into their
                // loops.
                modbus_proc.init(cfg_settings.modbus_data.NagleDisable);
                for (int i = 0; i < 2; i++)
                {
                    weh[i].Set();
                }
            }
            catch (Exception exc)
            {
                // On failure the message box is modal, so the init thread blocks until the user
                // closes it.
                if(cfg_settings.modbus_data.Protocol == 0)
                myMsgBox.show_msg("Listen to " + cfg_settings.modbus_data.ListenPort +
                    "\r\nFailed:" + exc.Message);
                else
                myMsgBox.show_msg("Open " + cfg_settings.modbus_data.PortName +
                    "\r\nFailed:" + exc.Message);
                myMsgBox.ShowDialog();
                // The flags are cleared before the handles are set, so workers that wake up find
                // their loop condition false and exit at once; mthread_stop then waits for them,
                // and UI code 5 reports that the run has ended.
                _run_flag = false;
                mthread_stop_run();
                for (int i = 0; i < 2; i++)
                {
                    weh[i].Set();
                }
                mthread_stop();
                update_main_ui(5, true);
            }
        }
        /// <summary>
        /// Does nothing when no run is active; otherwise it pushes the live status objects, send
        /// first (8), then receive (9).
        /// </summary>
        public void update_status()
        {
            try
            {
                if (!_run_flag)
                {
                    return;
                }
                update_main_ui(8, thd_send.status_arg);
                update_main_ui(9, thd_recv.status_arg);
            }
            catch (Exception exc)
            {
                throw new Exception("thread_manager:update_status:" + exc.Message);
            }
        }
        /// <summary>
        /// The request holds the slave address at [0] and the function code at [1]; the reply uses
        /// the same layout and keeps the address as its first byte so thread_send can split it off.
        /// </summary>
        private byte[] modbus_response(byte[] mb_request)
        {
            byte[] ret;
            try
            {
                Byte send_adr = mb_request[0];
                Byte addr = cfg_settings.modbus_data.MB_StartAddr;
                // Scans the served addresses from MB_StartAddr; a request for an address outside
                // that range falls through and returns null, so no reply is queued.
                for (int i = 0; i < cfg_settings.modbus_data.MB_Addr_Qty; i++)
                {
                    if (send_adr == addr)
                    {
                        // The first configured entry whose function code matches wins, so
                        // duplicate codes after it are never used.
                        for (int j = 0; j < cfg_settings.modbus_data.pdu_resp_list.Count; j++)
                        {
                            cfg_data.pdu_response_set pdu_resp = (cfg_data.pdu_response_set)cfg_settings.modbus_data.pdu_resp_list[j];
                            Console.Write("modbus_response func:" + (mb_request[1].ToString("X2"))
                                + ", F:" + (pdu_resp.Function_Code.ToString("X2")) + "\r\n");
                            if (mb_request[1] == pdu_resp.Function_Code)
                            {
                                ret = new Byte[pdu_resp.Data_Byte.Length + 2];
                                ret[0] = send_adr;
                                ret[1] = pdu_resp.Function_Code;
                                // Request 05 03 with entry data {02,00,0A} gives 05 03 02 00 0A;
                                // with the exception flag set, 03 + 0x80 gives 05 83 02 00 0A.
                                if (pdu_resp.Exception)
                                    ret[1] += 0x80;
                                for (int k = 0; k < pdu_resp.Data_Byte.Length; k++)
                                {
                                    ret[k + 2] = pdu_resp.Data_Byte[k];
                                }
                                return (ret);
                            }
                        }
                        Console.Write("modbus_response exception\r\n");
                        // When no entry matches, the reply is a Modbus exception: function code +
                        // 0x80 and exception code 01, illegal function, e.g. 05 83 01.
                        ret = new Byte[3];
                        ret[0] = send_adr;
                        ret[1] = (Byte)(mb_request[1] + 0x80);
                        ret[2] = (Byte)(0x01);
                        return (ret);
                    }
                    addr += 1;
                }

            }
            catch (Exception exc)
            {
                throw new Exception("modbus_response:" + exc.Message);
            }
            return (null);
        }
        /// <summary>
        /// The whole receive queue is drained on each event, so one event can answer several
        /// frames; replies keep the order of their requests.
        /// </summary>
        private void mthread_event_recv(object sender, EventArgs e)
        {
            try
            {
                thread_manager.subThreadRecvEventArgs args = (thread_manager.subThreadRecvEventArgs)e;
                byte[] src_buf;
                lock (locker)
                {
                    while (que_recv_byte_buf.Count > 0)
                    {
                        src_buf = que_recv_byte_buf.Dequeue();
                        Console.Write("Dequeue:len:" + src_buf.Length + ",[0]:" + src_buf[0] + "\r\n");
                        byte[] ret_buf = modbus_response(src_buf);
                        if (ret_buf != null)
                        {
                            lock (locker_send)
                            {
                                que_send_byte_buf.Enqueue(ret_buf);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                throw new Exception("mthread_event_recv:" + exc.Message);
            } 
        }
        /// <summary>
        /// Each worker raises this when it ends. While the sender is still running, it is stopped
        /// only if the event carries FINISHED. Once the sender has stopped, the call returns until
        /// the receiver has also stopped; the call that finds both stopped clears the run flag,
        /// notifies the UI and closes the log files.
        /// </summary>
        private void mthread_event_finish(object sender, EventArgs e)
        {
            try
            {
                thread_manager.subThreadEventArgs args = (thread_manager.subThreadEventArgs)e;
                if (thd_send.stop_flag == false)
                {
                    if (args.thread_type == (int)thread_manager.RUN_TYPE.FINISHED)
                    {
                        thd_send.stop();
                    }
                }
                else
                {
                    if (thd_recv.stop_flag == false)
                    {
                        return;
                    }
                    Console.Write("all thread finished\r\n");
                    if (_run_flag)
                        _run_flag = false;
                    update_main_ui(5, true);
                    update_main_ui(0, "Stoped\r\n");
                    if (log_mgr != null)
                        log_mgr.close_files();
                }
            }
            catch (Exception exc)
            {
                throw new Exception("mthread_event_finish:" + exc.Message);
            }   
        }
        /// <summary>
        /// Protocol notices from the TCP object go to the UI as messages and into the log at index
        /// count.
        /// </summary>
        private void mthread_event_mb_notice(object sender, EventArgs e)
        {
            try
            {
                myLibModbusNoticeEventArgs args = (myLibModbusNoticeEventArgs)e;
                update_main_ui(0, args.mesg_str + "\r\n");
                lock (locker_log)
                {
                    log_mgr.write_log(cfg_settings.modbus_data.MB_Addr_Qty, args.mesg_str);
                }
            }
            catch (Exception exc)
            {
                throw new Exception("mthread_event_mb_notice:" + exc.Message);
            }
        }

    }
}
