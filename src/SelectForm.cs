/*
 * A small chooser that opens the web backup window in either backup or restore mode. At
 * construction it takes the current device as an AndroidInterface and listens to its Connect event
 * to enable or disable both buttons. Each button first needs a device and a login cookie keyed by
 * the device IMEI. It then reuses, replaces or creates the single open WebBackupForm so that its
 * isBackup flag matches the chosen mode. Finally it records the use in BinReader and closes the
 * chooser.
 */
namespace PriviZo.Plugin
{
    using GDIControlLib.Controls;
    using PriviZo.Devices;
    using PriviZo.Framework;
    using PriviZo.ndUtility;
    using PriviZo.Plugin.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    public class SelectForm : PluginForm
    {
        private FadeButton btnBackUp;
        private FadeButton btnRestore;
        private FadeButton btn_exit;
        private IContainer components;
        /// <summary>
        /// This is null when there is no current device or the current device is not an
        /// AndroidInterface. Every handler checks for that before using it.
        /// </summary>
        private AndroidInterface adb;
        private IApplication application;
        private ILanguageService mLanguageService;
        private const string WebBackup = "WebBackup";
        private const string WebRestore = "WebRestore";
        private AndroidDataRestore dataRestore;
        private RoundPanel pnlMain;

        /// <summary>
        /// The Connect subscription is made only for a non-null device, and Dispose removes it.
        /// InitializeComponent precedes SetSkin and DoChangeLanguage because both write to controls
        /// it creates.
        /// </summary>
        public SelectForm(IApplication application, AndroidDataRestore dataRestore)
        {
            this.application = application;
            this.adb = application.GetService<IDeviceService>().CurrentDevice as AndroidInterface;
            this.mLanguageService = application.GetService<ILanguageService>();
            this.dataRestore = dataRestore;
            if (this.adb != null)
            {
                this.adb.Connect += new EventHandler(this.adb_Connect);
            }
            this.InitializeComponent();
            this.SetSkin();
            this.DoChangeLanguage();
        }

        /// <summary>
        /// The buttons follow IsConnected each time the device raises Connect. Before the first
        /// event they keep their designer default.
        /// </summary>
        private void adb_Connect(object sender, EventArgs e)
        {
            if (this.adb != null)
            {
                if (this.adb.IsConnected)
                {
                    this.btnBackUp.Enabled = true;
                    this.btnRestore.Enabled = true;
                }
                else
                {
                    this.btnBackUp.Enabled = false;
                    this.btnRestore.Enabled = false;
                }
            }
        }

        private void btn_exit_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// A missing device or a missing login cookie ends in the UnLogin message, and the chooser
        /// stays open. Only the first WebBackupForm found in Application.OpenForms is considered.
        /// </summary>
        private void btnBackUp_Click(object sender, EventArgs e)
        {
            if (this.adb == null || !this.IsUserLogin(this.adb.IMEI))
            {
                MessageBox.Show(this.mLanguageService.GetString("WebBackup.Message.UnLogin"), this.mLanguageService.GetString("Common.Message.Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                WebBackupForm form = null;
                foreach (Form openForm in Application.OpenForms)
                {
                    if (openForm is WebBackupForm)
                    {
                        form = (WebBackupForm) openForm;
                        break;
                    }
                }
                // A new form is shown in backup mode. When ExistCanBackup reports no capacity for
                // this IMEI, the user is warned and isShowWebPage is set before Show.
                if (form == null)
                {
                    form = new WebBackupForm(this.application, this.dataRestore);
                    if (!form.resService.ExistCanBackup(this.adb.IMEI))
                    {
                        MessageBox.Show(this.mLanguageService.GetString("WebBackup.Message.SpaceFull"), this.mLanguageService.GetString("Common.Message.Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        form.isShowWebPage = true;
                    }
                    form.isBackup = true;
                    form.Show();
                }
                else if (form.isBackup)
                {
                    form.WindowState = FormWindowState.Normal;
                    form.Activate();
                }
                else
                {
                    // The open form is in restore mode, so it is closed and a fresh backup-mode
                    // form is built with the same capacity check as above.
                    form.Close();
                    form = new WebBackupForm(this.application, this.dataRestore);
                    if (!form.resService.ExistCanBackup(this.adb.IMEI))
                    {
                        MessageBox.Show(this.mLanguageService.GetString("WebBackup.Message.SpaceFull"), this.mLanguageService.GetString("Common.Message.Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        form.isShowWebPage = true;
                    }
                    form.isBackup = true;
                    form.Show();
                }
                // Usage is counted under the WebBackup function id, and then the chooser closes
                // itself. Both steps happen whichever of the three branches ran.
                ndUtility.BinReader.GetInstance().AddpCount(FunctionMapping.PCSuiteFunctionDic[WebBackup]);
                base.Close();
            }
        }

        /// <summary>
        /// This mirrors btnBackUp_Click with the mode reversed. A restore-mode form always sets
        /// isShowWebPage and skips the capacity check. An open backup-mode form is closed and
        /// replaced.
        /// </summary>
        private void btnRestore_Click(object sender, EventArgs e)
        {
            if (this.adb == null || !this.IsUserLogin(this.adb.IMEI))
            {
                MessageBox.Show(this.mLanguageService.GetString("WebBackup.Message.UnLogin"), this.mLanguageService.GetString("Common.Message.Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                WebBackupForm form = null;
                foreach (Form openForm in Application.OpenForms)
                {
                    if (openForm is WebBackupForm)
                    {
                        form = (WebBackupForm) openForm;
                        break;
                    }
                }
                if (form == null)
                {
                    form = new WebBackupForm(this.application, this.dataRestore);
                    form.isShowWebPage = true;
                    form.isBackup = false;
                    form.Show();
                }
                else if (!form.isBackup)
                {
                    form.WindowState = FormWindowState.Normal;
                    form.Activate();
                }
                else
                {
                    form.Close();
                    form = new WebBackupForm(this.application, this.dataRestore);
                    form.isShowWebPage = true;
                    form.isBackup = false;
                    form.Show();
                }
                ndUtility.BinReader.GetInstance().AddpCount(FunctionMapping.PCSuiteFunctionDic[WebRestore]);
                base.Close();
            }
        }

        protected override void DoChangeLanguage()
        {
            base.DoChangeLanguage();
            this.Text = this.mLanguageService.GetString("WebBackup.Text");
            this.btnBackUp.Text = this.mLanguageService.GetString("WebBackup.Button.PhoneToWeb");
            this.btnRestore.Text = this.mLanguageService.GetString("WebBackup.Button.WebToPhone");
            this.btn_exit.Text = this.mLanguageService.GetString("Common.Button.Exit");
        }

        /// <summary>
        /// Removing the Connect handler stops a device that outlives this form from calling into a
        /// disposed form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            if (disposing && (this.adb != null))
            {
                this.adb.Connect -= new EventHandler(this.adb_Connect);
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlMain = new RoundPanel();
            this.btnBackUp = new FadeButton();
            this.btnRestore = new FadeButton();
            this.btn_exit = new FadeButton();
            this.pnlMain.SuspendLayout();
            base.SuspendLayout();

            this.pnlMain.BorderColor = Color.FromArgb(0x3d, 0x76, 0xbd);
            this.pnlMain.BorderWidth = 1;
            this.pnlMain.Controls.Add(this.btnBackUp);
            this.pnlMain.Controls.Add(this.btnRestore);
            this.pnlMain.Location = new Point(5, 0x34);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Radius = 12;
            this.pnlMain.Size = new Size(0x183, 0xaf);
            this.pnlMain.TabIndex = 0x27;


            this.btnBackUp.Image = Resources.device_to_ie;
            this.btnBackUp.Location = new Point(0x12, 0x13);
            this.btnBackUp.Name = "btnBackUp";
            this.btnBackUp.Size = new Size(0x15f, 0x3a);
            this.btnBackUp.TabIndex = 0;
            this.btnBackUp.TabStop = false;
            this.btnBackUp.Text = "#数据从手机备份到网络";
            this.btnBackUp.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnBackUp.UseVisualStyleBackColor = false;
            this.btnBackUp.Click += new EventHandler(this.btnBackUp_Click);


            this.btnRestore.Image = Resources.ie_to_device;
            this.btnRestore.Location = new Point(0x12, 0x60);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new Size(0x15f, 0x3a);
            this.btnRestore.TabIndex = 0;
            this.btnRestore.TabStop = false;
            this.btnRestore.Tag = "";
            this.btnRestore.Text = "#数据从网络还原到手机";
            this.btnRestore.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnRestore.UseVisualStyleBackColor = false;
            this.btnRestore.Click += new EventHandler(this.btnRestore_Click);


            this.btn_exit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btn_exit.Location = new Point(0x13d, 0xef);
            this.btn_exit.Name = "btn_exit";
            this.btn_exit.Size = new Size(0x4b, 0x19);
            this.btn_exit.TabIndex = 40;
            this.btn_exit.TabStop = false;
            this.btn_exit.Text = "#关闭";
            this.btn_exit.UseVisualStyleBackColor = false;
            this.btn_exit.Click += new EventHandler(this.btn_exit_Click);


            base.AutoScaleMode = AutoScaleMode.None;
            this.ControlBox = false;
            base.Controls.Add(this.btn_exit);
            base.Controls.Add(this.pnlMain);
            base.KeyPreview = true;
            base.MaximizeBox = false;
            base.Name = "SelectForm";
            base.ClientSize = new Size(0x189, 0x114);
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "RestoreBackupForm";
            this.pnlMain.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Login is judged only by the cookie. ResourceCookie.InternetGetCookie is asked for the
        /// cookie tied to the IMEI, with a 1000-character buffer and its size passed by ref. A
        /// result counts as a login when it splits into at least four '&amp;'-separated fields, so
        /// "a&amp;b&amp;c" gives three fields and false, while "a&amp;b&amp;c&amp;d" gives true. An
        /// empty or null IMEI skips the lookup.
        /// </summary>
        private bool IsUserLogin(string imei)
        {
            int lpdwSize = 0x3e8;
            StringBuilder lpszData = new StringBuilder(lpdwSize);
            if (!string.IsNullOrEmpty(imei) && ResourceCookie.InternetGetCookie("http://portal.example", imei, lpszData, ref lpdwSize))
            {
                string[] fields = lpszData.ToString().Split(new char[] { '&' });
                if (fields.Length >= 4)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Nothing is skinned when MainView is not an IResource. Backup and restore share the
        /// fillet down and hover images and have no leave image. The exit button uses the common
        /// set.
        /// </summary>
        private void SetSkin()
        {
            IResource mainView = this.application.MainView as IResource;
            if (mainView != null)
            {
                base.SetSkin(mainView);
                base.Icon = mainView.GetIcon("icon_Backup");
                this.btnBackUp.ImageMouseDown = this.btnRestore.ImageMouseDown = mainView.GetResource<Image>("btn_fillet_down");
                this.btnBackUp.ImageMouseHover = this.btnRestore.ImageMouseHover = mainView.GetResource<Image>("btn_fillet_hover");
                this.btnRestore.ImageMouseLeave = this.btnBackUp.ImageMouseLeave = null;
                this.btn_exit.ImageMouseDown = mainView.GetResource<Image>("btn_common_down");
                this.btn_exit.ImageMouseHover = mainView.GetResource<Image>("btn_common_hover");
                this.btn_exit.ImageMouseLeave = mainView.GetResource<Image>("btn_common_leave");
            }
        }
    }
}
