/*
 * A read-only window that loads a text file into a multiline box. show_file clears the box, opens
 * the file as UTF-8 through txt_read and hands it read_callback, which appends each line followed
 * by CRLF. The reader is closed in finally, whether the read succeeds or throws.
 */
using System;
using System.Windows.Forms;
using myLibrary.yTool;
using myLibrary.yFiles;
using myLibrary.yForms;

namespace ModbusSlaveSimulation
{
    public partial class Dlg_log : Form
    {
        public Dlg_log()
        {
            InitializeComponent();
        }
        public void set_tital(string str)
        {
            try
            {
                this.Text = str;
            }
            catch (Exception exc)
            {
                throw new Exception("Dlg_log:set_tital:" + exc.Message);
            }
        }
        private bool read_callback(string str)
        {
            try
            {
                txtBox_log.AppendText(str + "\r\n");
                return (true);
            }
            catch (Exception exc)
            {
                throw new Exception("read_callback:" + exc.Message);
            }
        }
        /// <summary>
        /// Any reader error is rethrown with a "Dlg_log:show_file:" prefix; lines appended before
        /// the error stay in the box.
        /// </summary>
        public void show_file(string filename)
        {
            txt_read read_obj = null;
            try
            {
                txtBox_log.Clear();
                read_obj = new txt_read(filename, "UTF-8");
                read_obj.read_line(read_callback);
            }
            catch (Exception exc)
            {
                throw new Exception("Dlg_log:show_file:" + exc.Message);
            }
            finally
            {
                if (read_obj != null)
                    read_obj.close();
            }
        }
    }
}
