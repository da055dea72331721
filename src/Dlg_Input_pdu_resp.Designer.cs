namespace ModbusSlaveSimulation
{
    partial class Dlg_Input_pdu_resp
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ckBox_exp = new System.Windows.Forms.CheckBox();
            this.txtBox_data = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtBox_func = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btn_ok = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ckBox_exp);
            this.groupBox1.Controls.Add(this.txtBox_data);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtBox_func);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(4, 4);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(5, 7, 5, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(5, 7, 5, 7);
            this.groupBox1.Size = new System.Drawing.Size(406, 338);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "PDU Response:(Hex Code)";
            // 
            // ckBox_exp
            // 
            this.ckBox_exp.AutoSize = true;
            this.ckBox_exp.Location = new System.Drawing.Point(12, 301);
            this.ckBox_exp.Margin = new System.Windows.Forms.Padding(5, 7, 5, 7);
            this.ckBox_exp.Name = "ckBox_exp";
            this.ckBox_exp.Size = new System.Drawing.Size(155, 19);
            this.ckBox_exp.TabIndex = 5;
            this.ckBox_exp.Text = "Response is Exception";
            this.ckBox_exp.UseVisualStyleBackColor = true;
            // 
            // txtBox_data
            // 
            this.txtBox_data.Location = new System.Drawing.Point(12, 103);
            this.txtBox_data.Margin = new System.Windows.Forms.Padding(5, 7, 5, 7);
            this.txtBox_data.Multiline = true;
            this.txtBox_data.Name = "txtBox_data";
            this.txtBox_data.Size = new System.Drawing.Size(380, 184);
            this.txtBox_data.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 73);
            this.label2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 25);
            this.label2.TabIndex = 3;
            this.label2.Text = "Data:";
            // 
            // txtBox_func
            // 
            this.txtBox_func.Location = new System.Drawing.Point(149, 37);
            this.txtBox_func.Margin = new System.Windows.Forms.Padding(5, 7, 5, 7);
            this.txtBox_func.Name = "txtBox_func";
            this.txtBox_func.Size = new System.Drawing.Size(243, 31);
            this.txtBox_func.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 43);
            this.label1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(138, 25);
            this.label1.TabIndex = 1;
            this.label1.Text = "Function Code:";
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new System.Drawing.Point(420, 271);
            this.btn_ok.Margin = new System.Windows.Forms.Padding(5, 7, 5, 7);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(93, 34);
            this.btn_ok.TabIndex = 2;
            this.btn_ok.Text = "OK";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.Location = new System.Drawing.Point(420, 308);
            this.btn_cancel.Margin = new System.Windows.Forms.Padding(5, 7, 5, 7);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(93, 34);
            this.btn_cancel.TabIndex = 3;
            this.btn_cancel.Text = "Cancel";
            this.btn_cancel.UseVisualStyleBackColor = true;
            // 
            // Dlg_Input_pdu_resp
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(528, 351);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Segoe UI Symbol", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(5, 7, 5, 7);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Dlg_Input_pdu_resp";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Input PDU Response";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtBox_func;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtBox_data;
        private System.Windows.Forms.Button btn_ok;
        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.CheckBox ckBox_exp;
    }
}
