namespace PriviZo.Plugin
{

    partial class WebBackupForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebBackupForm));
            this.pnlMain = new GDIControlLib.Controls.RoundPanel();
            this.lblInfo = new System.Windows.Forms.Label();
            this.txtPwdCheck = new GDIControlLib.Controls.SkinTextBox();
            this.txtPwd = new GDIControlLib.Controls.SkinTextBox();
            this.lblPwdCheck = new System.Windows.Forms.Label();
            this.lblPwd = new System.Windows.Forms.Label();
            this.txtMemo = new GDIControlLib.Controls.SkinTextBox();
            this.pnlComm = new GDIControlLib.Controls.RoundPanel();
            this.ndPanel1 = new GDIControlLib.Controls.RoundPanel();
            this.btnSelectInv = new GDIControlLib.Controls.FadeButton();
            this.btnSelectNo = new GDIControlLib.Controls.FadeButton();
            this.btnSelectAll = new GDIControlLib.Controls.FadeButton();
            this.lvwDefault = new GDIControlLib.Controls.SkinListView();
            this.lblMemo = new System.Windows.Forms.Label();
            this.lblCommBackup = new System.Windows.Forms.Label();
            this.webContainer = new System.Windows.Forms.WebBrowser();
            this.btn_Ok = new GDIControlLib.Controls.FadeButton();
            this.btn_exit = new GDIControlLib.Controls.FadeButton();
            this.pnlMain.SuspendLayout();
            this.pnlComm.SuspendLayout();
            this.ndPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(118)))), ((int)(((byte)(189)))));
            this.pnlMain.BorderWidth = 1;
            this.pnlMain.Controls.Add(this.lblInfo);
            this.pnlMain.Controls.Add(this.txtPwdCheck);
            this.pnlMain.Controls.Add(this.txtPwd);
            this.pnlMain.Controls.Add(this.lblPwdCheck);
            this.pnlMain.Controls.Add(this.lblPwd);
            this.pnlMain.Controls.Add(this.txtMemo);
            this.pnlMain.Controls.Add(this.pnlComm);
            this.pnlMain.Controls.Add(this.lblMemo);
            this.pnlMain.Controls.Add(this.lblCommBackup);
            this.pnlMain.Controls.Add(this.webContainer);
            this.pnlMain.Location = new System.Drawing.Point(5, 52);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Padding = new System.Windows.Forms.Padding(8);
            this.pnlMain.Radius = 12;
            this.pnlMain.Size = new System.Drawing.Size(746, 488);
            this.pnlMain.TabIndex = 2;
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.BackColor = System.Drawing.Color.White;
            this.lblInfo.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblInfo.ForeColor = System.Drawing.Color.Red;
            this.lblInfo.Location = new System.Drawing.Point(35, 452);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(267, 12);
            this.lblInfo.TabIndex = 18;
            this.lblInfo.Text = "#注意事项：备份数据大小不能超过总共40M！";
            this.lblInfo.Visible = false;
            // 
            // txtPwdCheck
            // 
            this.txtPwdCheck.Location = new System.Drawing.Point(104, 419);
            this.txtPwdCheck.Multiline = false;
            this.txtPwdCheck.Name = "txtPwdCheck";
            this.txtPwdCheck.Padding = new System.Windows.Forms.Padding(5);
            this.txtPwdCheck.ReadOnly = false;
            this.txtPwdCheck.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtPwdCheck.Size = new System.Drawing.Size(188, 24);
            this.txtPwdCheck.Splitter = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.txtPwdCheck.TabIndex = 3;
            this.txtPwdCheck.ToolTip = null;
            this.txtPwdCheck.InnerTextBox.PasswordChar = '*';
            // 
            // txtPwd
            // 
            this.txtPwd.Location = new System.Drawing.Point(104, 381);
            this.txtPwd.Multiline = false;
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.Padding = new System.Windows.Forms.Padding(5);
            this.txtPwd.ReadOnly = false;
            this.txtPwd.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtPwd.Size = new System.Drawing.Size(188, 24);
            this.txtPwd.Splitter = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.txtPwd.TabIndex = 2;
            this.txtPwd.ToolTip = null;
            this.txtPwd.InnerTextBox.PasswordChar = '*';
            // 
            // lblPwdCheck
            // 
            this.lblPwdCheck.AutoSize = true;
            this.lblPwdCheck.BackColor = System.Drawing.Color.Transparent;
            this.lblPwdCheck.Location = new System.Drawing.Point(37, 423);
            this.lblPwdCheck.Name = "lblPwdCheck";
            this.lblPwdCheck.Size = new System.Drawing.Size(71, 12);
            this.lblPwdCheck.TabIndex = 15;
            this.lblPwdCheck.Text = "#确认密码：";
            // 
            // lblPwd
            // 
            this.lblPwd.AutoSize = true;
            this.lblPwd.BackColor = System.Drawing.Color.Transparent;
            this.lblPwd.Location = new System.Drawing.Point(37, 385);
            this.lblPwd.Name = "lblPwd";
            this.lblPwd.Size = new System.Drawing.Size(71, 12);
            this.lblPwd.TabIndex = 15;
            this.lblPwd.Text = "#输入密码：";
            // 
            // txtMemo
            // 
            this.txtMemo.BackColor = System.Drawing.SystemColors.Info;
            this.txtMemo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.txtMemo.Location = new System.Drawing.Point(377, 379);
            this.txtMemo.Multiline = true;
            this.txtMemo.Name = "txtMemo";
            this.txtMemo.Padding = new System.Windows.Forms.Padding(5);
            this.txtMemo.ReadOnly = false;
            this.txtMemo.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtMemo.Size = new System.Drawing.Size(336, 69);
            this.txtMemo.Splitter = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.txtMemo.TabIndex = 4;
            this.txtMemo.ToolTip = null;
            // 
            // pnlComm
            // 
            this.pnlComm.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlComm.Controls.Add(this.ndPanel1);
            this.pnlComm.Controls.Add(this.lvwDefault);
            this.pnlComm.Location = new System.Drawing.Point(23, 32);
            this.pnlComm.Name = "pnlComm";
            this.pnlComm.Size = new System.Drawing.Size(690, 338);
            this.pnlComm.TabIndex = 1;
            // 
            // ndPanel1
            // 
            this.ndPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ndPanel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ndPanel1.BackgroundImage")));
            this.ndPanel1.Controls.Add(this.btnSelectInv);
            this.ndPanel1.Controls.Add(this.btnSelectNo);
            this.ndPanel1.Controls.Add(this.btnSelectAll);
            this.ndPanel1.Location = new System.Drawing.Point(2, 299);
            this.ndPanel1.Name = "ndPanel1";
            this.ndPanel1.Size = new System.Drawing.Size(686, 37);
            this.ndPanel1.TabIndex = 2;
            // 
            // btnSelectInv
            // 
            this.btnSelectInv.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectInv.Image = global::PriviZo.Plugin.Properties.Resources.SelectNone;
            this.btnSelectInv.Location = new System.Drawing.Point(608, 7);
            this.btnSelectInv.Name = "btnSelectInv";
            this.btnSelectInv.Size = new System.Drawing.Size(75, 25);
            this.btnSelectInv.TabIndex = 0;
            this.btnSelectInv.TabStop = false;
            this.btnSelectInv.Text = "#反选";
            this.btnSelectInv.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSelectInv.UseVisualStyleBackColor = false;
            this.btnSelectInv.Click += new System.EventHandler(this.btnSelectInv_Click);
            // 
            // btnSelectNo
            // 
            this.btnSelectNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectNo.Image = global::PriviZo.Plugin.Properties.Resources.SelectNone;
            this.btnSelectNo.Location = new System.Drawing.Point(527, 7);
            this.btnSelectNo.Name = "btnSelectNo";
            this.btnSelectNo.Size = new System.Drawing.Size(75, 25);
            this.btnSelectNo.TabIndex = 0;
            this.btnSelectNo.TabStop = false;
            this.btnSelectNo.Text = "#不选";
            this.btnSelectNo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSelectNo.UseVisualStyleBackColor = false;
            this.btnSelectNo.Click += new System.EventHandler(this.btnSelectNo_Click);
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectAll.Image = global::PriviZo.Plugin.Properties.Resources.SelectAll;
            this.btnSelectAll.Location = new System.Drawing.Point(446, 7);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(75, 25);
            this.btnSelectAll.TabIndex = 0;
            this.btnSelectAll.TabStop = false;
            this.btnSelectAll.Text = "#全选";
            this.btnSelectAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSelectAll.UseVisualStyleBackColor = false;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // lvwDefault
            // 
            this.lvwDefault.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvwDefault.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwDefault.Location = new System.Drawing.Point(0, 0);
            this.lvwDefault.Name = "lvwDefault";
            this.lvwDefault.Size = new System.Drawing.Size(690, 338);
            this.lvwDefault.TabIndex = 1;
            this.lvwDefault.UseCompatibleStateImageBehavior = false;
            // 
            // lblMemo
            // 
            this.lblMemo.AutoSize = true;
            this.lblMemo.BackColor = System.Drawing.Color.Transparent;
            this.lblMemo.Location = new System.Drawing.Point(328, 383);
            this.lblMemo.Name = "lblMemo";
            this.lblMemo.Size = new System.Drawing.Size(47, 12);
            this.lblMemo.TabIndex = 0;
            this.lblMemo.Text = "#备注：";
            // 
            // lblCommBackup
            // 
            this.lblCommBackup.AutoSize = true;
            this.lblCommBackup.BackColor = System.Drawing.Color.Transparent;
            this.lblCommBackup.Location = new System.Drawing.Point(25, 17);
            this.lblCommBackup.Name = "lblCommBackup";
            this.lblCommBackup.Size = new System.Drawing.Size(83, 12);
            this.lblCommBackup.TabIndex = 0;
            this.lblCommBackup.Text = "#常用备份项目";
            // 
            // webContainer
            // 
            this.webContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webContainer.Location = new System.Drawing.Point(8, 8);
            this.webContainer.MinimumSize = new System.Drawing.Size(20, 20);
            this.webContainer.Name = "webContainer";
            this.webContainer.Size = new System.Drawing.Size(730, 472);
            this.webContainer.TabIndex = 17;
            this.webContainer.Visible = false;
            // 
            // btn_Ok
            // 
            this.btn_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Ok.Location = new System.Drawing.Point(598, 554);
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Size = new System.Drawing.Size(75, 25);
            this.btn_Ok.TabIndex = 40;
            this.btn_Ok.TabStop = false;
            this.btn_Ok.Text = "#备份";
            this.btn_Ok.UseVisualStyleBackColor = false;
            this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
            // 
            // btn_exit
            // 
            this.btn_exit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_exit.Location = new System.Drawing.Point(677, 554);
            this.btn_exit.Name = "btn_exit";
            this.btn_exit.Size = new System.Drawing.Size(75, 25);
            this.btn_exit.TabIndex = 41;
            this.btn_exit.TabStop = false;
            this.btn_exit.Text = "#关闭";
            this.btn_exit.UseVisualStyleBackColor = false;
            this.btn_exit.Click += new System.EventHandler(this.btn_exit_Click);
            // 
            // WebBackupForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(756, 589);
            this.Controls.Add(this.btn_Ok);
            this.Controls.Add(this.btn_exit);
            this.Controls.Add(this.pnlMain);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "WebBackupForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BackupForm";
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.pnlComm.ResumeLayout(false);
            this.ndPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private GDIControlLib.Controls.RoundPanel pnlMain;
        private System.Windows.Forms.Label lblInfo;
        private GDIControlLib.Controls.SkinTextBox txtPwdCheck;
        private GDIControlLib.Controls.SkinTextBox txtPwd;
        private System.Windows.Forms.Label lblPwdCheck;
        private System.Windows.Forms.Label lblPwd;
        private GDIControlLib.Controls.SkinTextBox txtMemo;
        private GDIControlLib.Controls.RoundPanel pnlComm;
        private GDIControlLib.Controls.SkinListView lvwDefault;
        private System.Windows.Forms.Label lblMemo;
        private System.Windows.Forms.Label lblCommBackup;
        private System.Windows.Forms.WebBrowser webContainer;
        private GDIControlLib.Controls.FadeButton btn_Ok;
        private GDIControlLib.Controls.FadeButton btn_exit;
        private GDIControlLib.Controls.RoundPanel ndPanel1;
        private GDIControlLib.Controls.FadeButton btnSelectInv;
        private GDIControlLib.Controls.FadeButton btnSelectNo;
        private GDIControlLib.Controls.FadeButton btnSelectAll;
    }

}
