/*
 * A modal dialog that edits the Modbus slave settings held in a cfg_data object. When shown, it
 * copies the stored values into the controls and lists each PDU reply as text. Add and Delete
 * change the list box and the settings' reply list together, so their rows stay matched by index.
 * OK runs check_input, which validates the text fields and test-builds a protocol object from the
 * port settings before writing anything back. The dialog closes only when that succeeds; the other
 * handlers rethrow failures with their own name prefixed to the message.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using myLibrary.yTool;
using myLibrary.yForms;
using myLibrary.yProtocol;

namespace ModbusSlaveSimulation
{
    public partial class Dlg_SlaveCfg : Form
    {
        /// <summary>
        /// Created once in the constructor and reused for every message check_input shows.
        /// </summary>
        Form_myMsg myMsgBox;
        cfg_data cfg_settings;

        /// <summary>
        /// The settings object is held by reference: OK stores the values into the caller's
        /// cfg_data, and the PDU replies are added to and removed from its list at once.
        /// </summary>
        public Dlg_SlaveCfg(ref cfg_data settings)
        {
            try
            {
                InitializeComponent();
                myMsgBox = new Form_myMsg();
                cfg_settings = settings;
                // Port names are read once, at construction. comboBox_com is an editable
                // drop-down, so a stored name that is not among them is still kept as typed text.
                comboBox_com.Items.AddRange(SerialPort.GetPortNames());
            }
            catch (Exception ex)
            {
                // Only the message carries over, prefixed with where it arose.
                throw new Exception("Dlg_SlaveCfg:" + ex.Message);
            }
        }

        /// <summary>
        /// The list box is cleared before refilling, so its rows line up index for index with
        /// pdu_resp_list, which btn_del_Click relies on.
        /// </summary>
        private void Dlg_SlaveCfg_Shown(object sender, EventArgs e)
        {
            try
            {
                cfg_data.modbus_set mb_set = cfg_settings.modbus_data;
                // Protocol is used as an index into the designer's item order: 0 TCP, 1 RTU, 2
                // ASCII. A value above 2 or below -1 makes the SelectedIndex setter throw.
                comboBox_protocol.SelectedIndex = mb_set.Protocol;
                txtBox_port.Text = mb_set.ListenPort;
                txtBox_max_cnn.Text = mb_set.Listen_Mac_Cnn.ToString();
                ckBox_nagle.Checked = mb_set.NagleDisable;
                comboBox_com.Text = mb_set.PortName;
                comboBox_baud.Text = mb_set.BaudRate;
                comboBox_parity.Text = mb_set.Parity;
                comboBox_databits.Text = mb_set.DataBits;
                comboBox_stopbits.Text = mb_set.StopBits;
                // "X2" gives two uppercase hex digits, e.g. 10 shows as "0A", the same form
                // check_input demands.
                txtBox_start_addr.Text = mb_set.MB_StartAddr.ToString("X2");
                txtBox_qty.Text = mb_set.MB_Addr_Qty.ToString();
                listBox_pdu.Items.Clear();
                foreach (cfg_data.pdu_response_set pdu_set in mb_set.pdu_resp_list)
                {
                    listBox_pdu.Items.Add(pdu_text(pdu_set));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Dlg_SlaveCfg_Shown:" + ex.Message);
            }
        }

        /// <summary>
        /// Builds one list row, e.g. function code 3 with data "00 01" gives "03: 00 01", plus "
        /// (exception)" for exception replies.
        /// </summary>
        private string pdu_text(cfg_data.pdu_response_set pdu_set)
        {
            return pdu_set.Function_Code.ToString("X2") + ": " + pdu_set.Data_String
                + (pdu_set.Exception ? " (exception)" : "");
        }

        private void btn_add_Click(object sender, EventArgs e)
        {
            try
            {
                Dlg_Input_pdu_resp input_dlg = new Dlg_Input_pdu_resp();
                // On Cancel nothing is added, so the list box and the settings stay unchanged.
                if (input_dlg.ShowDialog() != DialogResult.OK) return;
                cfg_data.pdu_response_set pdu_set = new cfg_data.pdu_response_set();
                pdu_set.Function_Code = input_dlg.Function_Code;
                pdu_set.Data_String = input_dlg.data_str;
                pdu_set.Exception = input_dlg.exception;
                // Appended to both lists in the same step so a list box row index is also its
                // pdu_resp_list index.
                cfg_settings.modbus_data.pdu_resp_list.Add(pdu_set);
                listBox_pdu.Items.Add(pdu_text(pdu_set));
            }
            catch (Exception ex)
            {
                throw new Exception("btn_add:" + ex.Message);
            }
        }

        private void btn_del_Click(object sender, EventArgs e)
        {
            try
            {
                int index = listBox_pdu.SelectedIndex;
                // -1 means no row is selected, and nothing is removed.
                if (index < 0) return;
                cfg_settings.modbus_data.pdu_resp_list.RemoveAt(index);
                listBox_pdu.Items.RemoveAt(index);
            }
            catch (Exception ex)
            {
                throw new Exception("btn_del:" + ex.Message);
            }
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            try
            {
                // Setting DialogResult on a modal form closes it, so it stays None until
                // validation passes and the dialog stays open for correction.
                this.DialogResult = DialogResult.None;
                if (check_input())
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("btn_ok:" + ex.Message);
            }
        }

        /// <summary>
        /// Stores the values into cfg_settings once they all parse; a failing value leaves
        /// cfg_settings as it was.
        /// </summary>
        private bool check_input()
        {
            try
            {
                string msg = null;
                // Needs exactly two characters that myGeneral.is_digital accepts in base 16: "1"
                // fails, "01" passes.
                if ((txtBox_start_addr.Text.Length != 2) ||
                    (!myGeneral.is_digital(txtBox_start_addr.Text, 16)))
                {
                    msg = "Start Address should be hex code, e.g 01\r\n";
                }
                else if (!myGeneral.is_digital(txtBox_qty.Text, 10))
                {
                    msg = "Quantity should be a decimal number\r\n";
                }
                else if (!myGeneral.is_digital(txtBox_max_cnn.Text, 10))
                {
                    msg = "Max Connections should be a decimal number\r\n";
                }
                // The checks are chained with else-if, so only the first failing one is reported.
                if (msg != null)
                {
                    myMsgBox.show_msg(msg);
                    myMsgBox.ShowDialog();
                    return (false);
                }
                // A value that passes is_digital but does not fit in Int32 makes Parse throw; the
                // catch below reports it.
                int qty = Int32.Parse(txtBox_qty.Text);
                int max_cnn = Int32.Parse(txtBox_max_cnn.Text);

                // The protocol object parses the port settings as thread_manager will hand them
                // over, so a value it would refuse is caught here.
                if (comboBox_protocol.SelectedIndex == (int)cfg_data.MB_PRO.MB_TCP)
                {
                    new Modbus_TCP(1, "", txtBox_port.Text, null);
                }
                else
                {
                    // The protocol index is passed on to tell the serial modes apart.
                    new Modbus_Serial(comboBox_protocol.SelectedIndex, comboBox_com.Text,
                        comboBox_baud.Text, comboBox_parity.Text, comboBox_databits.Text,
                        comboBox_stopbits.Text, null);
                }

                cfg_data.modbus_set mb_set = cfg_settings.modbus_data;
                mb_set.Protocol = comboBox_protocol.SelectedIndex;
                mb_set.ListenPort = txtBox_port.Text;
                mb_set.Listen_Mac_Cnn = max_cnn;
                mb_set.NagleDisable = ckBox_nagle.Checked;
                mb_set.PortName = comboBox_com.Text;
                mb_set.BaudRate = comboBox_baud.Text;
                mb_set.Parity = comboBox_parity.Text;
                mb_set.DataBits = comboBox_databits.Text;
                mb_set.StopBits = comboBox_stopbits.Text;
                // This parse cannot fail: the text was checked to be two hex digits, so at most FF
                // = 255 fits a byte.
                mb_set.MB_StartAddr = Byte.Parse(txtBox_start_addr.Text,
                    System.Globalization.NumberStyles.AllowHexSpecifier);
                mb_set.MB_Addr_Qty = qty;
                return (true);
            }
            catch (Exception exc)
            {
                // Any exception, including one from the protocol constructors, ends here;
                // returning false keeps the dialog open.
                myMsgBox.show_msg("Invalid input: " + exc.Message + "\r\n");
                myMsgBox.ShowDialog();
                return (false);
            }
        }
    }
}
