/*
 * Shows a small reminder that slides up from the bottom of the primary screen's working area when
 * a device has gone too long without a backup. The constructor finds a per-device folder and
 * config path. The Shown handler then reads or creates backupConfig.xml to decide whether the form
 * should appear at all. A 15 ms timer slides the form in, waits 30 seconds and slides it out,
 * steered by the _toDisappear flag that buttons, the Connect handler and the timeout share.
 * Closing saves the no-reminder choice and detaches from the device's Connect event.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using PriviZo.Plugin.GDIControlLib.Controls;
using PriviZo.Framework;
using PriviZo.ndUtility;



namespace PriviZo.Plugin
{
    internal partial class BackupRemindForm : PluginForm
    {
        #region 构造
        /// <summary>
        /// Message a window receives to report which part of it lies under the cursor; WndProc
        /// intercepts it.
        /// </summary>
        private const int WM_NCHITTEST = 0x84;
        /// <summary>
        /// Stays empty until CreateFolder runs in the constructor; GetConfig, BuildConfigFile and
        /// UpdateConfig all use this path.
        /// </summary>
        private string _configPath = "";
        /// <summary>
        /// Default threshold in days, replaced by the config's dayBefore value and formatted into
        /// the overdue message.
        /// </summary>
        private int _dayBefore = 7;

        /// <summary>
        /// CreateFolder must run before Shown, because GetConfig needs the path it sets; the
        /// Connect subscription is removed in BackupRemindForm_FormClosing.
        /// </summary>
        public BackupRemindForm(AndroidDataRestore dataRestore)
        {
            InitializeComponent();
            this._dataRestore = dataRestore;
            this.SetSkin();
            this.DoChangeLanguage();
            this.CreateFolder();
            this.ShowInTaskbar = false;
            this._dataRestore.Android.Connect += Android_Connect;
        }

        /// <summary>
        /// On a Connect event the current state is checked, and a device that is no longer
        /// connected makes the next timer tick start sliding the form away.
        /// </summary>
        private void Android_Connect(object sender, EventArgs e)
        {
            if (!this._dataRestore.Android.IsConnected)
            {
                this._toDisappear = true;
            }
        }

        /// <summary>
        /// Hit-test messages are returned without reaching the base procedure, so the default frame
        /// handling for them does not run; every other message passes through.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_NCHITTEST)
            {
                return;
            }
            base.WndProc(ref m);
        }
        /// <summary>
        /// Runs from the constructor while _newConfig is still false, so the label first gets the
        /// overdue text with the default 7 days; Shown or BuildConfigFile set the final text.
        /// </summary>
        protected override void DoChangeLanguage()
        {
            base.DoChangeLanguage();
            this.btnBackup.Text = this._dataRestore.LanguageService.GetString("Backup.Remind.Backup");
            this.btnCancel.Text = this._dataRestore.LanguageService.GetString("Backup.Remind.Discard");
            this.chkNoRemind.Text = this._dataRestore.LanguageService.GetString("Backup.Remind.NoRemind");
            if (this._newConfig)
            {
                this.lblInfo.Text = this._dataRestore.LanguageService.GetString("Backup.Remind.NoBackup");
            }
            else
            {
                this.lblInfo.Text = string.Format(this._dataRestore.LanguageService.GetString("Backup.Remind.OverTime"), this._dayBefore);
            }
        }

        /// <summary>
        /// With no resource provider the designer defaults remain; both buttons share the same
        /// three state images.
        /// </summary>
        private void SetSkin()
        {
            IResource resource = this._dataRestore.ResourceImpl;
            if (resource != null)
            {
                base.SetSkin(resource);
                var backupIcon = resource.GetIcon("icon_restore");
                //设置图标
                if (backupIcon != null)
                {
                    this.Icon = backupIcon;
                }
                //按钮换肤   
                this.btnBackup.ImageMouseDown = resource.GetResource<System.Drawing.Image>("btn_common_down");
                this.btnBackup.ImageMouseHover = resource.GetResource<System.Drawing.Image>("btn_common_hover");
                this.btnBackup.ImageMouseLeave = resource.GetResource<System.Drawing.Image>("btn_common_leave");

                this.btnCancel.ImageMouseDown = resource.GetResource<System.Drawing.Image>("btn_common_down");
                this.btnCancel.ImageMouseHover = resource.GetResource<System.Drawing.Image>("btn_common_hover");
                this.btnCancel.ImageMouseLeave = resource.GetResource<System.Drawing.Image>("btn_common_leave");
            }
        }
        #endregion

        #region 配置

        /// <summary>
        /// Sets _toShow when the reminder is due. A missing file is first built with defaults,
        /// which sets _toShow itself. Otherwise remind must be yes and the days since
        /// lastBackupTime must reach dayBefore: with dayBefore 7, a backup eight days ago gives 8
        /// &gt;= 7 and shows the form, while six days ago does not.
        /// </summary>
        private void GetConfig()
        {
            if (!File.Exists(this._configPath))
            {
                this.BuildConfigFile();
            }
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver stops the loader from fetching external resources named in the file.
            xmlDoc.XmlResolver = null;
            if (File.Exists(this._configPath))
            {
                try
                {
                    xmlDoc.Load(this._configPath);
                    XmlNode configNode = xmlDoc.SelectSingleNode("backupConfig");
                    if (configNode != null)
                    {
                        string remindConfig = configNode.SelectSingleNode("remind").InnerText;
                        string lastBackupTime = configNode.SelectSingleNode("lastBackupTime").InnerText;

                        this._dayBefore = int.Parse(configNode.SelectSingleNode("dayBefore").InnerText);
                        if (remindConfig == "yes")
                        {
                            DateTime lastTime = DateTime.MinValue;
                            // An empty or unparsable lastBackupTime leaves lastTime at
                            // DateTime.MinValue, so the elapsed days far exceed a normal threshold
                            // and the reminder shows.
                            DateTime.TryParse(lastBackupTime, out lastTime);
                            if (DateTime.Now.Subtract(lastTime).TotalDays >= this._dayBefore)
                            {
                                this._toShow = true;
                            }
                        }
                    }
                }
                catch
                {
                    // Any read failure, such as a missing element or a non-numeric dayBefore,
                    // rewrites the file with defaults, which also marks the form to show the
                    // no-backup message.
                    this.BuildConfigFile();
                }
            }
        }

        /// <summary>
        /// Overwrites the config with root backupConfig holding remind yes, an empty lastBackupTime
        /// and dayBefore 7, then marks the form to show with the no-backup text.
        /// </summary>
        private void BuildConfigFile()
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode xmlDeclar = xmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
            xmlDoc.AppendChild(xmlDeclar);

            XmlElement remindEle = xmlDoc.CreateElement("remind");
            remindEle.AppendChild(xmlDoc.CreateTextNode("yes"));

            XmlElement lastEle = xmlDoc.CreateElement("lastBackupTime");
            lastEle.AppendChild(xmlDoc.CreateTextNode(string.Empty));

            XmlElement dayEle = xmlDoc.CreateElement("dayBefore");
            dayEle.AppendChild(xmlDoc.CreateTextNode("7"));
            XmlNode xmlRoot = xmlDoc.CreateNode("element", "backupConfig", "");
            xmlDoc.AppendChild(xmlRoot);
            xmlRoot.AppendChild(remindEle);
            xmlRoot.AppendChild(lastEle);
            xmlRoot.AppendChild(dayEle);
            xmlDoc.Save(this._configPath);
            this._toShow = true;
            this._newConfig = true;
            this.lblInfo.Text = this._dataRestore.LanguageService.GetString("Backup.Remind.NoBackup");
        }

        #endregion
        #region 建备份文件夹
        /// <summary>
        /// 新建文件夹
        /// </summary>
        private void CreateFolder()
        {
            // One subfolder per device serial (after Common.GetLegalWinName) under the user's
            // Personal folder; CreateDirectory also creates missing parent folders.
            string folderName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                "91 Mobile\\Android\\Backup\\"
                + Common.GetLegalWinName(_dataRestore.Android.Serial));
            if (!Directory.Exists(folderName))
            {
                Directory.CreateDirectory(folderName);
            }
            this._configPath = Path.Combine(folderName, "backupConfig.xml");
        }
        #endregion

        #region 修改配置
        /// <summary>
        /// Acts only when the box is ticked, setting remind to no so that the next GetConfig leaves
        /// _toShow false.
        /// </summary>
        private void UpdateConfig()
        {
            if (this.chkNoRemind.Checked)
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(this._configPath);
                XmlNode configNode = xmlDoc.SelectSingleNode("backupConfig");
                if (configNode != null)
                {
                    configNode.SelectSingleNode("remind").InnerText = "no";
                }
                xmlDoc.Save(this._configPath);
            }
        }


        #endregion
        #region 私有方法

        /// <summary>
        /// Moves the form 20 pixels per 15 ms tick. Load parks it 1000 pixels below the working
        /// area, so sliding in takes about (1000 + form height) / 20 ticks. Once fully in view it
        /// waits until 30 seconds after Shown, then slides down until its top passes the working
        /// area bottom.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            //消失
            if (this._toDisappear)
            {
                if (this.Top < Screen.PrimaryScreen.WorkingArea.Bottom)
                {
                    this.Top = this.Top + 20;
                    Application.DoEvents();
                }
                else
                {
                    // When _hide is set, the form is only hidden, not closed.
                    if (!this._hide)
                    {
                        // Closing runs BackupRemindForm_FormClosing, which stops this timer and
                        // saves the checkbox choice; the hidden path skips both.
                        this.Close();
                    }
                    else
                    {
                        this.Visible = false;
                    }
                }
            }
            else
            {
                //出现
                if (this.Top > Screen.PrimaryScreen.WorkingArea.Bottom - this.Height)
                {
                    this.Top = this.Top - 20;
                    Application.DoEvents();
                }
                else
                {
                    //当前窗口显示一定时间后，将自动退出
                    var shownFor = DateTime.Now.Subtract(this._shownTime);
                    if (shownFor.TotalSeconds >= 30)
                    {
                        this._toDisappear = true;
                    }
                }
            }
        }

        /// <summary>
        /// _hide is true only while this handler runs, so a tick handled meanwhile, such as during
        /// the message box's modal loop, hides the form rather than closing it. The backup window
        /// opens only for a connected device.
        /// </summary>
        private void btnBackup_Click(object sender, EventArgs e)
        {
            this._hide = true;
            this._toDisappear = true;
            if (this._dataRestore.Android.IsConnected)
            {

                BackupForm frm = new BackupForm(this._dataRestore);
                frm.Show();
            }
            else
            {
                MessageBox.Show(string.Format(this._dataRestore.LanguageService.GetString("Common.Message.NotConnect"), "Android", "Android"),
                    this._dataRestore.LanguageService.GetString("Common.Message.Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            this._hide = false;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this._toDisappear = true;
        }

        /// <summary>
        /// Stops the animation so no further tick moves the form, saves the checkbox choice and
        /// detaches from the device event before disposing.
        /// </summary>
        private void BackupRemindForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.timer1.Stop();
            this.UpdateConfig();
            this._dataRestore.Android.Connect -= Android_Connect;
            this.Dispose(true);
        }

        /// <summary>
        /// The config is read only once the form is shown. If the reminder is not due the form
        /// closes at once; otherwise the overdue text gets the configured day count, the 30-second
        /// clock starts and the slide-in begins.
        /// </summary>
        private void BackupRemindForm_Shown(object sender, EventArgs e)
        {
            this.GetConfig();
            if (this._toShow)
            {
                if (!this._newConfig)
                {
                    this.lblInfo.Text = string.Format(this._dataRestore.LanguageService.GetString("Backup.Remind.OverTime"), this._dayBefore);
                }
                this._shownTime = DateTime.Now;
                this.timer1.Start();
                Application.DoEvents();
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Starts off-screen below the working area, right-aligned by the working area width, and
        /// stays above other windows.
        /// </summary>
        private void BackupRemindForm_Load(object sender, EventArgs e)
        {
            this.Top = Screen.PrimaryScreen.WorkingArea.Bottom + 1000;
            this.Left = Screen.PrimaryScreen.WorkingArea.Width - this.Width;
            this.TopMost = true;
        }

        #endregion

        #region 私有变量

        /// <summary>
        /// The 30-second display time is measured from here, so the slide-in counts toward it.
        /// </summary>
        DateTime _shownTime;
        bool _toShow;
        /// <summary>
        /// Timer direction: false slides in, true slides out; it is set in several places and never
        /// cleared.
        /// </summary>
        bool _toDisappear;
        bool _hide;
        /// <summary>
        /// True when BuildConfigFile created the config, selecting the no-backup text over the
        /// overdue one.
        /// </summary>
        bool _newConfig;
        AndroidDataRestore _dataRestore;
        #endregion

    }
}
