namespace PriviZo.Plugin
{
	partial class AndroidBrowser
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AndroidBrowser));
            this.tvPhoneFile = new System.Windows.Forms.TreeView();
            this.imgLst = new System.Windows.Forms.ImageList(this.components);
            this.btnExit = new GDIControlLib.Controls.FadeButton();
            this.btnOK = new GDIControlLib.Controls.FadeButton();
            this.pnlMain = new GDIControlLib.Controls.RoundPanel();
            this.txtSelectedFile = new GDIControlLib.Controls.SkinTextBox();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvPhoneFile
            // 
            this.tvPhoneFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tvPhoneFile.ImageIndex = 0;
            this.tvPhoneFile.ImageList = this.imgLst;
            this.tvPhoneFile.Location = new System.Drawing.Point(3, 3);
            this.tvPhoneFile.Name = "tvPhoneFile";
            this.tvPhoneFile.SelectedImageIndex = 0;
            this.tvPhoneFile.Size = new System.Drawing.Size(350, 350);
            this.tvPhoneFile.TabIndex = 0;
            this.tvPhoneFile.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvPhoneFile_AfterSelect);
            this.tvPhoneFile.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tvPhoneFile_AfterExpand);
            // 
            // imgLst
            // 
            this.imgLst.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLst.ImageStream")));
            this.imgLst.TransparentColor = System.Drawing.Color.Transparent;
            this.imgLst.Images.SetKeyName(0, "android");
            this.imgLst.Images.SetKeyName(1, "folderOpen");
            this.imgLst.Images.SetKeyName(2, "folderClose");
            this.imgLst.Images.SetKeyName(3, "files");
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(283, 444);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(75, 25);
            this.btnExit.TabIndex = 41;
            this.btnExit.TabStop = false;
            this.btnExit.Text = "#关闭";
            this.btnExit.UseVisualStyleBackColor = false;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(202, 444);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 41;
            this.btnOK.TabStop = false;
            this.btnOK.Text = "#确定";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // pnlMain
            // 
            this.pnlMain.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(118)))), ((int)(((byte)(189)))));
            this.pnlMain.BorderWidth = 1;
            this.pnlMain.Controls.Add(this.txtSelectedFile);
            this.pnlMain.Controls.Add(this.tvPhoneFile);
            this.pnlMain.Location = new System.Drawing.Point(5, 52);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Radius = 12;
            this.pnlMain.Size = new System.Drawing.Size(356, 380);
            this.pnlMain.TabIndex = 43;
            // 
            // txtSelectedFile
            // 
            this.txtSelectedFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSelectedFile.BackColor = System.Drawing.SystemColors.Info;
            this.txtSelectedFile.Location = new System.Drawing.Point(3, 352);
            this.txtSelectedFile.Multiline = false;
            this.txtSelectedFile.Name = "txtSelectedFile";
            this.txtSelectedFile.Padding = new System.Windows.Forms.Padding(5);
            this.txtSelectedFile.ReadOnly = true;
            this.txtSelectedFile.Size = new System.Drawing.Size(350, 24);
            this.txtSelectedFile.Splitter = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.txtSelectedFile.TabIndex = 1;
            this.txtSelectedFile.ToolTip = null;
            // 
            // AndroidBrowser
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(123)))), ((int)(((byte)(123)))));
            this.ClientSize = new System.Drawing.Size(366, 481);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnExit);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "AndroidBrowser";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AndroidBrowser";
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

        private System.Windows.Forms.TreeView tvPhoneFile;
        private GDIControlLib.Controls.FadeButton btnExit;
        private GDIControlLib.Controls.FadeButton btnOK;
        private System.Windows.Forms.ImageList imgLst;
        private GDIControlLib.Controls.RoundPanel pnlMain;
        private GDIControlLib.Controls.SkinTextBox txtSelectedFile;
	}
}
