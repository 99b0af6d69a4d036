/*
 * A modal password prompt. The caller passes the prompt text, and ShowInputDialog shows the form
 * owned by a WebBackupForm. The user confirms with the OK button or the Enter key; either one sets
 * DialogResult.OK, which closes the modal form. The trimmed text is then handed back through the
 * ref argument. The constructor applies the skin and the localized OK and title strings from the
 * application's services.
 */
namespace PriviZo.Plugin
{
    using GDIControlLib.Controls;
    using PriviZo.Framework;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class PwdInputForm : PluginForm
    {
        private FadeButton btnOK;
        private IContainer components;
        private IApplication _application;
        private ILanguageService _languageService;
        private Label lblInfo;
        private RoundPanel pnlMain;
        private SkinTextBox txtPwd;

        /// <summary>
        /// InitializeComponent must run first because it creates the controls that the next lines
        /// touch. The prompt replaces the label's design-time text. DoChangeLanguage leaves lblInfo
        /// alone, so the caller's prompt survives while the OK button and the title are localized.
        /// </summary>
        public PwdInputForm(string info, IApplication app)
        {
            this._application = app;
            this._languageService = app.GetService<ILanguageService>();
            this.InitializeComponent();
            base.ShowInTaskbar = false;
            this.lblInfo.Text = info;
            this.DoChangeLanguage();
            this.SetSkin();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Leading and trailing whitespace is removed, so a password that begins or ends with
        /// spaces comes back without them.
        /// </summary>
        public string GetPassWord()
        {
            return this.txtPwd.Text.Trim();
        }

        private void InitializeComponent()
        {
            this.txtPwd = new SkinTextBox();
            this.lblInfo = new Label();
            this.pnlMain = new RoundPanel();
            this.btnOK = new FadeButton();
            this.pnlMain.SuspendLayout();
            base.SuspendLayout();

            this.txtPwd.Location = new System.Drawing.Point(0x18, 30);
            this.txtPwd.Multiline = false;
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.Padding = new System.Windows.Forms.Padding(5);
            this.txtPwd.ReadOnly = false;
            this.txtPwd.Size = new System.Drawing.Size(0x127, 0x18);
            this.txtPwd.Splitter = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.txtPwd.TabIndex = 0;
            this.txtPwd.ToolTip = null;
            this.txtPwd.InnerTextBox.PasswordChar = '*';
            this.txtPwd.KeyPress += new KeyPressEventHandler(this.txtPwd_KeyPress);


            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(0x16, 15);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(107, 12);
            this.lblInfo.TabIndex = 1;
            this.lblInfo.Text = "#请输入解压密码：";


            this.pnlMain.BorderColor = System.Drawing.Color.FromArgb(0x3d, 0x76, 0xbd);
            this.pnlMain.BorderWidth = 1;
            this.pnlMain.Controls.Add(this.lblInfo);
            this.pnlMain.Controls.Add(this.txtPwd);
            this.pnlMain.Location = new System.Drawing.Point(5, 0x34);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Radius = 12;
            this.pnlMain.Size = new System.Drawing.Size(340, 0x4b);
            this.pnlMain.TabIndex = 2;


            this.btnOK.Location = new System.Drawing.Point(270, 0x8b);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(0x4b, 0x19);
            this.btnOK.TabIndex = 3;
            this.btnOK.TabStop = false;
            this.btnOK.Text = "#确定";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);


            base.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ControlBox = false;
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.pnlMain);
            base.KeyPreview = true;
            base.Name = "PwdInputForm";
            base.ClientSize = new System.Drawing.Size(0x15e, 0xb0);
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "PwdInputForm";
            base.KeyDown += new KeyEventHandler(this.PwdInputForm_KeyDown);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// ShowDialog blocks until DialogResult is set. The password is read after that but before
        /// Dispose, while the textbox still exists. pwd is assigned whatever the result, so on
        /// Cancel it still gets the trimmed text.
        /// </summary>
        public static DialogResult ShowInputDialog(WebBackupForm form, string info, ref string pwd, IApplication app)
        {
            PwdInputForm inputForm = new PwdInputForm(info, app);
            inputForm.BringToFront();
            DialogResult result = inputForm.ShowDialog(form);
            pwd = inputForm.GetPassWord();
            inputForm.Dispose();
            return result;
        }

        private void SetSkin()
        {
            IResource mainView = this._application.MainView as IResource;
            if (mainView != null)
            {
                base.SetSkin(mainView);
                this.btnOK.ImageMouseDown = mainView.GetResource<Image>("btn_fillet_down");
                this.btnOK.ImageMouseHover = mainView.GetResource<Image>("btn_fillet_hover");
                this.btnOK.ImageMouseLeave = mainView.GetResource<Image>("btn_fillet_leave");
            }
        }

        protected override void DoChangeLanguage()
        {
            base.DoChangeLanguage();
            this.btnOK.Text = this._languageService.GetString("Common.Button.OK");
            this.Text = this._languageService.GetString("WebBackup.Text");
        }

        /// <summary>
        /// Enter is handled here and again in PwdInputForm_KeyDown, which KeyPreview routes through
        /// the form. If both fire, DialogResult is just set to OK twice.
        /// </summary>
        private void txtPwd_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.btnOK_Click(null, new EventArgs());
            }
        }

        private void PwdInputForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.btnOK_Click(this.btnOK, EventArgs.Empty);
            }
        }
    }
}
