/*
 * Runs one background loop that reads Modbus requests through Interface_modbus and hands them on
 * to the rest of the program. Each request updates the matching slave entry in status_arg. Its
 * address and function data are then queued in thread_manager's shared queues, together with the
 * receiving socket when Protocol is 0, and subThreadRecv is raised. The loop waits on
 * thread_manager.weh[0], runs while run_flag is set, and always ends through do_work_exit. stop()
 * clears run_flag from another thread and spins until that exit path sets stop_flag.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using myLibrary.yFiles;
using myLibrary.yProtocol;
using myLibrary.yForms;

namespace ModbusSlaveSimulation
{
    internal class thread_recv
    {
        private Thread recv_td;
        private cfg_data cfg_settings;
        private Interface_modbus modbus_proc;
        /// <summary>
        /// A separate prompt instance shown from this worker thread; its ShowDialog blocks the loop
        /// until the user closes it.
        /// </summary>
        private Form_myMsg myMsgBox = new Form_myMsg();

        /// <summary>
        /// Public per-slave counters, data and sender. It is built from the same quantity and start
        /// address as the grid rows and log files, so entry i is slave i.
        /// </summary>
        public thread_manager.status_class status_arg;

        public event EventHandler subThreadFinish;
        public event EventHandler subThreadRecv;
        /// <summary>
        /// Written by start, stop and the worker; volatile so that the loop sees the clear made by
        /// stop() on another thread.
        /// </summary>
        private volatile bool _run_flag;
        /// <summary>
        /// Set only in do_work_exit and never cleared, so each object goes through a single start
        /// and stop.
        /// </summary>
        private bool _stop_flag;

        public bool run_flag
        {
            get { return _run_flag; }
            set { _run_flag = value; }
        }
        public bool stop_flag
        {
            get { return _stop_flag; }
        }

        public thread_recv(cfg_data settings, Interface_modbus modbus_proc)
        {
            try
            {
                this.cfg_settings = settings;
                this.modbus_proc = modbus_proc;
                this.status_arg = new thread_manager.status_class(cfg_settings.modbus_data.MB_Addr_Qty, 
                                                                  cfg_settings.modbus_data.MB_StartAddr);
                // The thread is only created here and started in start(). A Thread can be started
                // once, so a second start() throws, and that error is logged and rethrown.
                recv_td = new Thread(do_work);

            }
            catch (Exception ex)
            {
                log_recv(cfg_settings.modbus_data.MB_Addr_Qty, "thread recv:" + ex.Message);
                throw new Exception("thread_recv:" + ex.Message);
            }
        }

        private void do_work_exit()
        {
            try
            {
                // run_stat 2 means the loop ended while still meant to run, through a connection
                // abort or an exception. 3 means stop() had already cleared run_flag.
                if (_run_flag)
                {
                    this.status_arg.run_stat = 2;
                }
                else
                {
                    this.status_arg.run_stat = 3;
                }

                _run_flag = false;
                // Set on do_work's finally path; this is what releases a stop() waiting in its
                // polling loop.
                _stop_flag = true;

                if (modbus_proc != null)
                {
                    System.Console.Write("modbus_proc.stop\r\n");
                    modbus_proc.stop();
                }

                // Index MB_Addr_Qty selects the shared thread log and not a slave's file.
                this.log_recv(cfg_settings.modbus_data.MB_Addr_Qty, "thread recv end");

                if (subThreadFinish != null)
                {
                    thread_manager.subThreadEventArgs scf = new thread_manager.subThreadEventArgs(2);
                    subThreadFinish(this, scf);
                }
            }
            catch (Exception ex)
            {
                this.log_recv(cfg_settings.modbus_data.MB_Addr_Qty, "thread recv exit:" + ex.Message);
                throw new Exception("do_work:exit:" + ex.Message);
            }
        }
        /// <summary>
        /// Finds the first entry whose slave_addr equals the request's; a request for an address
        /// outside the configured range changes nothing. On a match it counts the request and
        /// rewrites resp_data as comma-separated hex, so bytes 03 00 10 give "03,00,10". It also
        /// records the sender as address@port when Protocol is 0, and writes to that slave's log.
        /// </summary>
        private void add_status(Modbus.adu_class adu)
        {
            try
            {
                for (int i = 0; i < status_arg.slave_qty; i++)
                {
                    if (adu.slave_addr == status_arg.mb_arg[i].slave_addr)
                    {
                        status_arg.mb_arg[i].recv_qty++;
                        status_arg.mb_arg[i].resp_data = "";
                        for (int j = 0; j < adu.func_data_len; j++)
                        {
                            status_arg.mb_arg[i].resp_data += adu.func_data_buf[j].ToString("X2");
                            if (j != (adu.func_data_len - 1))
                            {
                                status_arg.mb_arg[i].resp_data += ",";
                            }
                        }
                        if (cfg_settings.modbus_data.Protocol == 0)
                        {
                            IPEndPoint ipep = (IPEndPoint)modbus_proc.fd_recv.RemoteEndPoint;
                            String ip_address = ipep.Address.ToString();
                            String port = System.Convert.ToString(ipep.Port);
                            status_arg.mb_arg[i].resp_from = ip_address + "@" + port;
                        }
                        this.log_recv(i, "recv request");

                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                this.log_recv(cfg_settings.modbus_data.MB_Addr_Qty, "thread recv add_status:" + ex.Message);
                throw new Exception("add_status:" + ex.Message);
            }
        }
        private void do_work()
        {
            try
            {
                // Protocol 0 sleeps 1 ms on each pass; other protocols sleep 0, which only gives
                // up the time slice.
                int dly = 0;
                if (cfg_settings.modbus_data.Protocol == 0)
                    dly = 1;

                // Blocks until thread_manager signals weh[0]. run_flag is already true from
                // start(), so a stop() made during this wait returns only once the signal arrives;
                // the loop is then skipped and the exit path runs.
                thread_manager.weh[0].WaitOne();
                int adus_qty;
                ArrayList adu_list = new ArrayList();

                this.log_recv(cfg_settings.modbus_data.MB_Addr_Qty, "thread recv begin");

                while (this._run_flag)
                {
                    Thread.Sleep(dly);
                    // recv fills adu_list and returns how many requests it holds. -1 ends the loop
                    // as an aborted connection; 0 and any other negative value loop again.
                    adus_qty = modbus_proc.recv(ref adu_list);
                    if (adus_qty > 0)
                    {
                        System.Console.Write("recv adu:" + adus_qty + "\r\n");
                        for (int i = 0; i < adus_qty; i++)
                        {
                            Modbus.adu_class adu = (Modbus.adu_class)adu_list[i];
                            add_status(adu);

                            if (subThreadRecv != null)
                            {
                                lock (thread_manager.locker)
                                {
                                    // The queued bytes are the slave address followed by the
                                    // function data: address 01 with 03 00 10 gives 01 03 00 10.
                                    // Both queues are filled under one lock, so a reader using the
                                    // same lock sees the data and its socket together.
                                    byte[] buf = new byte[adu.func_data_len + 1];
                                    buf[0] = adu.slave_addr;
                                    for (int j = 0; j < adu.func_data_len; j++)
                                    {
                                        buf[1 + j] = adu.func_data_buf[j];
                                    }
                                    thread_manager.que_recv_byte_buf.Enqueue(buf);
                                    // Only requests inside the range get a reply, and so a
                                    // socket, keeping this queue in step with the reply queue.
                                    if ((cfg_settings.modbus_data.Protocol == 0) &&
                                        (Array.Exists(status_arg.mb_arg, m => m.slave_addr == adu.slave_addr)))
                                    {
                                        thread_manager.que_socket_fd.Enqueue(modbus_proc.fd_recv);
                                    }
                                }

                                // Raised outside the lock, carrying only the slave address; the
                                // bytes themselves are in que_recv_byte_buf.
                                thread_manager.subThreadRecvEventArgs rscf = new thread_manager.subThreadRecvEventArgs(adu.slave_addr);
                                subThreadRecv(this, rscf);
                            }
                        }
                    }
                    else if (adus_qty == -1)
                    {
                        // ShowDialog blocks here until the user closes it, so do_work_exit and any
                        // waiting stop() wait for the user as well.
                        this.myMsgBox.show_msg("connection abort");
                        this.myMsgBox.ShowDialog();
                        this.log_recv(cfg_settings.modbus_data.MB_Addr_Qty, "thread recv failed:connection abort");
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the wait or the loop lands here, and the finally block still
                // runs do_work_exit afterwards.
                myMsgBox.show_msg("Receive failed:" + ex.Message);
                myMsgBox.ShowDialog();
                this.log_recv(cfg_settings.modbus_data.MB_Addr_Qty, "thread recv failed:" + ex.Message);
            }
            finally
            {
                do_work_exit();
            }
        }
        public void start()
        {
            try
            {
                // Set before the worker runs, so that a stop() coming at once is not undone by it.
                this._run_flag = true;
                recv_td.Start();
            }
            catch (Exception ex)
            {
                this.log_recv(cfg_settings.modbus_data.MB_Addr_Qty, "thread recv start:" + ex.Message);
                throw new Exception("thread_recv:start:" + ex.Message);
            }
        }
        /// <summary>
        /// Does nothing unless the thread is running. It clears run_flag, then checks stop_flag
        /// every millisecond, so it returns only after the worker has been through do_work_exit.
        /// </summary>
        public void stop()
        {
            try
            {
                if (_run_flag)
                {
                    _run_flag = false;
                    while (!_stop_flag)
                        Thread.Sleep(1);

                    this.status_arg.run_stat = 3;
                }
            }
            catch (Exception ex)
            {
                this.log_recv(cfg_settings.modbus_data.MB_Addr_Qty, "thread recv stop:" + ex.Message);
                throw new Exception("thread_recv:stop:" + ex.Message);
            }
        }
        /// <summary>
        /// Writes only when bit 0 of LogContent is set, as with 1 or 3 but not 2. The shared
        /// locker_log keeps these lines from mixing with other writers that take the same lock.
        /// </summary>
        private void log_recv(int idx, string msg)
        {
            try
            {
                if ((cfg_settings.LogContent & 1) == 1)
                {
                    lock (thread_manager.locker_log)
                    {
                        thread_manager.log_mgr.write_log(idx, msg);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("thread_recv:log_recv:" + ex.Message);
            }
        }
    }
}
