/*
 * Runs a two-step dialog that restores backup data from a temporary folder onto the connected
 * Android device. Step one waits for a device and tracks the device's Connect event through
 * ConnectedEvent, which routes to Connect or DisConnect on the UI thread. Pressing Next switches
 * to the progress panel and runs InitSyncManager, which maps the folder's subfolders to restore
 * plugins and hands them to WebBackupManager.DoSync. The isCancel flag is shared between the
 * Cancel button, disconnects and the progress handlers, which pump messages with
 * Application.DoEvents so clicks are processed while the restore reports progress. Closing the
 * form deletes the temporary folder and detaches the Connect handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using PriviZo.Devices;
using PriviZo.Framework;
using PriviZo.ndUtility;
using PriviZo.ndUtilityPlus;
using PriviZo.Plugin;

namespace PriviZo.Plugin
{
    public class AndroidImportForm : PluginForm
    {
        /// <summary>
        /// Matches the signature of Connect and DisConnect so either can be passed to
        /// Control.Invoke from a non-UI thread.
        /// </summary>
        private delegate void ConnectDelegate(object sender, EventArgs args);

        #region 窗体相关
        private System.ComponentModel.IContainer components;
        private GDIControlLib.Controls.RoundPanel pnl_Step_1;
        private GDIControlLib.Controls.RoundPanel lblStatus;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.PictureBox pic_Phone;
        private GDIControlLib.Controls.RoundPanel pnl_Step_2;
        private System.Windows.Forms.Label lblMain;
        private GDIControlLib.Controls.ProgressBar pgbMain;
        private System.Windows.Forms.Label lblSub;
        private GDIControlLib.Controls.ProgressBar pgbSub;
        private GDIControlLib.Controls.RoundPanel pnlMain;
        private GDIControlLib.Controls.FadeButton nd_btn_Cancel;
        private GDIControlLib.Controls.FadeButton btnNext;
        private System.Windows.Forms.CheckBox chkBackupToWeb;
        private GDIControlLib.Skins.ProgressBarSkin progressBarSkin1;
        private DataTable mdtInfo = null;
        /// <summary>
        /// Set by Cancel during step two and by every DisConnect, read by the progress handlers to
        /// request a stop and after DoSync to decide on success; DoNext resets it before each
        /// import.
        /// </summary>
        private bool isCancel = false;
        #endregion

        private IApplication iapplication = null;
        /// <summary>
        /// Taken from the device service in the constructor and replaced again whenever
        /// IsSameDevice gets past its guard.
        /// </summary>
        private AndroidInterface android = null;
        private ILanguageService _languageService = null;
        private IResource resource = null;
        private IPluginService pluginService = null;

        /// <summary>
        /// Created once in the constructor over tmpFolder and reused; its progress events are
        /// attached only for the length of a DoSync call.
        /// </summary>
        private WebBackupManager manager = null;
        #region 释放资源
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The "#"-prefixed texts are placeholders overwritten with localized strings in the
        /// constructor and DoChangeLanguage; the two step panels are placed side by side here, but
        /// the constructor docks both to Fill so only their visibility decides which one shows.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AndroidImportForm));
            this.pnl_Step_1 = new GDIControlLib.Controls.RoundPanel();
            this.chkBackupToWeb = new System.Windows.Forms.CheckBox();
            this.lblStatus = new GDIControlLib.Controls.RoundPanel();
            this.lblMessage = new System.Windows.Forms.Label();
            this.pic_Phone = new System.Windows.Forms.PictureBox();
            this.pnl_Step_2 = new GDIControlLib.Controls.RoundPanel();
            this.lblMain = new System.Windows.Forms.Label();
            this.pgbMain = new GDIControlLib.Controls.ProgressBar();
            this.progressBarSkin1 = new GDIControlLib.Skins.ProgressBarSkin();
            this.lblSub = new System.Windows.Forms.Label();
            this.pgbSub = new GDIControlLib.Controls.ProgressBar();
            this.pnlMain = new GDIControlLib.Controls.RoundPanel();
            this.nd_btn_Cancel = new GDIControlLib.Controls.FadeButton();
            this.btnNext = new GDIControlLib.Controls.FadeButton();
            this.pnl_Step_1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Phone)).BeginInit();
            this.pnl_Step_2.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnl_Step_1
            // 
            this.pnl_Step_1.BackColor = System.Drawing.Color.Transparent;
            this.pnl_Step_1.Controls.Add(this.chkBackupToWeb);
            this.pnl_Step_1.Controls.Add(this.lblStatus);
            this.pnl_Step_1.Controls.Add(this.lblMessage);
            this.pnl_Step_1.Controls.Add(this.pic_Phone);
            this.pnl_Step_1.Location = new System.Drawing.Point(19, 23);
            this.pnl_Step_1.Margin = new System.Windows.Forms.Padding(0);
            this.pnl_Step_1.Name = "pnl_Step_1";
            this.pnl_Step_1.Size = new System.Drawing.Size(500, 400);
            this.pnl_Step_1.TabIndex = 1;
            // 
            // chkBackupToWeb
            // 
            this.chkBackupToWeb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkBackupToWeb.AutoSize = true;
            this.chkBackupToWeb.Checked = true;
            this.chkBackupToWeb.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBackupToWeb.Location = new System.Drawing.Point(264, 317);
            this.chkBackupToWeb.Name = "chkBackupToWeb";
            this.chkBackupToWeb.Size = new System.Drawing.Size(222, 16);
            this.chkBackupToWeb.TabIndex = 3;
            this.chkBackupToWeb.Text = "#数据导入完成后，同时备份到网络！";
            this.chkBackupToWeb.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkBackupToWeb.UseVisualStyleBackColor = true;
            this.chkBackupToWeb.Visible = false;
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(264, 251);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(47, 12);
            this.lblStatus.TabIndex = 2;
            this.lblStatus.Text = "#未连接";
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMessage.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMessage.Location = new System.Drawing.Point(260, 165);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(180, 58);
            this.lblMessage.TabIndex = 1;
            this.lblMessage.Text = "#请连接您的gphone";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pic_Phone
            // 
            this.pic_Phone.Image = global::PriviZo.Plugin.Properties.Resources.connected;
            this.pic_Phone.Location = new System.Drawing.Point(41, 85);
            this.pic_Phone.Name = "pic_Phone";
            this.pic_Phone.Size = new System.Drawing.Size(166, 248);
            this.pic_Phone.TabIndex = 0;
            this.pic_Phone.TabStop = false;
            // 
            // pnl_Step_2
            // 
            this.pnl_Step_2.BackColor = System.Drawing.Color.Transparent;
            this.pnl_Step_2.Controls.Add(this.lblMain);
            this.pnl_Step_2.Controls.Add(this.pgbMain);
            this.pnl_Step_2.Controls.Add(this.lblSub);
            this.pnl_Step_2.Controls.Add(this.pgbSub);
            this.pnl_Step_2.Location = new System.Drawing.Point(543, 23);
            this.pnl_Step_2.Margin = new System.Windows.Forms.Padding(0);
            this.pnl_Step_2.Name = "pnl_Step_2";
            this.pnl_Step_2.Size = new System.Drawing.Size(500, 400);
            this.pnl_Step_2.TabIndex = 3;
            // 
            // lblMain
            // 
            this.lblMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMain.AutoEllipsis = true;
            this.lblMain.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMain.Location = new System.Drawing.Point(65, 263);
            this.lblMain.Name = "lblMain";
            this.lblMain.Size = new System.Drawing.Size(386, 23);
            this.lblMain.TabIndex = 8;
            this.lblMain.Text = "#总进度...";
            this.lblMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pgbMain
            // 
            this.pgbMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pgbMain.BackColor = System.Drawing.Color.Transparent;
            this.pgbMain.Location = new System.Drawing.Point(65, 289);
            this.pgbMain.Maximum = 100F;
            this.pgbMain.Name = "pgbMain";
            this.pgbMain.Size = new System.Drawing.Size(386, 17);
            this.pgbMain.Skin = this.progressBarSkin1;
            this.pgbMain.TabIndex = 7;
            this.pgbMain.Value = 0F;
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
            // lblSub
            // 
            this.lblSub.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSub.AutoEllipsis = true;
            this.lblSub.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSub.Location = new System.Drawing.Point(67, 188);
            this.lblSub.Name = "lblSub";
            this.lblSub.Size = new System.Drawing.Size(386, 23);
            this.lblSub.TabIndex = 6;
            this.lblSub.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pgbSub
            // 
            this.pgbSub.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pgbSub.BackColor = System.Drawing.Color.Transparent;
            this.pgbSub.Location = new System.Drawing.Point(67, 214);
            this.pgbSub.Maximum = 100F;
            this.pgbSub.Name = "pgbSub";
            this.pgbSub.Size = new System.Drawing.Size(386, 17);
            this.pgbSub.Skin = this.progressBarSkin1;
            this.pgbSub.TabIndex = 5;
            this.pgbSub.Value = 0F;
            // 
            // pnlMain
            // 
            this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMain.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(118)))), ((int)(((byte)(189)))));
            this.pnlMain.BorderWidth = 1;
            this.pnlMain.Controls.Add(this.pnl_Step_1);
            this.pnlMain.Controls.Add(this.pnl_Step_2);
            this.pnlMain.Location = new System.Drawing.Point(5, 52);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Radius = 12;
            this.pnlMain.Size = new System.Drawing.Size(1082, 520);
            this.pnlMain.TabIndex = 4;
            // 
            // nd_btn_Cancel
            // 
            this.nd_btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.nd_btn_Cancel.Location = new System.Drawing.Point(1009, 586);
            this.nd_btn_Cancel.Name = "nd_btn_Cancel";
            this.nd_btn_Cancel.Size = new System.Drawing.Size(75, 25);
            this.nd_btn_Cancel.TabIndex = 9;
            this.nd_btn_Cancel.TabStop = false;
            this.nd_btn_Cancel.Text = "#取消";
            this.nd_btn_Cancel.UseVisualStyleBackColor = false;
            this.nd_btn_Cancel.Click += new System.EventHandler(this.nd_btn_Cancel_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.Location = new System.Drawing.Point(928, 586);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 25);
            this.btnNext.TabIndex = 8;
            this.btnNext.TabStop = false;
            this.btnNext.Text = "#下一步";
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // AndroidImportForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1092, 621);
            this.ControlBox = false;
            this.Controls.Add(this.nd_btn_Cancel);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.pnlMain);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(160, 115);
            this.Name = "AndroidImportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AndroidImportForm_FormClosing);
            this.pnl_Step_1.ResumeLayout(false);
            this.pnl_Step_1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Phone)).EndInit();
            this.pnl_Step_2.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Passes checkSameDevice as false, which makes IsSameDevice return false, so any connected
        /// device enables Next.
        /// </summary>
        private AndroidImportForm(IApplication app, string tmpFolder)
            : this(app, tmpFolder, false)
        {

        }
        /// <summary>
        /// Folder holding the backup to import; its subfolders are renamed and scanned by
        /// InitSyncManager and the whole folder is deleted when the form closes.
        /// </summary>
        private string tmpFolder = string.Empty;
        /// <summary>
        /// 1 shows the connection panel, 2 the progress panel; SwitchViewPanel leaves the panels
        /// unchanged for any other value.
        /// </summary>
        int mintStep = 1;
        /// <summary>
        /// Serial of the device current at construction, compared by IsSameDevice against the
        /// device present later.
        /// </summary>
        string m_exportPhoneSerial = string.Empty;
        bool m_checkSameDevice = false;

        /// <summary>
        /// Resolves services and the current device before any text is set, because the initial
        /// view depends on the connection state and IsSameDevice.
        /// </summary>
        private AndroidImportForm(IApplication app, string tmpFolder, bool checkSameDevice)
        {
            InitializeComponent();

            m_checkSameDevice = checkSameDevice;

            iapplication = app;
            if (iapplication != null)
            {
                resource = iapplication.MainView as IResource;
                _languageService = iapplication.GetService<ILanguageService>();
                IDeviceService deviceService = iapplication.GetService<IDeviceService>();
                android = deviceService.CurrentDevice as AndroidInterface;

                pluginService = iapplication.GetService<IPluginService>();
                m_exportPhoneSerial = android.Serial;
                // Removing before adding keeps at most one subscription of this form's handler on
                // the device.
                this.android.Connect -= new EventHandler(ConnectedEvent);
                this.android.Connect += new EventHandler(ConnectedEvent);
            }
            this.tmpFolder = tmpFolder;
            this.Text = _languageService.GetString("AndroidSyncGuide.Message.ImportToiPhone");//从iPhone导入数据
            this.nd_btn_Cancel.Text = _languageService.GetString("AndroidSyncGuide.Button.Cancel");//取消
            this.btnNext.Text = _languageService.GetString("AndroidSyncGuide.Button.Next");//下一步
            this.chkBackupToWeb.Text = _languageService.GetString("AndroidSyncGuide.CheckBox.BackupToWeb");//数据导入完成后，同时备份到网络！
            // Replaces the designer's client size of 1092 by 621 with 800 by 600.
            this.ClientSize = new Size(800, 600);
            this.pnl_Step_1.Dock = DockStyle.Fill;
            this.pnl_Step_2.Dock = DockStyle.Fill;
            manager = new WebBackupManager(tmpFolder);
            // Next is enabled only for a connected device that IsSameDevice does not match; for
            // example, with checkSameDevice true and an unchanged serial, the disconnected view is
            // shown and Next stays disabled.
            if (android != null && android.IsConnected && !IsSameDevice())
            {
                this.lblMessage.Text = _languageService.GetString("DataTransport.Message.ConnectToAndroid");
                this.lblStatus.Text = _languageService.GetString("AndroidSyncGuide.Message.Connected");
                this.pic_Phone.Image = (Image)resource.GetResource("connected");
            }
            else
            {
                this.lblMessage.Text = _languageService.GetString("AndroidSyncGuide.Message.PleaseConnectAndroid");
                this.lblStatus.Text = _languageService.GetString("AndroidSyncGuide.Message.Disconnect");
                this.pic_Phone.Image = (Image)resource.GetResource("disconnected");
                this.btnNext.Enabled = false;
            }
            SwitchViewPanel();
            SetSkin();
            DoChangeLanguage();
        }
        /// <summary>
        /// 判断是否同一台设备，主要用于修改数据后，判断拔插了同一台设备
        /// </summary>
        /// <returns></returns>
        private bool IsSameDevice()
        {
            // Returns true only when the check is requested, a serial was captured, the device
            // service and an Android device exist, and the serials are equal; any other case
            // returns false.
            if (m_checkSameDevice && iapplication != null && !string.IsNullOrEmpty(m_exportPhoneSerial))
            {
                IDeviceService deviceService = iapplication.GetService<IDeviceService>();
                if (deviceService != null)
                {
                    // Refreshes the android field as a side effect, so later calls see the device
                    // currently reported.
                    android = deviceService.CurrentDevice as AndroidInterface;
                    if (android != null)
                    {
                        return m_exportPhoneSerial == android.Serial;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Runs on every close path, including the Close at the end of InitSyncManager, so the
        /// temporary folder is removed after success, cancel or error.
        /// </summary>
        private void AndroidImportForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            try
            {
                // Any failure while deleting is swallowed so the close itself always goes ahead.
                if (Directory.Exists(tmpFolder))
                {
                    Directory.Delete(tmpFolder, true);
                }
            }
            catch (Exception)
            {
            }
            // Detaching stops the device from calling into this form after it is closed and
            // disposed.
            if (android != null)
            {
                android.Connect -= new EventHandler(ConnectedEvent);
            }
        }

        /// <summary>
        /// Applies skin images only when the main view supplied a resource provider; both buttons
        /// share the same three state images.
        /// </summary>
        private void SetSkin()
        {
            if (this.resource != null)
            {
                SetSkin(this.resource);
                this.Icon = this.resource.GetIcon("icon_Backup");
                this.btnNext.ImageMouseDown = this.resource.GetResource<Image>("btn_common_down");
                this.btnNext.ImageMouseHover = this.resource.GetResource<Image>("btn_common_hover");
                this.btnNext.ImageMouseLeave = this.resource.GetResource<Image>("btn_common_leave");

                this.nd_btn_Cancel.ImageMouseDown = this.resource.GetResource<Image>("btn_common_down");
                this.nd_btn_Cancel.ImageMouseHover = this.resource.GetResource<Image>("btn_common_hover");
                this.nd_btn_Cancel.ImageMouseLeave = this.resource.GetResource<Image>("btn_common_leave");
            }
        }


        /// <summary>
        /// Called last in the constructor, so the Cancel button ends up with the
        /// Common.Button.Cancel text rather than the one set earlier.
        /// </summary>
        protected override void DoChangeLanguage()
        {
            base.DoChangeLanguage();
            this.Text = _languageService.GetString("AndroidSyncGuide.Message.ImportToiPhone"); //"从iPhone导入";
            this.btnNext.Text = _languageService.GetString("AndroidSyncGuide.Button.Next");  //"下一步(N)";
            this.nd_btn_Cancel.Text = _languageService.GetString("Common.Button.Cancel");
        }

        public static DialogResult ShowDialog(IApplication iapplication, string tmpFolder)
        {
            return ShowDialog(iapplication, tmpFolder, false);
        }

        /// <summary>
        /// Shows the form modally and disposes it when it closes; the result is OK only when an
        /// import finished without cancellation, and Cancel when the user cancels in step one.
        /// </summary>
        public static DialogResult ShowDialog(IApplication iapplication, string tmpFolder, bool checkSameDevice)
        {
            AndroidImportForm form = new AndroidImportForm(iapplication, tmpFolder, checkSameDevice);


            DialogResult result = form.ShowDialog();
            form.Dispose();
            return result;
        }

        /// <summary>
        /// When called during step two, SwitchViewPanel disables Next again, so a device plugged
        /// back in mid-import cannot start a second run.
        /// </summary>
        private void Connect(object sender, EventArgs args)
        {
            if (!IsSameDevice())
            {
                this.lblMessage.Text = _languageService.GetString("DataTransport.Message.ConnectToAndroid");
                this.lblStatus.Text = _languageService.GetString("AndroidSyncGuide.Message.Connected");
                this.pic_Phone.Image = (Image)resource.GetResource("connected");
                this.btnNext.Enabled = true;
                SwitchViewPanel();
            }
        }

        /// <summary>
        /// Updates the view only for a device IsSameDevice does not match, but sets isCancel on
        /// every disconnect, so a running import is stopped at its next progress report.
        /// </summary>
        private void DisConnect(object sender, EventArgs args)
        {
            if (!IsSameDevice())
            {
                this.btnNext.Enabled = false;
                this.lblMessage.Text = _languageService.GetString("AndroidSyncGuide.Message.PleaseConnectAndroid");
                this.lblStatus.Text = _languageService.GetString("AndroidSyncGuide.Message.Disconnect");
                this.pic_Phone.Image = (Image)resource.GetResource("disconnected");
            }
            if (!isCancel)
            {
                isCancel = true;
            }
        }

        /// <summary>
        /// One event serves both connect and disconnect; the branch is chosen by IsConnected when
        /// the handler runs, and Invoke blocks the raising thread until the UI update finishes.
        /// </summary>
        private void ConnectedEvent(object sender, EventArgs args)
        {
            if (android.IsConnected)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new ConnectDelegate(Connect), new object[] { sender, args });
                }
                else
                {
                    Connect(sender, args);
                }
            }
            else
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new ConnectDelegate(DisConnect), new object[] { sender, args });
                }
                else
                {
                    DisConnect(sender, args);
                }
            }
        }

        /// <summary>
        /// Treats every call as a disconnect, marshalling to the UI thread the same way
        /// ConnectedEvent does.
        /// </summary>
        private void AndroidDisConnectedEvent(object sender, EventArgs args)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ConnectDelegate(DisConnect), new object[] { sender, args });
            }
            else
            {
                DisConnect(sender, args);
            }
        }


        /// <summary>
        /// Reports the current part of the restore as a percentage.
        /// </summary>
        private void manager_SyncSubProgress(object sender, ProgressEventArgs e)
        {
            if (isCancel)
            {
                this.lblSub.Text = _languageService.GetString("AndroidSyncGuide.Message.CancelImport");
                // Setting e.Cancel asks the manager to stop, and the label shows the cancelling
                // message instead of progress.
                e.Cancel = true;
            }
            else
            {
                this.pgbSub.Maximum = 100;
                // A Total of 0 is replaced by 1 to avoid dividing by zero; for example, Step 3 of
                // Total 4 gives 75.
                this.pgbSub.Value = 100 * e.Step / (e.Total == 0 ? 1 : e.Total);
                this.lblSub.Text = e.Text;
            }
            // Pumps pending messages so repaints and a Cancel click are handled while the restore
            // runs.
            Application.DoEvents();
        }
        /// <summary>
        /// Reports overall progress the same way as the sub handler, then checks both cancellation
        /// and the device connection.
        /// </summary>
        private void manager_SyncMainProgress(object sender, ProgressEventArgs e)
        {
            this.pgbMain.Maximum = 100;
            this.pgbMain.Value = 100 * e.Step / (e.Total == 0 ? 1 : e.Total);
            this.lblMain.Text = e.Text;
            Application.DoEvents();
            // Checked after DoEvents, so a Cancel click handled during that call takes effect in
            // this same report.
            if (isCancel)
            {
                e.Cancel = true;
            }
            //如果断开，则自动结束整个导入过程;不关闭窗体
            if (!this.android.IsConnected)
            {
                e.Cancel = true;
                System.Windows.Forms.MessageBox.Show(_languageService.GetString("AndroidSyncGuide.Message.ImportDataBreak"),
                    _languageService.GetString("AndroidSyncGuide.Message.Info"),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Information);
            }

        }

        /// <summary>
        /// Called from the constructor, Connect and btnNext_Click to show the panel for mintStep.
        /// </summary>
        private void SwitchViewPanel()
        {
            switch (mintStep)
            {
                default:
                    {
                        break;
                    }

                case 1:
                    {
                        this.pnl_Step_1.Visible = true;
                        this.pnl_Step_2.Visible = false;
                        break;
                    }
                case 2:
                    {
                        // Disables Next on entering step two so the import cannot be started
                        // twice.
                        this.btnNext.Enabled = false;

                        this.pnl_Step_1.Visible = false;
                        this.pnl_Step_2.Visible = true;
                        break;
                    }
            }
        }


        /// <summary>
        /// 和Android同步
        /// </summary>
        private void InitSyncManager()
        {
            // Builds the restore request from the temporary folder, runs it, and always closes the
            // form afterwards; any exception is reported with one generic error message.
            try
            {
                // Keeps only plugins that derive from PluginBase, support the device's platform
                // and implement IRestore.
                IPlugin[] plugins = pluginService.GetAllPlugin();
                List<IRestore> listRestore = new List<IRestore>();
                IRestore iRestore = null;
                foreach (IPlugin plugin in plugins)
                {
                    if (plugin is PluginBase && (plugin as PluginBase).SupportPlatform(android.Platform))
                    {
                        iRestore = plugin as IRestore;
                        if (iRestore != null)
                        {
                            listRestore.Add(iRestore);
                        }
                    }
                }

                // Records the device's identity, the current time and the source folder for the
                // restore.
                RestoreInfo restoreInfo = new RestoreInfo(android.Serial, android.DeviceName, android.Version, DateTime.Now, tmpFolder);

                {
                    //移动文件夹，去掉开头的“Item”
                    //路径示例：光盘驱动器 (D:)\Android Rom\Android abc\2011-11-29 23.32.46 _ HTC_Hero ^ 1.6\Android\Rom\Item  Contact
                    Dictionary<string, IRestore> pairs = new Dictionary<string, IRestore>();
                    try
                    {
                        // An exception ends this renaming pass early and is swallowed; the second
                        // pass trims names again, so folders left unrenamed are still recognized.
                        string[] folders = Directory.GetDirectories(tmpFolder);
                        string newFolder;
                        foreach (string folder in folders)
                        {
                            // TrimStart strips any leading run of the characters 'I','t','e','m'
                            // rather than the literal prefix, so a folder named "Itemmodem"
                            // becomes "odem"; the same rule must hold in the second pass below so
                            // both passes agree on names.
                            newFolder = Path.GetDirectoryName(folder) + "\\" + Path.GetFileName(folder).TrimStart("Item".ToCharArray());
                            Directory.Move(folder, newFolder);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    //generate restore info items and plugin pairs.
                    #region
                    string[] itemFolders = Directory.GetDirectories(tmpFolder);
                    string folderName;
                    // Rebuilds the list after renaming, since the first pass changed the folder
                    // names.
                    foreach (string folder in itemFolders)
                    {
                        folderName = Path.GetFileName(folder).TrimStart("Item".ToCharArray());
                        // Only five folder names are recognized and every other folder is ignored;
                        // each case takes the first plugin whose RestoreName matches, with the
                        // Contact folder mapped to the plugin named AddressBook2.
                        switch (folderName)//restoreKind
                        {
                            case "Contact":
                                foreach (IRestore restore in listRestore)
                                {
                                    if (restore.RestoreName == "AddressBook2")
                                    {
                                        // Items are created already checked and keep the plugin's
                                        // RestoreIndex.
                                        RestoreItem restoreItem = new RestoreItem(restoreInfo, restore.RestoreName, restore.RestoreText, restore.RestoreType, restore.RestoreKind);
                                        restoreItem.IsCheck = true;
                                        restoreItem.RestoreIndex = restore.RestoreIndex;
                                        restoreInfo.RestoreItems.Add(restoreItem);
                                        //处理Hashtable
                                        if (!pairs.ContainsKey(restore.RestoreName))
                                        {
                                            pairs.Add(restore.RestoreName, restore);
                                        }
                                        // Ends only the plugin search; the outer break then leaves
                                        // the switch.
                                        break;
                                    }
                                }
                                break;
                            case "SMS":
                                foreach (IRestore restore in listRestore)
                                {
                                    if (restore.RestoreName == "SMS")
                                    {
                                        RestoreItem restoreItem = new RestoreItem(restoreInfo, restore.RestoreName, restore.RestoreText, restore.RestoreType, restore.RestoreKind);
                                        restoreItem.IsCheck = true;
                                        restoreItem.RestoreIndex = restore.RestoreIndex;
                                        restoreInfo.RestoreItems.Add(restoreItem);
                                        //处理Hashtable
                                        if (!pairs.ContainsKey(restore.RestoreName))
                                        {
                                            pairs.Add(restore.RestoreName, restore);
                                        }
                                        break;
                                    }
                                }
                                break;
                            case "CallHistory":
                                foreach (IRestore restore in listRestore)
                                {
                                    if (restore.RestoreName == "CallHistory")
                                    {
                                        RestoreItem restoreItem = new RestoreItem(restoreInfo, restore.RestoreName, restore.RestoreText, restore.RestoreType, restore.RestoreKind);
                                        restoreItem.IsCheck = true;
                                        restoreItem.RestoreIndex = restore.RestoreIndex;
                                        restoreInfo.RestoreItems.Add(restoreItem);
                                        //处理Hashtable
                                        if (!pairs.ContainsKey(restore.RestoreName))
                                        {
                                            pairs.Add(restore.RestoreName, restore);
                                        }
                                        break;
                                    }
                                }
                                break;
                            case "Calendar":
                                foreach (IRestore restore in listRestore)
                                {
                                    if (restore.RestoreName == "Calendar")
                                    {
                                        RestoreItem restoreItem = new RestoreItem(restoreInfo, restore.RestoreName, restore.RestoreText, restore.RestoreType, restore.RestoreKind);
                                        restoreItem.IsCheck = true;
                                        restoreItem.RestoreIndex = restore.RestoreIndex;
                                        restoreInfo.RestoreItems.Add(restoreItem);
                                        //处理Hashtable
                                        if (!pairs.ContainsKey(restore.RestoreName))
                                        {
                                            pairs.Add(restore.RestoreName, restore);
                                        }
                                        break;
                                    }
                                }
                                break;
                            case "Notes":
                                foreach (IRestore restore in listRestore)
                                {
                                    if (restore.RestoreName == "Notes")
                                    {
                                        RestoreItem restoreItem = new RestoreItem(restoreInfo, restore.RestoreName, restore.RestoreText, restore.RestoreType, restore.RestoreKind);
                                        restoreItem.IsCheck = true;
                                        restoreItem.RestoreIndex = restore.RestoreIndex;
                                        restoreInfo.RestoreItems.Add(restoreItem);
                                        //处理Hashtable
                                        if (!pairs.ContainsKey(restore.RestoreName))
                                        {
                                            pairs.Add(restore.RestoreName, restore);
                                        }
                                        break;
                                    }
                                }
                                break;
                        }
                    }
                    #endregion
                    // Handlers are attached just for this call and removed right after, so reusing
                    // the same manager never adds them twice.
                    manager.SyncMainProgress += new EventHandler<ProgressEventArgs>(manager_SyncMainProgress);
                    manager.SyncSubProgress += new EventHandler<ProgressEventArgs>(manager_SyncSubProgress);
                    manager.DoSync(BackupType.Restore, this._languageService, restoreInfo, pairs);
                    manager.SyncMainProgress -= new EventHandler<ProgressEventArgs>(manager_SyncMainProgress);
                    manager.SyncSubProgress -= new EventHandler<ProgressEventArgs>(manager_SyncSubProgress);
                    // A cancel by the user or by a disconnect, which sets isCancel in DisConnect,
                    // skips the success message and leaves DialogResult unset.
                    if (!isCancel)
                    {
                        System.Windows.Forms.MessageBox.Show(_languageService.GetString("DataTransport.Message.ImportSuccess"),
                            _languageService.GetString("AndroidSyncGuide.Message.Info"),
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Information);
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    }
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(_languageService.GetString("DataTransport.Message.ImportError"),
                    _languageService.GetString("AndroidSyncGuide.Message.Info"),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Information);
            }
            finally
            {
                // Closes the form after every attempt, which triggers the FormClosing cleanup of
                // the temporary folder.
                this.Close();
            }
        }

        /// <summary>
        /// 还原
        /// </summary>
        private void DoNext()
        {
            // Stops without importing when the device is gone by the time Next is handled.
            if (android == null || !android.IsConnected)
            {
                return;
            }
            // Clears a flag left by an earlier disconnect in step one so it does not abort the new
            // import at its first progress report.
            isCancel = false;
            InitSyncManager();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // Switching the panel first shows the progress view and disables Next before the
            // import starts inside this click handler.
            mintStep = 2;
            SwitchViewPanel();
            DoNext();
        }


        private void nd_btn_Cancel_Click(object sender, EventArgs e)
        {
            // During step two Cancel only requests a stop, which takes effect at the next progress
            // report, and is disabled so it is not pressed again; in step one it closes the dialog
            // with Cancel.
            if (mintStep == 2)
            {
                this.nd_btn_Cancel.Enabled = false;
                isCancel = true;
            }
            else
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Close();
            }
        }
    }
}
