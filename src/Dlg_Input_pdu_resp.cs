/*
 * A modal dialog that collects one canned PDU response: a two-digit hex function code, a block of
 * hex data bytes and an exception flag. OK runs check_input, and the form closes with
 * DialogResult.OK only when that passes; on failure a message box is shown and the dialog stays
 * open. Afterwards the caller reads Function_Code, data_str and exception, whose getters parse the
 * text boxes again on every read.
 */
using System;
using System.Windows.Forms;
using myLibrary.yTool;
using myLibrary.yForms;

namespace ModbusSlaveSimulation
{
    public partial class Dlg_Input_pdu_resp : Form
    {
        private Form_myMsg myMsgBox = new Form_myMsg();
        public Dlg_Input_pdu_resp()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Parsed as bare hex with no prefix, so "03" gives 3 and "1A" gives 26; "0x03" or an empty
        /// box throws, and the error is rethrown with this dialog's prefix.
        /// </summary>
        public Byte Function_Code
        {
            get
            {
                try
                {
                    return Byte.Parse(txtBox_func.Text,
                    System.Globalization.NumberStyles.AllowHexSpecifier);
                }
                catch (Exception exc)
                {
                    throw new Exception("Dlg_Input_pdu_resp:get function code:" + exc.Message);
                }
            }
        }
        /// <summary>
        /// Rebuilds the data as uppercase two-digit hex joined by commas, so bytes 0x02 and 0xAB
        /// give "02,AB"; only the first qty bytes reported by the converter are used.
        /// </summary>
        public string data_str
        {
            get
            {
                try
                {
                    int qty = 0;
                    Byte[] data = myConvert.text_hex_string2byte_array(
                        txtBox_data.Text, out qty);
                    string tmp_str = "";
                    for (int i = 0; i < qty; i++)
                    {
                        tmp_str += data[i].ToString("X2");
                        // A comma goes between entries only, never after the last one; qty 0
                        // returns "".
                        if (i != qty - 1)
                            tmp_str += ",";
                    }
                    return (tmp_str);
                }
                catch (Exception exc)
                {
                    throw new Exception("Dlg_Input_pdu_resp:get data_str:" + exc.Message);
                }
            }
        }
        public bool exception
        {
            get
            {
                return (ckBox_exp.Checked);
            }
        }
        /// <summary>
        /// Each failing check shows its own message and returns false, so btn_ok_Click leaves
        /// DialogResult at None.
        /// </summary>
        private bool check_input()
        {
            try
            {
                // The function code must be exactly two characters and pass the base-16 is_digital
                // check, so "2" or "002" is rejected.
                if ((txtBox_func.Text.Length != 2) || 
                    (!myGeneral.is_digital(txtBox_func.Text, 16)))
	            {
                    myMsgBox.show_msg("Function Code should be hex code, e.g 02\r\n");
                    myMsgBox.ShowDialog();
                    return (false);
	            }
                char[] trim_char = { '\r', '\n' };
                // Trailing CR/LF is trimmed and written back, so a final Enter neither counts as
                // data nor reaches the data_str getter.
                txtBox_data.Text = txtBox_data.Text.TrimEnd(trim_char);
                if (txtBox_data.Text.Length == 0)
                {
                    myMsgBox.show_msg("Please input data\r\n");
                    myMsgBox.ShowDialog();
                    return (false);
                }
                else if (!myGeneral.check_hex_string_input(txtBox_data.Text))
                {
                    myMsgBox.show_msg("data should be hex code\r\n");
                    myMsgBox.ShowDialog();
                    return (false);
                }
                return (true);
            }
            catch (Exception exc)
            {
                myMsgBox.show_msg("Invalid input: " + exc.Message + "\r\n");
                myMsgBox.ShowDialog();
                return (false);
            }
        }
        private void btn_ok_Click(object sender, EventArgs e)
        {
            try
            {
                // Reset first so a failed check keeps the modal form open; assigning OK is what
                // closes it.
                this.DialogResult = DialogResult.None;
                if (check_input())
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception exc)
            {
                throw new Exception("Dlg_Input_pdu_resp:btn_ok:" + exc.Message);
            }
        }
    }
}
