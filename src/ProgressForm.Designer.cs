namespace PriviZo.Plugin
{
    partial class ProgressForm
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
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressForm));
            this.pnlMain = new GDIControlLib.Controls.RoundPanel();
            this.lblSub = new GDIControlLib.Controls.IconLabel();
            this.btnJump = new GDIControlLib.Controls.FadeButton();
            this.btnCancel = new GDIControlLib.Controls.FadeButton();
            this.lblTotalProgress = new GDIControlLib.Controls.IconLabel();
            this.pgbMain = new GDIControlLib.Controls.ProgressBar();
            this.progressBarSkin1 = new GDIControlLib.Skins.ProgressBarSkin();
            this.pgbSub = new GDIControlLib.Controls.ProgressBar();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(118)))), ((int)(((byte)(189)))));
            this.pnlMain.BorderWidth = 1;
            this.pnlMain.Controls.Add(this.lblSub);
            this.pnlMain.Controls.Add(this.btnJump);
            this.pnlMain.Controls.Add(this.btnCancel);
            this.pnlMain.Controls.Add(this.lblTotalProgress);
            this.pnlMain.Controls.Add(this.pgbMain);
            this.pnlMain.Controls.Add(this.pgbSub);
            this.pnlMain.Location = new System.Drawing.Point(5, 52);
            this.pnlMain.Margin = new System.Windows.Forms.Padding(0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Radius = 12;
            this.pnlMain.Size = new System.Drawing.Size(342, 106);
            this.pnlMain.TabIndex = 151;
            // 
            // lblSub
            // 
            this.lblSub.BackColor = System.Drawing.Color.Transparent;
            this.lblSub.ContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSub.Icon = null;
            this.lblSub.Location = new System.Drawing.Point(8, 52);
            this.lblSub.Name = "lblSub";
            this.lblSub.Size = new System.Drawing.Size(270, 16);
            this.lblSub.TabIndex = 7;
            this.lblSub.TextTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // btnJump
            // 
            this.btnJump.Location = new System.Drawing.Point(285, 71);
            this.btnJump.Name = "btnJump";
            this.btnJump.Size = new System.Drawing.Size(45, 20);
            this.btnJump.TabIndex = 6;
            this.btnJump.TabStop = false;
            this.btnJump.Text = "#跳过";
            this.btnJump.UseVisualStyleBackColor = false;
            this.btnJump.Click += new System.EventHandler(this.btnJump_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(285, 29);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(45, 20);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "#放弃";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblTotalProgress
            // 
            this.lblTotalProgress.BackColor = System.Drawing.Color.Transparent;
            this.lblTotalProgress.ContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTotalProgress.Icon = null;
            this.lblTotalProgress.Location = new System.Drawing.Point(8, 9);
            this.lblTotalProgress.Name = "lblTotalProgress";
            this.lblTotalProgress.Size = new System.Drawing.Size(270, 16);
            this.lblTotalProgress.TabIndex = 0;
            this.lblTotalProgress.Text = "#总进度";
            this.lblTotalProgress.TextTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // pgbMain
            // 
            this.pgbMain.BackColor = System.Drawing.Color.Transparent;
            this.pgbMain.Location = new System.Drawing.Point(10, 31);
            this.pgbMain.Maximum = 100F;
            this.pgbMain.Name = "pgbMain";
            this.pgbMain.Size = new System.Drawing.Size(268, 17);
            this.pgbMain.Skin = this.progressBarSkin1;
            this.pgbMain.TabIndex = 1;
            this.pgbMain.Value = 100F;
            // 
            // progressBarSkin1
            // 
            this.progressBarSkin1.Background = ((System.Drawing.Image)(resources.GetObject("progressBarSkin1.Background")));
            this.progressBarSkin1.BackgroundSplitter = new System.Windows.Forms.Padding(5);
            this.progressBarSkin1.Light = ((System.Drawing.Image)(resources.GetObject("progressBarSkin1.Light")));
            this.progressBarSkin1.Padding = new System.Windows.Forms.Padding(0);
            this.progressBarSkin1.Progress = ((System.Drawing.Image)(resources.GetObject("progressBarSkin1.Progress")));
            this.progressBarSkin1.ProgressSplitter = new System.Windows.Forms.Padding(5);
            this.progressBarSkin1.Radius = 5;
            // 
            // pgbSub
            // 
            this.pgbSub.BackColor = System.Drawing.Color.Transparent;
            this.pgbSub.Location = new System.Drawing.Point(10, 73);
            this.pgbSub.Maximum = 100F;
            this.pgbSub.Name = "pgbSub";
            this.pgbSub.Size = new System.Drawing.Size(268, 17);
            this.pgbSub.Skin = this.progressBarSkin1;
            this.pgbSub.TabIndex = 1;
            this.pgbSub.Value = 100F;
            // 
            // ProgressForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(123)))), ((int)(((byte)(123)))));
            this.ClientSize = new System.Drawing.Size(350, 207);
            this.ControlBox = false;
            this.Controls.Add(this.pnlMain);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(160, 115);
            this.Name = "ProgressForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private GDIControlLib.Controls.IconLabel lblTotalProgress;
        private GDIControlLib.Controls.ProgressBar pgbSub;
        private GDIControlLib.Controls.ProgressBar pgbMain;
        private GDIControlLib.Controls.IconLabel lblSub;
        private GDIControlLib.Controls.RoundPanel pnlMain;
        private GDIControlLib.Controls.FadeButton btnJump;
        private GDIControlLib.Controls.FadeButton btnCancel;
        private GDIControlLib.Skins.ProgressBarSkin progressBarSkin1;
    }
}
