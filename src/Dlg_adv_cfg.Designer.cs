namespace ModbusSlaveSimulation
{
    partial class Dlg_adv_cfg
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dlg_adv_cfg));
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btn_brws = new System.Windows.Forms.Button();
            this.txtBox_dir = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ckBox_data = new System.Windows.Forms.CheckBox();
            this.ckBox_sr = new System.Windows.Forms.CheckBox();
            this.btn_start = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.folderBrwDlg_log = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBox4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btn_brws);
            this.groupBox4.Controls.Add(this.txtBox_dir);
            this.groupBox4.Location = new System.Drawing.Point(12, 12);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(336, 102);
            this.groupBox4.TabIndex = 27;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Log Files Directory";
            // 
            // btn_brws
            // 
            this.btn_brws.Location = new System.Drawing.Point(222, 66);
            this.btn_brws.Name = "btn_brws";
            this.btn_brws.Size = new System.Drawing.Size(94, 30);
            this.btn_brws.TabIndex = 1;
            this.btn_brws.Text = "Browse...";
            this.btn_brws.UseVisualStyleBackColor = true;
            this.btn_brws.Click += new System.EventHandler(this.btn_brws_Click);
            // 
            // txtBox_dir
            // 
            this.txtBox_dir.Location = new System.Drawing.Point(10, 28);
            this.txtBox_dir.Name = "txtBox_dir";
            this.txtBox_dir.Size = new System.Drawing.Size(306, 31);
            this.txtBox_dir.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ckBox_data);
            this.groupBox1.Controls.Add(this.ckBox_sr);
            this.groupBox1.Location = new System.Drawing.Point(12, 120);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(336, 100);
            this.groupBox1.TabIndex = 28;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Log Content";
            // 
            // ckBox_data
            // 
            this.ckBox_data.AutoSize = true;
            this.ckBox_data.Location = new System.Drawing.Point(10, 65);
            this.ckBox_data.Name = "ckBox_data";
            this.ckBox_data.Size = new System.Drawing.Size(127, 29);
            this.ckBox_data.TabIndex = 1;
            this.ckBox_data.Text = "Detail Data";
            this.ckBox_data.UseVisualStyleBackColor = true;
            // 
            // ckBox_sr
            // 
            this.ckBox_sr.AutoSize = true;
            this.ckBox_sr.Location = new System.Drawing.Point(10, 31);
            this.ckBox_sr.Name = "ckBox_sr";
            this.ckBox_sr.Size = new System.Drawing.Size(182, 29);
            this.ckBox_sr.TabIndex = 0;
            this.ckBox_sr.Text = "Send and Receive";
            this.ckBox_sr.UseVisualStyleBackColor = true;
            // 
            // btn_start
            // 
            this.btn_start.Image = ((System.Drawing.Image)(resources.GetObject("btn_start.Image")));
            this.btn_start.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btn_start.Location = new System.Drawing.Point(354, 66);
            this.btn_start.Name = "btn_start";
            this.btn_start.Size = new System.Drawing.Size(78, 67);
            this.btn_start.TabIndex = 29;
            this.btn_start.Text = "Start";
            this.btn_start.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btn_start.UseVisualStyleBackColor = true;
            this.btn_start.Click += new System.EventHandler(this.btn_start_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.Image = ((System.Drawing.Image)(resources.GetObject("btn_cancel.Image")));
            this.btn_cancel.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btn_cancel.Location = new System.Drawing.Point(354, 139);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(78, 67);
            this.btn_cancel.TabIndex = 30;
            this.btn_cancel.Text = "Cancel";
            this.btn_cancel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btn_cancel.UseVisualStyleBackColor = true;
            // 
            // Dlg_adv_cfg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(440, 227);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btn_start);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox4);
            this.Font = new System.Drawing.Font("Segoe UI Symbol", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Dlg_adv_cfg";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Advanced Configure";
            this.Shown += new System.EventHandler(this.Dlg_adv_cfg_Shown);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button btn_brws;
        private System.Windows.Forms.TextBox txtBox_dir;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox ckBox_data;
        private System.Windows.Forms.CheckBox ckBox_sr;
        private System.Windows.Forms.Button btn_start;
        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.FolderBrowserDialog folderBrwDlg_log;
    }
}
