namespace PriviZo.Plugin
{
    partial class BackupRemindForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlMain = new GDIControlLib.Controls.RoundPanel();
            this.chkNoRemind = new System.Windows.Forms.CheckBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.btnBackup = new GDIControlLib.Controls.FadeButton();
            this.btnCancel = new GDIControlLib.Controls.FadeButton();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(118)))), ((int)(((byte)(189)))));
            this.pnlMain.BorderWidth = 1;
            this.pnlMain.Controls.Add(this.chkNoRemind);
            this.pnlMain.Controls.Add(this.lblInfo);
            this.pnlMain.Location = new System.Drawing.Point(5, 52);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Radius = 12;
            this.pnlMain.Size = new System.Drawing.Size(285, 85);
            this.pnlMain.TabIndex = 0;
            // 
            // chkNoRemind
            // 
            this.chkNoRemind.AutoSize = true;
            this.chkNoRemind.BackColor = System.Drawing.Color.Transparent;
            this.chkNoRemind.Location = new System.Drawing.Point(3, 66);
            this.chkNoRemind.Name = "chkNoRemind";
            this.chkNoRemind.Size = new System.Drawing.Size(78, 16);
            this.chkNoRemind.TabIndex = 2;
            this.chkNoRemind.Text = "#不再提醒";
            this.chkNoRemind.UseVisualStyleBackColor = false;
            // 
            // lblInfo
            // 
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Location = new System.Drawing.Point(18, 16);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(247, 36);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "#您已经有一星期没有备份数据了";
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnBackup
            // 
            this.btnBackup.Location = new System.Drawing.Point(132, 149);
            this.btnBackup.Name = "btnBackup";
            this.btnBackup.Size = new System.Drawing.Size(75, 25);
            this.btnBackup.TabIndex = 1;
            this.btnBackup.TabStop = false;
            this.btnBackup.Text = "#备份";
            this.btnBackup.UseVisualStyleBackColor = false;
            this.btnBackup.Click += new System.EventHandler(this.btnBackup_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(213, 149);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "#忽略";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 15;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // BackupRemindForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(123)))), ((int)(((byte)(123)))));
            this.ClientSize = new System.Drawing.Size(295, 186);
            this.ControlBox = false;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.btnBackup);
            this.Controls.Add(this.btnCancel);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackupRemindForm";
            this.ShowInTaskbar = false;
            this.Text = "RestoreRemindForm";
            this.Load += new System.EventHandler(this.BackupRemindForm_Load);
            this.Shown += new System.EventHandler(this.BackupRemindForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BackupRemindForm_FormClosing);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private GDIControlLib.Controls.RoundPanel pnlMain;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.CheckBox chkNoRemind;
        private GDIControlLib.Controls.FadeButton btnBackup;
        private GDIControlLib.Controls.FadeButton btnCancel;
        private System.Windows.Forms.Label lblInfo;
    }
}
