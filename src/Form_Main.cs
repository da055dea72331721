/*
 * Runs the simulator's main window. The constructor starts a short-lived thread that marshals a
 * SYS_INIT request back onto the UI thread, where the configuration is loaded and two setup
 * dialogs are shown. Only with OK in both are the grid filled and a thread_manager created and
 * started; any other result closes the form. Other threads reach the window only through
 * generic_update_UI, passing a UI_TYPE code and an argument that func_update_UI dispatches on.
 * While running, a one-second timer asks thread_manager for status, and grid rows, ordered like
 * the status entries and log files, show per-slave counts.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using myLibrary.yFiles;
using myLibrary.yForms;

namespace ModbusSlaveSimulation
{
    public partial class Form_Main : Form
    {
        /// <summary>
        /// Column positions in dataGridView_log, in the order the designer adds the columns.
        /// grid_update_task writes the same positions as literal indexes, so cell 1 holds send_qty
        /// under the header "Response Quantity".
        /// </summary>
        public enum GRID_IDX : int
        {
            SLAVE_ADDR = 0,
            SEND_QTY = 1,
            RECV_QTY = 2,
            RSP_DATA = 3,
            CMD_FROM = 4,
        }

        /// <summary>
        /// Request codes that func_update_UI compares against the int it receives. Each code
        /// expects its own argv: a string for DBG_WND and SHOW_MSG_BOX, a
        /// thread_manager.status_class for both grid updates, and nothing that is read for the
        /// rest.
        /// </summary>
        public enum UI_TYPE : int
        {
            DBG_WND = 0,
            SHOW_MSG_BOX = 1,
            SYS_INIT = 2,
            SYS_CLOSE = 3,
            BTN_START = 4,
            BTN_STOP = 5,
            GRID_INIT = 6,
            GRID_CLEAR = 7,
            GRID_UPDATE_SEND = 8,
            GRID_UPDATE_RECV = 9,
        }

        /// <summary>
        /// Signature of generic_update_UI, stored in handle_update_ui so that Control.Invoke can
        /// run func_update_UI on the UI thread with the same two arguments.
        /// </summary>
        private delegate void callback_update_UI(int type, object argv);
        private delegate void delegate_db_op();

        /// <summary>
        /// Handed by ref to both setup dialogs and later to thread_manager; get_cfg fills it during
        /// SYS_INIT before either dialog opens.
        /// </summary>
        private cfg_data cfg_settings = new cfg_data();

        private Form_Main.callback_update_UI handle_update_ui;
        /// <summary>
        /// Runs system_init only. Because Invoke is synchronous, it ends only after the whole
        /// SYS_INIT branch, dialogs included, has finished.
        /// </summary>
        private Thread db_operate_thread;

        private Dlg_SlaveCfg cfg_dlg;
        private Dlg_adv_cfg adv_cfg_dlg;
        private Dlg_log log_dlg;

        /// <summary>
        /// Created only after both setup dialogs return OK, so it is null before then and stays
        /// null when setup is cancelled.
        /// </summary>
        private thread_manager thread_mgr;

        /// <summary>
        /// One instance serves every prompt in the form: show_msg is given the text, and ShowDialog
        /// then blocks until the user closes it.
        /// </summary>
        private Form_myMsg myMsgBox;

        public Form_Main()
        {
            InitializeComponent();

            handle_update_ui = func_update_UI;
            // Setup runs off the constructor so the dialogs are shown after the form exists; it is
            // marshalled back through generic_update_UI, which needs the window handle made here.
            this.CreateHandle();
            db_operate_thread = new Thread(system_init);
            db_operate_thread.Start();
        }

        private void system_init()
        {
            try
            {
                myMsgBox = new Form_myMsg();
                generic_update_UI((int)UI_TYPE.SYS_INIT, 0);
            }
            catch (Exception ex)
            {
                // Reached mainly when building Form_myMsg fails, because generic_update_UI catches
                // whatever the marshalled call throws. The form is then asked to close.
                MessageBox.Show(ex.Message);
                try
                {
                    generic_update_UI((int)UI_TYPE.SYS_CLOSE, 0);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Every request from another thread goes through here. From a worker it blocks on Invoke
        /// until the UI thread has run func_update_UI; on the UI thread it calls straight through.
        /// Exceptions thrown by func_update_UI come back through Invoke and stop here instead of
        /// reaching the caller.
        /// </summary>
        private void generic_update_UI(int type, object argv)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(handle_update_ui, type, argv);
                }
                else
                {
                    func_update_UI(type, argv);
                }
            }
            catch (Exception ex)
            {
                // A message box appears only when none of the three phrases is found after the
                // first character of the message. Errors that mention this form, a missing window
                // handle or a disposed object are therefore dropped quietly.
                if ((ex.Message.IndexOf("Form_Main") <= 0) &&
                    (ex.Message.IndexOf("until the window handle") <= 0) &&
                    (ex.Message.IndexOf("disposed") <= 0))
                {
                    string em = "generic_update_UI Exception: " + ex.Message + "\r\n";
                    MessageBox.Show(em);
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread and picks one branch by type. Any exception is rethrown with this
        /// method's name in front, for generic_update_UI to show.
        /// </summary>
        private void func_update_UI(int type, object argv)
        {
            try
            {
                if (type == (int)UI_TYPE.SYS_INIT)
                {
                    // SYS_INIT runs as a chain: configuration first, then both modal dialogs, and
                    // only on OK in both the grid, thread_manager and the first start. GRID_INIT
                    // is routed through generic_update_UI, which calls straight through because
                    // this already runs on the UI thread.
                    this.cfg_settings.get_cfg();
                    cfg_dlg = new Dlg_SlaveCfg(ref cfg_settings);
                    if (cfg_dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        adv_cfg_dlg = new Dlg_adv_cfg(ref cfg_settings);
                        if (adv_cfg_dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            this.generic_update_UI((int)UI_TYPE.GRID_INIT, 0);
                            // thread_manager is given generic_update_UI, the form's entry point
                            // for requests coming from other threads.
                            thread_mgr = new thread_manager(generic_update_UI, cfg_settings);
                            this.start_process();
                            return;
                        }
                    }

                    // Reached when either dialog returns anything but OK. FormClosing then meets a
                    // null thread_mgr, and its empty catch lets the close go on.
                    this.Close();
                }
                else if (type == (int)UI_TYPE.SYS_CLOSE)
                {
                    this.Close();
                }
                else if (type == (int)UI_TYPE.BTN_START)
                {
                    // BTN_START and BTN_STOP set the two buttons opposite to each other and switch
                    // the status timer along with them. dataGridView_log_CellDoubleClick reads
                    // btn_stop.Enabled as the running state.
                    this.btn_start.Enabled = false;
                    this.btn_stop.Enabled = true;
                    this.update_timer.Enabled = true;
                }
                else if (type == (int)UI_TYPE.BTN_STOP)
                {
                    this.btn_start.Enabled = true;
                    this.btn_stop.Enabled = false;
                    this.update_timer.Enabled = false;
                }
                else if (type == (int)UI_TYPE.GRID_INIT)
                {
                    this.grid_init_record();
                }
                else if (type == (int)UI_TYPE.GRID_CLEAR)
                {
                    this.grid_clear_record();
                }
                else if ((type == (int)UI_TYPE.GRID_UPDATE_SEND) || (type == (int)UI_TYPE.GRID_UPDATE_RECV))
                {
                    // argv must be a thread_manager.status_class here; an argument of any other
                    // type makes the cast throw.
                    grid_update_task((thread_manager.status_class)argv, type);
                }
                else if (type == (int)UI_TYPE.SHOW_MSG_BOX)
                {
                    this.myMsgBox.show_msg((string)argv);
                    this.myMsgBox.ShowDialog();
                }
                else if (type == (int)UI_TYPE.DBG_WND)
                {
                    String str = (string)argv;
                    this.txtBox_msg.AppendText(str);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("func_update_UI:" + ex.Message);
            }
        }
        private void grid_init_record()
        {
            try
            {
                // Adds one row per configured address, with the address in two-digit hex as the
                // first cell. For example, start 0x10 with quantity 3 gives rows 10, 11 and 12, so
                // row i pairs with status entry i and log file i.
                byte addr = cfg_settings.modbus_data.MB_StartAddr;
                for (int i = 0; i < cfg_settings.modbus_data.MB_Addr_Qty; i++)
                {
                    DataGridViewRow dr = new DataGridViewRow();

                    DataGridViewTextBoxCell tb = new DataGridViewTextBoxCell();
                    tb.Value = addr.ToString("X2");
                    dr.Cells.Add(tb);

                    for (int j = 1; j < 3; j++)
                    {
                        tb = new DataGridViewTextBoxCell();
                        tb.Value = "";
                        dr.Cells.Add(tb);
                    }

                    this.dataGridView_log.Rows.Add(dr);
                    addr++;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("grid_init_record:" + ex.Message);
            }
        }
        private void grid_clear_record()
        {
            try
            {
                // Keeps column 0, the address, and blanks columns 1 to 4, so the rows and their
                // order stay valid for grid_update_task.
                for (int i = 0; i < this.dataGridView_log.Rows.Count; i++)
                {
                    for (int j = 1; j <= 4; j++)
                    {
                        this.dataGridView_log.Rows[i].Cells[j].Value = "";
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("grid_clear_record:" + ex.Message);
            }
        }
        /// <summary>
        /// Refuses to start while thread_mgr.run_flag is still true and asks the user to retry.
        /// Otherwise it starts the workers and switches the buttons and timer through BTN_START.
        /// </summary>
        private void start_process()
        {
            try
            {
                /* start */
                if (thread_mgr.run_flag)
                {
                    this.generic_update_UI((int)UI_TYPE.SHOW_MSG_BOX, "Please wait a moment\r\nand then try again.");
                    return;
                }
                else
                {
                    thread_mgr.mthread_start();
                    this.generic_update_UI((int)UI_TYPE.BTN_START, false);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("start_process:" + ex.Message);
            }
        }
        /// <summary>
        /// Fires every second while the timer is enabled. thread_mgr exists by then, because only
        /// BTN_START enables the timer, and that comes after it is created.
        /// </summary>
        private void update_timer_Tick(object sender, EventArgs e)
        {
            try
            {
                thread_mgr.update_status();
            }
            catch (Exception ex)
            {
                throw new Exception("update_timer_Tick:" + ex.Message);
            }
        }
        /// <summary>
        /// Ignores a null status. SEND writes only cell 1. RECV writes cells 2 and 3 every time,
        /// but cell 4 only when resp_from is non-empty, so the last remote seen stays shown. Rows
        /// are taken by position, so slave_qty must not exceed the grid's row count.
        /// </summary>
        private void grid_update_task(thread_manager.status_class sc, int type)
        {
            try
            {
                if (sc == null)
                {
                    return;
                }

                if (type == (int)UI_TYPE.GRID_UPDATE_SEND)
                {
                    for (int i = 0; i < sc.slave_qty; i++)
                    {
                        this.dataGridView_log.Rows[i].Cells[1].Value = sc.mb_arg[i].send_qty;
                    }
                }
                else if (type == (int)UI_TYPE.GRID_UPDATE_RECV)
                {
                    for (int i = 0; i < sc.slave_qty; i++)
                    {
                        this.dataGridView_log.Rows[i].Cells[2].Value = sc.mb_arg[i].recv_qty;
                        this.dataGridView_log.Rows[i].Cells[3].Value = sc.mb_arg[i].resp_data;
                        if (!sc.mb_arg[i].resp_from.Equals(""))
                        {
                            this.dataGridView_log.Rows[i].Cells[4].Value = sc.mb_arg[i].resp_from;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("grid_update_task:" + ex.Message);
            }
        }

        /// <summary>
        /// Acts only while the workers run. After OK it stops them and disables the timer; this
        /// handler leaves the buttons as they are.
        /// </summary>
        private void btn_stop_Click(object sender, EventArgs e)
        {
            try
            {
                if (thread_mgr.run_flag)
                {
                    myMsgBox.show_msg("Process is running, stop now?");
                    if (myMsgBox.ShowDialog() != DialogResult.OK)
                        return;
                        
                    thread_mgr.mthread_stop();
                    this.update_timer.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("btn_stop:" + ex.Message);
            }
        }
        private void btn_start_Click(object sender, EventArgs e)
        {
            try
            {
                this.start_process();
            }
            catch (Exception ex)
            {
                throw new Exception("btn_start:" + ex.Message);
            }
        }

        /// <summary>
        /// Offers to stop running workers before the window goes away. Any exception, such as
        /// thread_mgr still being null after a cancelled setup, is swallowed, so it never escapes
        /// the handler.
        /// </summary>
        private void Form_Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (thread_mgr.run_flag)
                {
                    myMsgBox.show_msg("Process is running, stop now?");
                    if (myMsgBox.ShowDialog() != DialogResult.OK)
                        return;

                    thread_mgr.mthread_stop();
                    this.update_timer.Enabled = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the log of the clicked slave, and refuses while btn_stop is enabled. The shown
        /// address is MB_StartAddr plus the row: start 0x10 and row 2 give "12". The file comes
        /// from log_mgr by the same row index.
        /// </summary>
        private void dataGridView_log_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (this.btn_stop.Enabled)
                {
                    this.myMsgBox.show_msg("Stop process first");
                    this.myMsgBox.ShowDialog();
                    return;
                }
                else if (e.RowIndex < 0 || 
                         e.RowIndex >= this.dataGridView_log.Rows.Count)
                {
                    return;
                }
                else
                {
                    this.log_dlg = new Dlg_log();
                    int addr = this.cfg_settings.modbus_data.MB_StartAddr + e.RowIndex;
                    this.log_dlg.set_tital("Slave address: " + addr.ToString("X2"));
                    this.log_dlg.Show();
                    this.log_dlg.show_file(thread_manager.log_mgr.get_file_name(e.RowIndex));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CellDoubleClick:" + ex.Message);
            }
        }
    }
}
