/*
 * A worker thread that transmits queued slave replies. It waits on thread_manager.weh[1], then
 * polls que_send_byte_buf about once per millisecond, splits the leading address byte from the
 * PDU, picks the next socket in TCP mode, sends, and counts each reply per slave in status_arg.
 * The loop ends when the flag is cleared, when a send returns a negative value, or when an
 * exception occurs; do_work_exit then records the outcome, sets stop_flag and raises
 * subThreadFinish. stop clears the flag and spins until stop_flag is set.
 */
using System;
using System.Threading;
using myLibrary.yProtocol;
using System.Net.Sockets;
using myLibrary.yForms;

namespace ModbusSlaveSimulation
{
    class thread_send
    {
        #region "members"
        private Thread send_td;
        private cfg_data cfg_settings;
        private Interface_modbus modbus_proc;

        /// <summary>
        /// Read by thread_manager.update_status for display while the worker runs.
        /// </summary>
        public thread_manager.status_class status_arg; 
        public event EventHandler subThreadFinish;
        /// <summary>
        /// Volatile, because it is written from other threads and polled by the loop.
        /// </summary>
        private volatile bool _run_flag;
        public bool run_flag 
        { 
            get { return (_run_flag); } 
            set { _run_flag = value; } 
        }
        /// <summary>
        /// Set only in do_work_exit; stop spins on it to know the worker has left its loop.
        /// </summary>
        private bool _stop_flag;
        public bool stop_flag { get { return (_stop_flag); } }
        #endregion
        #region "exported API"
        private Form_myMsg myMsgBox = new Form_myMsg();
        public thread_send(cfg_data settings, Interface_modbus modbus_proc)
        {
            try
            {
                cfg_settings = settings;
                this.modbus_proc = modbus_proc;
                status_arg = new thread_manager.status_class(
                    cfg_settings.modbus_data.MB_Addr_Qty,
                    cfg_settings.modbus_data.MB_StartAddr);
                send_td = new Thread(do_work);
            }
            catch (Exception exc)
            {
                log_send(cfg_settings.modbus_data.MB_Addr_Qty, "thread send:" + exc.Message);
                throw new Exception("thread_send:" + exc.Message);
            }
        }
        private void do_work_exit()
        {
            try
            {
                // FINISHED means the loop left with the flag still set, through the send-failure
                // break or an exception; FAILED means stop or mthread_stop_run had cleared the
                // flag.
                if (_run_flag)
                {
                    status_arg.run_stat = (int)thread_manager.RUN_TYPE.FINISHED;
                }
                else
                {
                    status_arg.run_stat = (int)thread_manager.RUN_TYPE.FAILED;
                }
                _run_flag = false;
                // Set before the event is raised, so the manager's finish handler sees this worker
                // as stopped.
                _stop_flag = true;
                log_send(cfg_settings.modbus_data.MB_Addr_Qty, "thread send end");
                if (subThreadFinish != null)
                {
                    // The argument always carries RUNNING; run_stat is not passed along.
                    thread_manager.subThreadEventArgs args =
                        new thread_manager.subThreadEventArgs((int)thread_manager.RUN_TYPE.RUNNING);
                    subThreadFinish(this, args);
                }
            }
            catch (Exception exc)
            {
                log_send(cfg_settings.modbus_data.MB_Addr_Qty,
                        "thread send exit:" + exc.Message);
                throw new Exception("do_work:exit:" + exc.Message); 
            }
        }
        private void do_work()
        {
            try
            {
                // do_init sets this handle on both success and failure, so the wait always ends
                // once init is over.
                thread_manager.weh[1].WaitOne();
                log_send(cfg_settings.modbus_data.MB_Addr_Qty, "thread send begin");
                while (_run_flag)
                {
                    // One reply is taken per pass, so a backlog drains at about one message per
                    // millisecond.
                    Thread.Sleep(1);
                    lock (thread_manager.locker_send)
                    {
                        if (thread_manager.que_send_byte_buf.Count > 0)
                        {
                            byte[] mesg = thread_manager.que_send_byte_buf.Dequeue();
                            // Message {05,03,02,00,0A} gives address 05 and send_data
                            // {03,02,00,0A} of length 4.
                            byte[] send_data = new byte[mesg.Length - 1];
                            for (int i = 0; i < send_data.Length; i++)
                            {
                                send_data[i] = mesg[1 + i];
                            }
                            if (cfg_settings.modbus_data.Protocol == 0)
                            {
                                // The socket queue is read while locker_send is held;
                                // Queue.Dequeue throws InvalidOperationException on an empty
                                // queue, which ends the worker through the catch.
                                modbus_proc.fd_send = thread_manager.que_socket_fd.Dequeue();
                            }
                            if (modbus_proc.send(mesg[0], send_data, send_data.Length) < 0)
                            {
                                break;
                            }
                            //record response
                            for (int i = 0; i < status_arg.slave_qty; i++)
                            {
                                // The log index i is the slave's position in status_arg, not its
                                // address, matching thread_manager's per-slave log indices.
                                if (mesg[0] == status_arg.mb_arg[i].slave_addr)
                                {
                                    log_send(i, "send response");
                                    status_arg.mb_arg[i].send_qty += 1;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                myMsgBox.show_msg("Send failed:" + exc.Message);
                // Shown on a thread of its own, so this worker ends and stop() does not wait for
                // the dialog to be closed.
                new Thread(() => myMsgBox.ShowDialog()).Start();
                log_send(cfg_settings.modbus_data.MB_Addr_Qty,
                        "thread send failed:" + exc.Message);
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
                // Set before the worker runs and so before its wait, so that a failed init or a
                // stop() coming at once, which clears the flag, makes the loop exit at once.
                _run_flag = true;
                send_td.Start();
            }
            catch (Exception exc)
            {
                log_send(cfg_settings.modbus_data.MB_Addr_Qty,
                        "thread send start:" + exc.Message);
                throw new Exception("thread_send:start:" + exc.Message); 
            }
        }
        /// <summary>
        /// Does nothing if the worker is not running; otherwise it overrides run_stat to FAILED
        /// after the worker has exited.
        /// </summary>
        public void stop()
        {
            try
            {
                if (_run_flag)
                {
                    _run_flag = false;
                    while (!_stop_flag)
                    {
                        Thread.Sleep(1);
                    }
                    status_arg.run_stat = (int)thread_manager.RUN_TYPE.FAILED;
                }
            }
            catch (Exception exc)
            {
                log_send(cfg_settings.modbus_data.MB_Addr_Qty,
                        "thread send stop:" + exc.Message);
                throw new Exception("thread_send:stop:" + exc.Message); 
            }
        }
        /// <summary>
        /// Writes only when bit 0 of LogContent is set, under the same lock as the manager's notice
        /// logging.
        /// </summary>
        private void log_send(int idx, string msg)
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
            catch (Exception exc)
            {
                throw new Exception("thread_send:log_recv:" + exc.Message);
            }
        }
        #endregion
    }
}
