/*
 * Checks the settings side of the program. cfg_data must write app_cfg.txt and read it back. At
 * start the main window must show the slave settings dialog on its own thread and close when that
 * dialog is cancelled. The settings, advanced and reply input dialogs must turn their controls
 * into the values they store. Controls are reached through their private fields with Harness.Field
 * and driven by code, and each test works in a new temporary folder that the constructor makes the
 * working folder.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ModbusSlaveSimulation;
using Xunit;

namespace ModbusSlaveSimulation.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty folder and
        /// no app_cfg.txt carries over.
        /// </summary>
        public SettingsTests()
        {
            // cfg_data reads and writes app_cfg.txt in the working folder, as the program does.
            Directory.SetCurrentDirectory(Harness.TempDir());
        }

        [Fact]
        public void Settings_saved_by_save_cfg_are_read_back_by_get_cfg()
        {
            cfg_data saved = Harness.Settings(2, "1502");
            saved.modbus_data.Parity = "Even";
            saved.modbus_data.StopBits = "Two";
            saved.modbus_data.DataBits = "7";
            saved.modbus_data.BaudRate = "19200";
            saved.modbus_data.MB_StartAddr = 0x1F;
            saved.modbus_data.MB_Addr_Qty = 20;
            saved.modbus_data.Listen_Mac_Cnn = 12;
            saved.modbus_data.NagleDisable = true;
            // A folder name with a non-ASCII letter checks that the path survives being written
            // and read back.
            saved.LogDir = Path.Combine(saved.LogDir, "Protokolle_ü");
            saved.save_cfg();

            cfg_data read = new cfg_data();
            // A fresh cfg_data, so every value asserted below must come from the file.
            read.get_cfg();
            cfg_data.modbus_set mb = read.modbus_data;
            Assert.Equal(2, mb.Protocol);
            Assert.Equal(new[] { "1502", "/tmp/ttyMB0", "19200", "Even", "7", "Two" },
                new[] { mb.ListenPort, mb.PortName, mb.BaudRate, mb.Parity, mb.DataBits, mb.StopBits });
            Assert.Equal(0x1F, mb.MB_StartAddr);
            Assert.Equal(20, mb.MB_Addr_Qty);
            Assert.Equal(12, mb.Listen_Mac_Cnn);
            Assert.True(mb.NagleDisable);
            Assert.Equal(saved.LogDir, read.LogDir);
            Assert.Equal(3, read.LogContent);
            Assert.Equal(2, mb.pdu_resp_list.Count);
            cfg_data.pdu_response_set exception = (cfg_data.pdu_response_set)mb.pdu_resp_list[1];
            Assert.Equal(6, exception.Function_Code);
            // The exception entry was saved from the text 02 and is expected back as the single
            // byte 2.
            Assert.Equal(new byte[] { 2 }, exception.Data_Byte);
            Assert.True(exception.Exception);
            Assert.False(((cfg_data.pdu_response_set)mb.pdu_resp_list[0]).Exception);
        }

        [Fact]
        public void Start_shows_the_slave_settings_screen_on_the_main_window_thread_and_Cancel_closes_the_program()
        {
            // The shipped app_cfg.txt next to the test binaries gives Form_Main settings to start
            // from.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "app_cfg.txt"), "app_cfg.txt");
            Form_Main main = new Form_Main();
            bool on_main_thread = false;
            // A Windows Forms timer, so Tick runs on the thread of the message loop that
            // Application.Run starts below.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                Dlg_SlaveCfg dlg = Harness.Field<Dlg_SlaveCfg>(main, "cfg_dlg");
                // Polls every 100 ms until Form_Main has made its dialog and shown it.
                if ((dlg == null) || !dlg.Visible) return;
                timer.Stop();
                // A false InvokeRequired means the dialog's handle belongs to this thread, which
                // is the main window's.
                on_main_thread = !dlg.InvokeRequired;
                // Queued, so the cancel takes effect after this tick returns; the test expects it
                // to end Application.Run and dispose the main window.
                dlg.BeginInvoke((MethodInvoker)delegate { dlg.DialogResult = DialogResult.Cancel; });
            };
            timer.Start();
            Application.Run(main);

            Assert.True(on_main_thread);
            Assert.True(main.IsDisposed);
        }

        [Fact]
        public void Slave_settings_screen_shows_the_shipped_file_and_OK_stores_the_values()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "app_cfg.txt"), "app_cfg.txt");
            cfg_data cfg = new cfg_data();
            cfg.get_cfg();
            Dlg_SlaveCfg dlg = new Dlg_SlaveCfg(ref cfg);
            Harness.Show(dlg);
            Assert.Equal("Modbus TCP", Harness.Field<ComboBox>(dlg, "comboBox_protocol").Text);
            Assert.Equal("502", Harness.Field<TextBox>(dlg, "txtBox_port").Text);
            // The start address is shown as two hex digits.
            Assert.Equal("01", Harness.Field<TextBox>(dlg, "txtBox_start_addr").Text);
            ListBox pdu_list = Harness.Field<ListBox>(dlg, "listBox_pdu");
            Assert.Equal(2, pdu_list.Items.Count);

            pdu_list.SelectedIndex = 0;
            Harness.Field<Button>(dlg, "btn_del").PerformClick();
            Harness.Field<ComboBox>(dlg, "comboBox_protocol").SelectedIndex = 1;
            Harness.Field<ComboBox>(dlg, "comboBox_com").Text = "/tmp/ttyMB0";
            Harness.Field<ComboBox>(dlg, "comboBox_parity").SelectedItem = "Odd";
            // Typed as hex: a0 is expected to be stored as 0xA0, while the quantity and the
            // connection count are read as decimal.
            Harness.Field<TextBox>(dlg, "txtBox_start_addr").Text = "a0";
            Harness.Field<TextBox>(dlg, "txtBox_qty").Text = "16";
            Harness.Field<TextBox>(dlg, "txtBox_max_cnn").Text = "7";
            Harness.Field<CheckBox>(dlg, "ckBox_nagle").Checked = false;
            Harness.Field<Button>(dlg, "btn_ok").PerformClick();

            Assert.Equal(DialogResult.OK, dlg.DialogResult);
            cfg_data.modbus_set mb = cfg.modbus_data;
            Assert.Equal(1, mb.Protocol);
            Assert.Equal("/tmp/ttyMB0", mb.PortName);
            Assert.Equal("Odd", mb.Parity);
            Assert.Equal(0xA0, mb.MB_StartAddr);
            Assert.Equal(16, mb.MB_Addr_Qty);
            Assert.Equal(7, mb.Listen_Mac_Cnn);
            Assert.False(mb.NagleDisable);
            // Deleting entry 0 of the two shipped entries must leave only the function 06 entry.
            Assert.Equal(6, ((cfg_data.pdu_response_set)Assert.Single(mb.pdu_resp_list)).Function_Code);
            dlg.Dispose();
        }

        [Fact]
        public void Advanced_settings_screen_Start_stores_the_log_settings_and_saves_app_cfg()
        {
            // Settings gives LogContent 3, which shows here as the data box being checked.
            cfg_data cfg = Harness.Settings(0, "502");
            string log_dir = Harness.TempDir();
            Dlg_adv_cfg dlg = new Dlg_adv_cfg(ref cfg);
            Harness.Show(dlg);
            Assert.True(Harness.Field<CheckBox>(dlg, "ckBox_data").Checked);
            Harness.Field<TextBox>(dlg, "txtBox_dir").Text = log_dir;
            Harness.Field<CheckBox>(dlg, "ckBox_data").Checked = false;
            Harness.Field<Button>(dlg, "btn_start").PerformClick();

            Assert.Equal(DialogResult.OK, dlg.DialogResult);
            Assert.Equal(log_dir, cfg.LogDir);
            // With data unchecked, the stored value is SEND_RECV, which is read back from the file
            // as 1.
            Assert.Equal((int)cfg_data.LOG_CTT.SEND_RECV, cfg.LogContent);
            cfg_data read = new cfg_data();
            read.get_cfg();
            Assert.Equal(log_dir, read.LogDir);
            Assert.Equal(1, read.LogContent);
            dlg.Dispose();
        }

        [Fact]
        public void Reply_input_reads_hex_split_by_blanks_and_lines_as_bytes()
        {
            Dlg_Input_pdu_resp dlg = new Dlg_Input_pdu_resp();
            Harness.Show(dlg);
            Harness.Field<TextBox>(dlg, "txtBox_func").Text = "0f";
            // Per text_hex_string2byte_array, 3 and a each make a byte and 0300 makes two, so four
            // bytes in all.
            Harness.Field<TextBox>(dlg, "txtBox_data").Text = "3 a\r\n0300\r\n";
            Harness.Field<Button>(dlg, "btn_ok").PerformClick();

            Assert.Equal(DialogResult.OK, dlg.DialogResult);
            Assert.Equal(0x0F, dlg.Function_Code);
            // data_str joins the bytes as uppercase two-digit hex separated by commas.
            Assert.Equal("03,0A,03,00", dlg.data_str);
            dlg.Dispose();
        }
    }
}
