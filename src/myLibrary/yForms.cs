/*
 * A fixed-size message dialog built entirely in code. One instance can be reused: set new text
 * with show_msg before each ShowDialog, since a modal form that closes is hidden, not disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace myLibrary.yForms
{
    /// <summary>
    /// A small message dialog: show_msg sets the text, and ShowDialog returns OK or Cancel after
    /// the button pressed.
    /// </summary>
    public class Form_myMsg : Form
    {
        private Label lbl_msg = new Label();
        private Button btn_ok = new Button();
        private Button btn_cancel = new Button();

        public Form_myMsg()
        {
            lbl_msg.Location = new Point(12, 12);
            lbl_msg.Size = new Size(296, 72);
            // Each button's DialogResult makes a click close the modal dialog with that result.
            // AcceptButton and CancelButton below map Enter and Escape to the same two buttons.
            btn_ok.DialogResult = DialogResult.OK;
            btn_ok.Location = new Point(132, 92);
            btn_ok.Text = "OK";
            btn_cancel.DialogResult = DialogResult.Cancel;
            btn_cancel.Location = new Point(222, 92);
            btn_cancel.Text = "Cancel";
            this.AcceptButton = btn_ok;
            this.CancelButton = btn_cancel;
            this.ClientSize = new Size(320, 126);
            this.Controls.AddRange(new Control[] { lbl_msg, btn_ok, btn_cancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Message";
        }

        /// <summary>
        /// Only the text changes: the label keeps its fixed 296x72 area, so long text is cut off
        /// rather than growing the form.
        /// </summary>
        public void show_msg(string msg)
        {
            lbl_msg.Text = msg;
        }
    }
}
