/*
 * Lets the user edit the log directory and log content flags of a shared cfg_data object and save
 * them. The Shown handler copies LogDir and the LogContent bits into the controls, and Browse
 * fills the directory box from a folder picker. Start runs check_input, which writes the input
 * back into the same object, then saves it to file and closes the dialog with OK.
 */
using System;
using System.Windows.Forms;
using myLibrary.yTool;
using myLibrary.yFiles;
using myLibrary.yForms;

namespace ModbusSlaveSimulation
{
    public partial class Dlg_adv_cfg : Form
    {
        Form_myMsg myMsgBox;
        cfg_data cfg_settings;

        public Dlg_adv_cfg(ref cfg_data settings)
        {
            try
            {
                InitializeComponent();
                myMsgBox = new Form_myMsg();
                // Keeps a reference to the caller's object, not a copy, so every edit made here
                // reaches the caller directly.
                cfg_settings = settings;
            }
            catch (Exception ex)
            {
                throw new Exception("Dlg_adv_cfg:" + ex.Message);
            }
        }

        private void Dlg_adv_cfg_Shown(object sender, EventArgs e)
        {
            try
            {
                txtBox_dir.Text = cfg_settings.LogDir;

                ckBox_sr.Checked = false;
                // Each box is cleared and then checked only if its bit is set: LogContent 3 checks
                // both boxes, and 2 checks only Detail Data.
                if ((cfg_settings.LogContent & (int)cfg_data.LOG_CTT.SEND_RECV)
                    == (int)cfg_data.LOG_CTT.SEND_RECV)
                {
                    ckBox_sr.Checked = true;
                }

                ckBox_data.Checked = false;
                if ((cfg_settings.LogContent & (int)cfg_data.LOG_CTT.DETAIL_DATA)
                    == (int)cfg_data.LOG_CTT.DETAIL_DATA)
                {
                    ckBox_data.Checked = true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Dlg_adv_cfg_Shown:" + ex.Message);
            }
        }

        private void btn_start_Click(object sender, EventArgs e)
        {
            try
            {
                // Setting None first keeps the modal form open when validation fails; only a
                // successful save sets OK, which closes it.
                this.DialogResult = DialogResult.None;
                if (check_input())
                {
                    cfg_settings.save_cfg();
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("btn_start:" + ex.Message);
            }
        }

        private bool check_input()
        {
            try
            {
                // The directory is checked before anything is assigned, so a rejected path leaves
                // both LogDir and LogContent unchanged.
                if (!myGeneral.check_directory(txtBox_dir.Text))
                {
                    myMsgBox.show_msg("Log Files Directory not exists\r\n");
                    myMsgBox.ShowDialog();
                    return false;
                }
                cfg_settings.LogDir = txtBox_dir.Text;

                // Rebuilt from zero so unchecked boxes clear their bits: Send and Receive adds 1,
                // Detail Data adds 2, and both give 3.
                cfg_settings.LogContent = 0;
                if (ckBox_sr.Checked)
                {
                    cfg_settings.LogContent += (int)cfg_data.LOG_CTT.SEND_RECV;
                }

                if (ckBox_data.Checked)
                {
                    cfg_settings.LogContent += (int)cfg_data.LOG_CTT.DETAIL_DATA;
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("check_input:" + ex.Message);
            }
        }

        private void btn_brws_Click(object sender, EventArgs e)
        {
            try
            {
                if (folderBrwDlg_log.ShowDialog() != DialogResult.OK) return;
                this.txtBox_dir.Text = folderBrwDlg_log.SelectedPath;
            }
            catch (Exception ex)
            {
                throw new Exception("btn_brws:" + ex.Message);
            }
        }
    }
}
