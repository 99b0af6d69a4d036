/*
 * A Windows Forms plugin dialog that backs up chosen phone data to a web service and restores
 * backups picked on a web page shown in an embedded browser. The constructor wires device
 * connection events, and InitControl prepares the checked list, tables and browser handlers. Every
 * browser navigation passes through HandleUrl, which reads an "action" query value: "create" shows
 * the local backup view, "restore" and "restoreItem" download, unzip and open the import dialog,
 * and "upload" posts the last backup. The backup button runs InitSyncManager, which syncs into a
 * timestamped temp folder, zips each item with the password, then zips everything beside an XML
 * descriptor. ZipBackupFiles sets mstrZipFile and mstrXmlFile, and UploadBackFiles reads them, so
 * it must run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PriviZo.Devices;
using PriviZo.Framework;
using System.IO;
using PriviZo.ndUtility;
using PriviZo.ndUtilityPlus;
using System.Data;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.Security.Cryptography;

namespace PriviZo.Plugin
{
    public partial class WebBackupForm : PluginForm
    {
        /// <summary>
        /// Replaced by the device IMEI in InitControl. Used as a key in the backup page URL and
        /// passed to ExistCanBackup in DoCreate.
        /// </summary>
        private string mobileKey = "<mobile-key>";
        /// <summary>
        /// Appended to the user name before hashing in GetSign. This yields the "sign" value added
        /// to both upload and download URLs.
        /// </summary>
        private string encryptKey = "<encrypt-key>";
        private IApplication application = null;
        private ILanguageService _languageService = null;
        private IPluginService pluginService = null;
        /// <summary>
        /// Set in the constructor by casting the current device to AndroidInterface. The
        /// constructor dereferences it at once, so the current device must be of that type when the
        /// form is built.
        /// </summary>
        private AndroidInterface adb = null;
        private AndroidDataRestore dataRestore = null;
        /// <summary>
        /// Gets the same nine columns that CreateXML gives its "backupinfo" table.
        /// </summary>
        private DataTable packageInfo = new DataTable("packageinfo");
        /// <summary>
        /// Folder paths read from the per-device Backup.Info file. LoadBackupInfo drops any whose
        /// folder no longer holds a Restore.Info file.
        /// </summary>
        private List<string> BackupInfo = new List<string>();
        private WebBackupManager manager = null;
        private bool isSkip = false;
        /// <summary>
        /// Set by DisConnect, by btnCancel_Click and by manager_SyncMainProgress when the progress
        /// window asks to cancel. InitSyncManager clears it before syncing and reads it afterwards
        /// to decide whether to zip and show the web page.
        /// </summary>
        private bool isCancel = false;
        /// <summary>
        /// Empty until InitSyncManager gives it a timestamped folder. OnFormClosing deletes this
        /// folder recursively when it exists.
        /// </summary>
        private string tmpFolder = "";
        /// <summary>
        /// Created in InitControl with string "key" and "value" columns.
        /// </summary>
        private DataTable mdtInfo = null;
        /// <summary>
        /// Path of the XML descriptor written by ZipBackupFiles. It is the first file that
        /// UploadBackFiles posts.
        /// </summary>
        private string mstrXmlFile = string.Empty;
        /// <summary>
        /// Path of the outer backup archive written by ZipBackupFiles. It is the second file that
        /// UploadBackFiles posts.
        /// </summary>
        private string mstrZipFile = string.Empty;
        
        /// <summary>
        /// One progress window shared by backup, upload and restore. Its isCancel and isSkip flags
        /// are polled and reset by the sync progress handlers, and OnFormClosing closes it.
        /// </summary>
        private WebProgressForm frmWebProgress = null;
        /// <summary>
        /// Asked in DoCreate whether this device may create another backup.
        /// </summary>
        internal PriviZo.Plugin.webBackup.ResBackupService resService = new PriviZo.Plugin.webBackup.ResBackupService();

        /// <summary>
        /// InitializeComponent must run first so the controls exist. InitControl runs last because
        /// it reads adb.IMEI and needs the language service and the device.
        /// </summary>
        public WebBackupForm(IApplication application, AndroidDataRestore dataRestore)
        {
            InitializeComponent();
            this.application = application;
            this.adb = application.GetService<IDeviceService>().CurrentDevice as AndroidInterface;
            this._languageService = application.GetService<ILanguageService>();
            this.pluginService = application.GetService<IPluginService>();
            this.dataRestore = dataRestore;
            // The manager receives tmpFolder while it is still the empty string. InitSyncManager
            // later passes the real folder to it through RestoreInfo.
            this.manager = new WebBackupManager(tmpFolder);
            // Removing the handler before adding it keeps this form subscribed at most once. The
            // handler is attached before Initialize is called on the device.
            this.adb.Connect -= new EventHandler(ConnectedEvent);
            this.adb.Connect += new EventHandler(ConnectedEvent);
            this.adb.Initialize();
            this.frmWebProgress = new WebProgressForm(dataRestore);
            // Starts with no pending cancel request.
            this.isCancel = false;
            this.InitControl();
        }
        #region 设置控件
        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitControl()
        {
            #region ListView属性

            // Clearing first leaves exactly two columns, at indexes 0 and 1, which
            // DoChangeLanguage later indexes by position.
            lvwDefault.Columns.Clear();
            lvwDefault.View = View.Details;
            lvwDefault.GridLines = true;
            lvwDefault.FullRowSelect = true;
            lvwDefault.HideSelection = false;
            lvwDefault.MultiSelect = true;
            lvwDefault.LabelEdit = false;
            // Check boxes decide the backup set, because InitSyncManager reads only CheckedItems.
            lvwDefault.CheckBoxes = true;

            // The first column takes the list width minus 180, and the type column is 150 wide. At
            // the designer width of 690 the first column is 510 wide.
            lvwDefault.Columns.Add("#备份选项", lvwDefault.Width - 180);
            lvwDefault.Columns.Add("#类型", 150);

            // The group keys "sys", "d3" and "other" are looked up later by key in
            // DoChangeLanguage and LoadDefault, so these groups must be added first.
            lvwDefault.Groups.Add("sys", "#系统");
            lvwDefault.Groups.Add("d3", "#第三方");
            lvwDefault.Groups.Add("other", "#其他");

            // Same schema as the "backupinfo" table that CreateXML writes and RestoreAll reads
            // back.
            packageInfo.Columns.Add("device", typeof(System.String));
            packageInfo.Columns.Add("serial", typeof(System.String));
            packageInfo.Columns.Add("version", typeof(System.String));
            packageInfo.Columns.Add("date", typeof(System.DateTime));
            packageInfo.Columns.Add("description", typeof(System.String));
            packageInfo.Columns.Add("size", typeof(System.Int64));
            packageInfo.Columns.Add("token", typeof(System.Int16));
            packageInfo.Columns.Add("user", typeof(System.String));
            packageInfo.Columns.Add("itemcount", typeof(System.Int32));
            mdtInfo = new DataTable();
            mdtInfo.Columns.Add("key", Type.GetType("System.String"));
            mdtInfo.Columns.Add("value", Type.GetType("System.String"));

            #endregion

            // From here on, mobileKey is the device IMEI rather than its initial value.
            this.mobileKey = this.adb.IMEI;
            // Every navigation is routed to HandleUrl, which can cancel it.
            this.webContainer.Navigating += new WebBrowserNavigatingEventHandler(webContainer_Navigating);
            this.webContainer.NewWindow += new System.ComponentModel.CancelEventHandler(webContainer_NewWindow);
            // After each page load the script error handler is attached, and the first page may
            // trigger an action.
            this.webContainer.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webContainer_DocumentCompleted);
            // SetSkin and DoChangeLanguage run after the columns and groups exist, because
            // DoChangeLanguage renames them. LoadDefault then adds the four default items.
            this.SetSkin();
            this.DoChangeLanguage();
            this.LoadBackupInfo();
            this.LoadDefault();
            
        }
        /// <summary>
        /// The browser only opens on show when isShowWebPage is already true. The URL is filled
        /// with the IMEI, the platform string and the current tick count, so each request carries a
        /// distinct value.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            //加载页面
            if (this.isShowWebPage)
            {
                SwitchView(true);
                webContainer.Navigate(string.Format(WebUrl.backupUrlKey,
                    mobileKey, this.GetPlatFormString(), DateTime.Now.Ticks));
            }

        }

        /// <summary>
        /// Deletes the temp backup tree, closes the shared progress window and unsubscribes from
        /// the device. Any failure is swallowed, so closing always goes on to the base class.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // While tmpFolder is still empty, Directory.Exists returns false and nothing is
                // deleted.
                if (Directory.Exists(tmpFolder))
                {
                    Directory.Delete(tmpFolder, true);
                }
                if (this.frmWebProgress != null && !this.frmWebProgress.IsDisposed)
                {
                    this.frmWebProgress.Close();
                }
                this.adb.Connect -= new EventHandler(ConnectedEvent);
            }
            catch { }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// The device may raise this event off the UI thread. It is marshalled with Invoke to
        /// Connect or DisConnect, chosen by adb.IsConnected at the time the event fires.
        /// </summary>
        private void ConnectedEvent(object sender, EventArgs args)
        {
            if (adb.IsConnected)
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

        private void Connect(object sender, EventArgs args)
        {
            btn_Ok.Enabled = true;
        }

        /// <summary>
        /// Disables backup and warns only when the form is visible. It also sets isCancel, so a
        /// sync that ends after the link broke is neither zipped nor followed by the web view.
        /// </summary>
        private void DisConnect(object sender, EventArgs args)
        {
            btn_Ok.Enabled = false;
            if (this.Visible)
                MessageBox.Show(_languageService.GetString("Main.Message.LinkBreak"), this._languageService.GetString("Common.Message.Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            if (!isCancel) isCancel = true;
        }

        /// <summary>
        /// Has the EventHandler signature, so Connect and DisConnect can be passed to
        /// Control.Invoke with the original sender and args.
        /// </summary>
        private delegate void ConnectDelegate(object sender, EventArgs args);

        /// <summary>
        /// Skinning only happens when the main view implements IResource. Otherwise the designer
        /// look stays.
        /// </summary>
        private void SetSkin()
        {

            IResource resource = application.MainView as IResource;
            if (resource != null)
            {
                // Applies the base skin before the button images are set.
                base.SetSkin(resource);
                this.Icon = resource.GetIcon("icon_Backup");
                //--刷新按钮
                this.btn_exit.ImageMouseDown = resource.GetResource<Image>("btn_common_down");
                this.btn_exit.ImageMouseHover = resource.GetResource<Image>("btn_common_hover");
                this.btn_exit.ImageMouseLeave = resource.GetResource<Image>("btn_common_leave");

                this.btnSelectAll.ImageMouseDown = resource.GetResource<Image>("btn_common_down");
                this.btnSelectAll.ImageMouseHover = resource.GetResource<Image>("btn_common_hover");
                // The three selection buttons get no mouse-leave image, unlike the backup and exit
                // buttons.
                this.btnSelectAll.ImageMouseLeave = null;

                this.btnSelectNo.ImageMouseDown = resource.GetResource<Image>("btn_common_down");
                this.btnSelectNo.ImageMouseHover = resource.GetResource<Image>("btn_common_hover");
                this.btnSelectNo.ImageMouseLeave = null;

                this.btnSelectInv.ImageMouseDown = resource.GetResource<Image>("btn_common_down");
                this.btnSelectInv.ImageMouseHover = resource.GetResource<Image>("btn_common_hover");
                this.btnSelectInv.ImageMouseLeave = null;

                this.btn_Ok.ImageMouseDown = resource.GetResource<Image>("btn_common_down");
                this.btn_Ok.ImageMouseHover = resource.GetResource<Image>("btn_common_hover");
                this.btn_Ok.ImageMouseLeave = resource.GetResource<Image>("btn_common_leave");
            }
        }

        /// <summary>
        /// Swaps the "#" placeholder texts from the designer for localized strings. It relies on
        /// InitControl having created both list columns and all three groups.
        /// </summary>
        protected override void DoChangeLanguage()
        {
            this.Text = _languageService.GetString("WebBackup.Text");
            this.lblCommBackup.Text = _languageService.GetString("Backup.Lable.Normal");
            this.btnSelectAll.Text = _languageService.GetString("Common.Button.SelectAll");
            this.btnSelectNo.Text = _languageService.GetString("Common.Button.SelectNone");
            this.btnSelectInv.Text = _languageService.GetString("Common.Button.ReSelect");

            this.lblPwd.Text = _languageService.GetString("WebBackup.Label.InputPwd");
            this.lblPwdCheck.Text = _languageService.GetString("WebBackup.Label.CheckPwd");
            this.lblMemo.Text = _languageService.GetString("Backup.Label.Memo");
            // lblInfo stays hidden, as the designer set it, but its text is still localized.
            lblInfo.Text = _languageService.GetString("Backup.Label.BackupMax");

            this.btn_Ok.Text = _languageService.GetString("Common.Button.Backup");
            this.btn_exit.Text = _languageService.GetString("Common.Button.Exit");
            //---
            this.lvwDefault.Columns[0].Text = _languageService.GetString("Backup.Columns.BackupItem");
            this.lvwDefault.Columns[1].Text = _languageService.GetString("Common.Columns.Type");
            this.lvwDefault.Groups["sys"].Header = _languageService.GetString("Backup.Group.Sys");
            this.lvwDefault.Groups["d3"].Header = _languageService.GetString("Backup.Group.D3");
            this.lvwDefault.Groups["other"].Header = _languageService.GetString("Common.Button.Other");

        }
        #endregion

        /// <summary>
        /// When true, OnShown opens the web page, and a finished backup is uploaded at once instead
        /// of reloading the page. HandleUrl sets it after the first "upload" action.
        /// </summary>
        internal bool isShowWebPage = false;

        internal bool isBackup = false;

        /// <summary>
        /// Only URLs with a path or query reach HandleUrl. Its result becomes e.Cancel, so a link
        /// such as "...?action=create" is handled in the form and never loaded.
        /// </summary>
        private void webContainer_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (e.Url != null && !string.IsNullOrEmpty(e.Url.PathAndQuery))
            {
                string strUrl = e.Url.ToString();
                e.Cancel = HandleUrl(strUrl);
            }
        }

        /// <summary>
        /// This event does not carry the target URL, so the href of the focused element is read
        /// instead. Any failure leaves strUrl empty, and the new window is then allowed.
        /// </summary>
        private void webContainer_NewWindow(object sender, CancelEventArgs e)
        {
            string strUrl = string.Empty;
            try
            {
                strUrl = ((WebBrowser)sender).Document.ActiveElement.GetAttribute(
                     "href");
            }
            catch
            {
            }
            if (!string.IsNullOrEmpty(strUrl))
            {
                e.Cancel = HandleUrl(strUrl);
            }
        }
        /// <summary>
        /// Removing the error handler before adding it keeps one subscription per document window.
        /// </summary>
        private void webContainer_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (webContainer.Document != null)
            {
                webContainer.Document.Window.Error -= new HtmlElementErrorEventHandler(Window_Error);
                webContainer.Document.Window.Error += new HtmlElementErrorEventHandler(Window_Error);
                // Before the page has been shown, the loaded page URL itself is handled. An
                // "action=upload" URL reached this way starts the upload.
                if (!isShowWebPage)
                {
                    //初始进入,手机直接读取数据.
                    HandleUrl(webContainer.Document.Url.ToString());
                }
            }
        }

        /// <summary>
        /// Marking the error handled keeps script errors from interrupting the user.
        /// </summary>
        private void Window_Error(object sender, HtmlElementErrorEventArgs e)
        {
            e.Handled = true;
        }

        private bool HandleUrl(string strUrl)
        {
            bool handle = false;
            string query = GetQuery(strUrl);
            if (!string.IsNullOrEmpty(query))
            {
                string baseUrl = GetBaseUrl(strUrl);
                // The leading "?" is trimmed so that a first parameter named "action" still
                // matches.
                string strAction = GetValue(query.TrimStart('?'), "action", '&');
                switch (strAction)
                {
                    /*创建备份*/
                    case "create":
                        {
                            DoCreate();
                            handle = true;
                        }
                        break;
                    /*一键恢复*/
                    case "restore":
                        {
                            // Cancelling the confirmation still returns true, so the navigation is
                            // cancelled and nothing is restored.
                            if (MessageBox.Show(_languageService.GetString("WebBackup.Message.IsRestore"), _languageService.GetString("Common.Message.Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1) == DialogResult.Cancel)
                            {
                                return true;
                            }
                            // These values are read from the query with its leading "?" kept.
                            string url = GetValue(query, "url", '&');
                            string urlInfo = GetValue(query, "infourl", '&');
                            RestoreAll(baseUrl, urlInfo, url);
                            handle = true;
                        }
                        break;
                    case "restoreItem":
                        {
                            if (MessageBox.Show(_languageService.GetString("WebBackup.Message.IsRestore"), _languageService.GetString("Common.Message.Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1) == DialogResult.Cancel)
                            {
                                return true;
                            }
                            string url = GetValue(query, "url", '&');
                            string zipName = GetValue(query, "zipName", '&');
                            // GetDownloadUrl adds the session and sign to the item URL.
                            string downloadUrl = GetDownloadUrl(baseUrl, url);
                            // Backslashes become slashes before the file name is taken, so a
                            // zipName of "dir\\item.zip" is saved as "item.zip" in the temp
                            // folder.
                            string zipFile = Path.Combine(Common.GetPcSuiteTemp(), Path.GetFileName(zipName.Replace('\\', '/')));
                            string device = GetValue(query, "device", '&');
                            // The flags arrive as integers: "0" gives false and any other number
                            // gives true. An empty or non-numeric value makes Convert.ToInt32
                            // throw a FormatException.
                            bool crossPhone = Convert.ToBoolean(Convert.ToInt32(GetValue(query, "crossPhone", '&').Trim()));
                            bool crossVersion = Convert.ToBoolean(Convert.ToInt32(GetValue(query, "crossVersion", '&').Trim()));
                            DownloadBackupItem(downloadUrl, zipFile, device, crossPhone, crossVersion);
                            handle = true;
                        }
                        break;
                    /*上传备份*/
                    case "upload":
                        // The upload runs only once, while the web page is not yet the active
                        // view. After it, isShowWebPage is true, and handle stays false, so the
                        // navigation continues.
                        if (!this.isShowWebPage)
                        {
                            string sessionid = GetValue(query, "sessionid", '&');
                            UploadBackFiles(sessionid);
                            this.isShowWebPage = true;
                        }
                        break;
                }
            }
            return handle;
        }
        /// <summary>
        /// Returns everything from the first "?" on, with the "?" included. For "x?a=1" it returns
        /// "?a=1". With no "?" it returns an empty string.
        /// </summary>
        private string GetQuery(string strUrl)
        {
            string query = string.Empty;
            int index = -1;
            if (!string.IsNullOrEmpty(strUrl))
            {
                if ((index = strUrl.IndexOf("?")) != -1)
                {
                    query = strUrl.Substring(index);
                }
            }
            return query;
        }
        private string GetBaseUrl(string strUrl)
        {
            string baseUrl = string.Empty;
            int index = -1;
            if (!string.IsNullOrEmpty(strUrl))
            {
                if ((index = strUrl.IndexOf("?")) != -1)
                {
                    baseUrl = strUrl.Substring(0, index + 1);
                    if (!baseUrl.EndsWith("/"))
                    {
                        baseUrl = baseUrl.Substring(0, baseUrl.LastIndexOf("/") + 1);
                    }
                }
            }
            return baseUrl;
        }

        #region 创建备份
        /// <summary>
        /// 创建备份
        /// </summary>
        private void DoCreate()
        {
            // When the service allows a new backup, the browser is hidden so the local list and
            // password fields show. Otherwise the "space full" message is shown.
            if (this.resService.ExistCanBackup(mobileKey))
            {
                SwitchView(false);
                return;
            }
            else
            {
                MessageBox.Show(this._languageService.GetString("WebBackup.Message.SpaceFull"),
                    this._languageService.GetString("Common.Message.Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// webContainer fills pnlMain, so bringing it to the front covers the list and fields. The
        /// backup button is hidden whenever the browser is shown.
        /// </summary>
        private void SwitchView(bool showWeb)
        {
            if (showWeb)
            {
                webContainer.Visible = true;
                webContainer.BringToFront();
                btn_Ok.Visible = false;
            }
            else
            {
                webContainer.SendToBack();
                webContainer.Visible = false;
                btn_Ok.Visible = true;
            }
        }

        /// <summary>
        /// Item names must equal an IRestore.RestoreName, because InitSyncManager matches checked
        /// items to plugins by that name. All items start checked.
        /// </summary>
        private void LoadDefault()
        {
            ListViewItem item = null;
            item = lvwDefault.Items.Add("AddressBook2", this._languageService.GetString("Backup.Item.Address"), "");
            item.SubItems.Add(string.Empty);
            item.Group = this.lvwDefault.Groups["sys"];
            item = lvwDefault.Items.Add("SMS", this._languageService.GetString("Backup.Item.SMS"), "");
            item.SubItems.Add(string.Empty);
            item.Group = this.lvwDefault.Groups["sys"];
            item = lvwDefault.Items.Add("CallHistory", this._languageService.GetString("Backup.Item.CallHistory"), "");
            item.SubItems.Add(string.Empty);
            item.Group = this.lvwDefault.Groups["sys"];
            item = lvwDefault.Items.Add("Calendar", this._languageService.GetString("Backup.Item.Calendar"), "");
            item.SubItems.Add(string.Empty);
            item.Group = this.lvwDefault.Groups["sys"];
            foreach (ListViewItem defaultItem in lvwDefault.Items)
                defaultItem.Checked = true;
        }

        /// <summary>
        /// Gives "OMS" only for an OMS device. Otherwise, including when adb is null, it gives
        /// "ANDROID".
        /// </summary>
        private string GetPlatFormString()
        {            //默认值.
            string ret = "ANDROID";
            if (this.adb != null && adb.Platform == Platform.OMS)
            {
                ret = "OMS";
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// Locks or unlocks the item list, the memo and the backup button around a sync.
        /// </summary>
        private void UpdateUI(bool state)
        {
            pnlComm.Enabled = state;
            txtMemo.ReadOnly = !state;
            btn_Ok.Enabled = state;
        }

        /// <summary>
        /// Returns silently when no device is connected. Passwords are compared after trimming, so
        /// two empty fields match and the backup runs without a password.
        /// </summary>
        private void btn_Ok_Click(object sender, EventArgs e)
        {
            if (adb == null || adb.IsConnected == false)
                return;
            if (txtPwd.Text.Trim() != txtPwdCheck.Text.Trim())
            {
                MessageBox.Show(this._languageService.GetString("WebBackup.Message.PwdDiffer"), this._languageService.GetString("Common.Message.Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtPwd.Text = string.Empty;
                txtPwdCheck.Text = string.Empty;
                this.ActiveControl = txtPwd;
                return;
            }
            else
            {
                // An empty selection stops here, before the progress window opens.
                if (lvwDefault.CheckedItems != null && lvwDefault.CheckedItems.Count == 0)
                {
                    MessageBox.Show(this._languageService.GetString("Backup.Message.NoItem"), this._languageService.GetString("Common.Message.Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                else
                {
                    // Runs the whole backup and upload synchronously on the UI thread.
                    InitSyncManager();
                }
            }
        }


        #region 取消
        private void btn_exit_Click(object sender, EventArgs e)
        {
            // Closing runs OnFormClosing, which removes the temp folder.
            this.Close();
        }

        #endregion
        #region 全选，不选，反选
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lvwDefault.Items)
            {
                item.Checked = true;
            }
        }

        private void btnSelectNo_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lvwDefault.Items)
            {
                item.Checked = false;
            }
        }

        private void btnSelectInv_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lvwDefault.Items)
            {
                // Flips every item's check state, whether it is checked or not.
                item.Checked = !item.Checked;
            }
        }
        /// <summary>
        /// After the user confirms, sets isCancel, which InitSyncManager reads once the sync
        /// returns.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(_languageService.GetString("Backup.Message.IsCancelBackup"), this._languageService.GetString("Common.Message.Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.isCancel = true;
            }
        }
        /*随机数*/

        private int Token()
        {
            // Returns a value from 0 to 9. CreateXML uses it as an index into keyArray and stores
            // it in the "token" column.
            Random x = new Random();
            return x.Next(10);
        }

        /// <summary>
        /// Maps a token from 0 to 9 to its array entry. Any other value gives an empty string.
        /// </summary>
        private string Key(int token)
        {
            string[] arr = new string[] { "KEYPH_00", "KEYPH_01", "KEYPH_02", "KEYPH_03", "KEYPH_04", "KEYPH_05", "KEYPH_06", "KEYPH_07", "KEYPH_08", "KEYPH_09" };
            if (token >= 0 && token < arr.Length)
            {
                return arr[token];
            }
            return string.Empty;
        }

        /// <summary>
        /// 随机数组
        /// </summary>
        private readonly string[] keyArray = new string[] { "KEYPH_00", "KEYPH_01", "KEYPH_02", "KEYPH_03", "KEYPH_04", "KEYPH_05", "KEYPH_06", "KEYPH_07", "KEYPH_08", "KEYPH_09" };
        #endregion

        #region DES 3DES 加密

        /// <summary>
        ///  加密 DES不足8位的进行补空
        /// </summary>
        /// <param name="encryptString"></param>
        /// <param name="pKey"></param>
        /// <param name="iKey"></param>
        /// <returns></returns>
        private string EncryptDES(string encryptString, string pKey, string iKey)
        {
            // The key is padded or cut to 8 characters, so "abc" becomes "abc" plus five spaces.
            // The IV is the UTF-8 bytes of iKey. Any exception, such as an IV that is not 8 bytes,
            // makes the method return the input string unchanged rather than Base64 ciphertext.
            try
            {
                byte[] rgbKey = System.Text.Encoding.UTF8.GetBytes(pKey.PadRight(8).Substring(0, 8));
                byte[] rgbIV = System.Text.Encoding.UTF8.GetBytes(iKey);
                byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
                DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);

                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                // FlushFinalBlock writes the padded last block before the buffer is read.
                cStream.FlushFinalBlock();

                return Convert.ToBase64String(mStream.ToArray());
            }
            catch
            {
                return encryptString;
            }
        }
        #endregion

        #region 初始化备份线程
        /// <summary>
        /// 初始化备份线程
        /// </summary>
        private void InitSyncManager()
        {
            // Shows and resets the shared progress window and clears any earlier cancel request
            // before the sync starts.
            frmWebProgress.Show();
            frmWebProgress.lblTotalProgress.Text = this._languageService.GetString("FileManager.Label.AllProgress");
            frmWebProgress.lblSub.Text = this._languageService.GetString("FileManager.Form.TransmitProgress");
            frmWebProgress.pgbSub.Value = 0;
            frmWebProgress.pgbMain.Value = 0;
            isCancel = false;
            // True whenever the list has any item, which LoadDefault ensures.
            if (lvwDefault.CheckedItems.Count > 0 || lvwDefault.Items.Count > 0)
            {
                // The total shown is checked items plus all items. For example, 2 checked of 4
                // shows 0 of 6.
                frmWebProgress.lblTotalProgress.Text = string.Format(this._languageService.GetString("AndroidSyncGuide.Message.ExportMainProgress"), 0, lvwDefault.CheckedItems.Count + lvwDefault.Items.Count);
                // The work runs on the UI thread, so DoEvents lets the progress window paint.
                Application.DoEvents();

                // Each run gets a fresh folder named by timestamp, with a trailing backslash. If
                // it cannot be created, the error is ignored.
                tmpFolder = Path.Combine(Common.GetPcSuiteTemp(), DateTime.Now.ToString("yyyyMMddHHmmss") + "\\");
                if (!Directory.Exists(tmpFolder))
                {
                    try
                    {
                        Directory.CreateDirectory(tmpFolder);
                    }
                    catch (Exception)
                    {
                    }
                }
                UpdateUI(false);
                // Only plugins that derive from PluginBase, support the device platform and
                // implement IRestore can back up an item.
                IPlugin[] plugins = pluginService.GetAllPlugin();
                List<IRestore> restores = new List<IRestore>();
                foreach (IPlugin plugin in plugins)
                {
                    if (plugin is PluginBase && (plugin as PluginBase).SupportPlatform(this.dataRestore.Android.Platform))
                    {
                        IRestore restore = plugin as IRestore;
                        if (restore != null)
                        {
                            restores.Add(restore);
                        }
                    }
                }

                // Records the device serial, name and version, the time and the target folder that
                // the sync writes into.
                RestoreInfo restoreInfo = new RestoreInfo(this.dataRestore.Android.Serial, this.dataRestore.Android.DeviceName, this.dataRestore.Android.Version, System.DateTime.Now, tmpFolder);

                Dictionary<string, IRestore> itemRests = new Dictionary<string, IRestore>();

                // Each checked item uses the first plugin whose RestoreName equals the item's
                // Name. Items with no such plugin are dropped. A repeated name still adds a
                // RestoreItem but skips the dictionary entry, so no duplicate key is added.
                foreach (ListViewItem item in lvwDefault.CheckedItems)
                {
                    IRestore restore = null;
                    foreach (IRestore rest in restores)
                    {
                        if (rest.RestoreName == item.Name)
                        {
                            restore = rest;
                            RestoreItem restoreItem = new RestoreItem(restoreInfo,
                           restore.RestoreName, restore.RestoreText,
                           restore.RestoreType, restore.RestoreKind);
                            restoreItem.IsCheck = true;
                            restoreItem.RestoreIndex = restore.RestoreIndex;
                            restoreInfo.RestoreItems.Add(restoreItem);
                            if (itemRests.ContainsKey(restore.RestoreName))
                                break;
                            itemRests.Add(restore.RestoreName, restore);
                            break;
                        }
                    }
                }
                // The handlers are attached only around DoSync, which blocks until the sync ends.
                // Detaching them afterwards keeps repeated backups from stacking handlers.
                manager.SyncSubProgress += new EventHandler<PriviZo.ndUtilityPlus.ProgressEventArgs>(manager_SyncSubProgress);
                manager.SyncSubCompleted += new EventHandler<PriviZo.ndUtilityPlus.CompletedEventArgs>(manager_SyncSubCompleted);
                manager.SyncMainProgress += new EventHandler<PriviZo.ndUtilityPlus.ProgressEventArgs>(manager_SyncMainProgress);
                manager.DoSync(BackupType.Backup, _languageService, restoreInfo, itemRests);
                manager.SyncSubProgress -= new EventHandler<PriviZo.ndUtilityPlus.ProgressEventArgs>(manager_SyncSubProgress);
                manager.SyncSubCompleted -= new EventHandler<PriviZo.ndUtilityPlus.CompletedEventArgs>(manager_SyncSubCompleted);
                manager.SyncMainProgress -= new EventHandler<PriviZo.ndUtilityPlus.ProgressEventArgs>(manager_SyncMainProgress);
                //数据库备份完成，然后压缩并上传备份数据到服务器.
                if (!isCancel)
                {
                    //做压缩处理完之后.
                    try
                    {
                        // Each subfolder gets the prefix "Item", so "<tmp>\\S\\SMS" becomes
                        // "<tmp>\\S\\ItemSMS". A failed rename stops the renaming of any remaining
                        // folders without raising an error.
                        foreach (string folder in Directory.GetDirectories(tmpFolder))
                        {
                            string newFile = Path.GetDirectoryName(folder) + "\\Item" + Path.GetFileName(folder);
                            Directory.Move(folder, newFile);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // Zipping sets mstrZipFile and mstrXmlFile, which the upload below reads.
                    ZipBackupFiles(tmpFolder);
                    SwitchView(true);
                }
                // If the web page was never shown, or the run was cancelled, the backup page is
                // reloaded. While isShowWebPage is false, DocumentCompleted hands its URL to
                // HandleUrl. Otherwise the upload starts directly, with the session taken from the
                // page.
                if (!isShowWebPage || isCancel)
                {
                    webContainer.Navigate(string.Format(WebUrl.backupUrlKey,
                    this.mobileKey, this.GetPlatFormString(), DateTime.Now.Ticks));
                }
                else
                {
                    UploadBackFiles(string.Empty);
                }

                // The progress window is hidden and the controls unlocked on every path after the
                // sync.
                this.frmWebProgress.Visible = false;
                UpdateUI(true);
            }
        }
        #endregion

        /// <summary>
        /// 创建本次备份信息
        /// </summary>
        private void LoadBackupInfo()
        {
            // The folder is a fixed subfolder of the user's Personal folder, named by device
            // serial. It is created when missing.
            string folder = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                "91 Mobile\\Android\\Backup"), this.adb.Serial);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            string path = folder + "\\Backup.Info";
            if (File.Exists(path))
            {
                // Looping backwards lets RemoveAt drop entries without skipping the one that
                // follows.
                BackupInfo = Common.Deserialize<List<string>>(path);
                //--去掉不存在的备份.
                if (BackupInfo != null && BackupInfo.Count > 0)
                {
                    for (int i = BackupInfo.Count - 1; i >= 0; i--)
                    {
                        if (!File.Exists(BackupInfo[i] + "\\Restore.Info"))
                        {
                            BackupInfo.RemoveAt(i);
                            continue;
                        }
                    }
                }
                //---end 
            }
            // A missing file, or a deserialize result of null, leaves an empty list.
            if (BackupInfo == null)
            {
                BackupInfo = new List<string>();
            }
        }

        /// <summary>
        /// Each item subfolder is zipped with the trimmed password into a sibling
        /// "&lt;name&gt;.zip", and the folder is then deleted. A failure on one item is ignored.
        /// The whole folder is then zipped without a password into a timestamp-named archive in its
        /// parent, next to the XML descriptor.
        /// </summary>
        private void ZipBackupFiles(string backupFolder)
        {
            try
            {
                foreach (string item in Directory.GetDirectories(backupFolder))
                {
                    try
                    {
                        string filePath = Path.GetDirectoryName(item);
                        string fileName = Path.GetFileNameWithoutExtension(item);
                        string password = txtPwd.Text.Trim();
                        string fileZip = filePath.TrimEnd('\\') + "\\" + fileName + ".zip";
                        UnZipHelper.PackFiles(fileZip, item, password);
                        Directory.Delete(item, true);
                        Application.DoEvents();
                    }
                    catch
                    {

                    }
                }
                // For "<temp>\\S\\", trimming the slash gives "<temp>\\S", so the outer archive
                // and XML land in "<temp>".
                string folder = Path.GetDirectoryName(backupFolder.TrimEnd('\\'));
                string newFileName = DateTime.Now.ToString("yyyyMMddHHmmss");
                mstrZipFile = folder.TrimEnd('\\') + "\\" + newFileName + ".zip";
                mstrXmlFile = folder.TrimEnd('\\') + "\\" + newFileName + ".xml";
                // Old files with the same timestamp name are removed before writing.
                if (File.Exists(mstrZipFile))
                {
                    File.Delete(mstrZipFile);
                }
                if (File.Exists(mstrXmlFile))
                {
                    File.Delete(mstrXmlFile);
                }
                UnZipHelper.PackFiles(mstrZipFile, backupFolder);
                // At this point the backup folder holds only the per-item zips, so CreateXML lists
                // one row per zip.
                CreateXML(mstrXmlFile, mstrZipFile, backupFolder);
                Thread.Sleep(1000);
                // 41943040 is 40 × 1024 × 1024 bytes. A larger archive only shows the "too big"
                // message, and the caller still goes on to the upload step.
                if (new FileInfo(mstrZipFile).Length > 41943040)
                {
                    MessageBox.Show(this._languageService.GetString("WebBackup.Message.UploadTooBig"),
                        this._languageService.GetString("Common.Message.Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this._languageService.GetString("Common.Message.Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Maps the five known item names to localized labels. Any other name gives an empty
        /// string.
        /// </summary>
        public string GetDataName(string fileName)
        {
            switch (fileName)
            {
                case "SMS":
                    fileName = this._languageService.GetString("AndroidSyncGuide.ListViewItem.SMS");
                    break;
                case "CallHistory":
                    fileName = this._languageService.GetString("AndroidSyncGuide.ListViewItem.Callhistory");
                    break;
                case "AddressBook2":
                    fileName = this._languageService.GetString("AndroidSyncGuide.ListViewItem.Contact");
                    break;
                case "Calendar":
                    fileName = this._languageService.GetString("AndroidSyncGuide.ListViewItem.Calendar");
                    break;
                case "Notes":
                    fileName = this._languageService.GetString("AndroidSyncGuide.ListViewItem.Note");
                    break;
                default:
                    fileName = string.Empty;
                    break;
            }
            return fileName;
        }
        /// <summary>
        /// Writes a DataSet named "backup" with one "backupinfo" row and one "iteminfo" row per
        /// top-level file. RestoreAll reads these table names back and requires exactly one
        /// "backupinfo" row and at least one "iteminfo" row.
        /// </summary>
        private void CreateXML(string fileXML, string fileZip, string itemFolder)
        {
            DataTable table = new DataTable("backupinfo");
            table.Columns.Add("device", typeof(System.String));
            table.Columns.Add("serial", typeof(System.String));
            table.Columns.Add("version", typeof(System.String));
            table.Columns.Add("date", typeof(System.DateTime));
            table.Columns.Add("description", typeof(System.String));
            table.Columns.Add("size", typeof(System.Int64));
            table.Columns.Add("token", typeof(System.Int16));
            table.Columns.Add("user", typeof(System.String));
            table.Columns.Add("itemcount", typeof(System.Int32));
            DataRow row = table.NewRow();
            // The random token picks the keyArray entry used as both DES key and IV. The token is
            // stored too, so the same entry can be found again.
            int token = Token();
            row["device"] = "android";
            row["serial"] = this.adb.Serial;
            row["version"] = this.adb.Version;
            row["date"] = DateTime.Now;
            row["description"] = this.txtMemo.Text.TrimEnd();
            // The size is 0 when the archive is missing.
            row["size"] = File.Exists(fileZip) ? new FileInfo(fileZip).Length : 0;
            row["token"] = token;
            // Holds the Base64 DES form of the trimmed password, or the password itself if
            // encryption fails.
            row["user"] = EncryptDES(txtPwd.Text.Trim(), keyArray[token], keyArray[token]);
            // Counts only top-level files, which are the per-item zips.
            row["itemcount"] = Directory.Exists(itemFolder) ? Directory.GetFiles(itemFolder).Length : 0;
            table.Rows.Add(row);
            // package info
            DataTable dt = new DataTable("iteminfo");
            dt.Columns.Add("name", typeof(System.String));
            dt.Columns.Add("descreption", typeof(System.String));
            dt.Columns.Add("size", typeof(System.Int64));
            dt.Columns.Add("file", typeof(System.String));
            dt.Columns.Add("CrossPhone", typeof(System.Int32));
            dt.Columns.Add("CrossVersion", typeof(System.Int32));

            if (Directory.Exists(itemFolder))
                foreach (string item in Directory.GetFiles(itemFolder))
                {
                    try
                    {
                        string fileName = Path.GetFileNameWithoutExtension(item);
                        DataRow newRow = dt.NewRow();
                        newRow["name"] = fileName;
                        newRow["size"] = new FileInfo(item).Length;
                        newRow["file"] = Path.GetFileName(item);
                        // Names starting with "CUSTOM", compared without regard to case, get
                        // CrossPhone 0. All other items get 1. CrossVersion is 1 for all.
                        // RestoreAll counts the non-zero CrossPhone rows for backups from
                        // non-Android devices.
                        if (fileName.ToUpper().StartsWith("CUSTOM"))
                        {
                            newRow["CrossPhone"] = 0;
                            newRow["CrossVersion"] = 1;
                        }
                        else
                        {
                            newRow["CrossPhone"] = 1;
                            newRow["CrossVersion"] = 1;
                        }
                        dt.Rows.Add(newRow);
                    }
                    catch
                    {
                    }
                }
            DataSet info = new DataSet("backup");
            info.Tables.Add(table);
            info.Tables.Add(dt);
            info.WriteXml(fileXML);
        }

        /// <summary>
        /// Posts the XML and then the archive to the same URL and shows a two-step progress. Errors
        /// are shown in a message box. The finally block always hides the progress window,
        /// re-enables Exit and refreshes the browser.
        /// </summary>
        private void UploadBackFiles(string session)
        {
            try
            {
                string title = this._languageService.GetString("WebBackup.Message.UploadProgress");
                string describe = this._languageService.GetString("WebBackup.Message.UploadDescribe");
                string describe2 = this._languageService.GetString("WebBackup.Message.UploadBackData");
                string strSession = string.Empty;
                string url = string.Empty;
                this.frmWebProgress.pgbMain.Maximum = 2;
                this.frmWebProgress.pgbMain.Value = 0;
                this.frmWebProgress.pgbSub.Maximum = 100;
                this.frmWebProgress.pgbSub.Value = 0;
                this.frmWebProgress.lblTotalProgress.Text = string.Format(title, 0, 2);
                this.frmWebProgress.lblSub.Text = describe;
                this.btn_exit.Enabled = false;
                this.frmWebProgress.Visible = true;
                this.frmWebProgress.BringToFront();
                Application.DoEvents();
                // Both branches build the same URL template. They differ only in whether the
                // session comes from the page's "viewstate" element or from the caller.
                if (string.IsNullOrEmpty(session))
                {//没有的时候才重新生成.
                    strSession = GetSession();
                    url = WebUrl.backupUrl + "action=create&sessionid={0}&sign={1}&rand=" + System.DateTime.Now.Ticks;
                }
                else
                {
                    strSession = session;
                    url = WebUrl.backupUrl + "action=create&sessionid={0}&sign={1}&rand=" + System.DateTime.Now.Ticks;
                }

                // An invalid session gives an empty user name. The sign is then the hash of
                // encryptKey alone.
                string userName = GetUserNameFromSessionID(strSession);
                string sign = GetSign(userName, encryptKey);
                url = string.Format(url, strSession, sign);
                // The XML is posted without a progress text.
                UploadFile(mstrXmlFile, url, null);
                this.frmWebProgress.pgbSub.Value = 100;
                this.frmWebProgress.pgbMain.Value = 1;
                this.frmWebProgress.lblTotalProgress.Text = string.Format(title, 1, 2);
                Application.DoEvents();
                this.frmWebProgress.pgbSub.Value = 0;
                this.frmWebProgress.lblSub.Text = describe2;
                Application.DoEvents();
                // The archive upload passes a format text, so UploadFile also prepares size text
                // for it.
                UploadFile(mstrZipFile, url, describe2);

                this.frmWebProgress.pgbSub.Value = 100;
                this.frmWebProgress.pgbMain.Value = 2;
                this.frmWebProgress.lblTotalProgress.Text = string.Format(title, 2, 2);
                this.btn_exit.Enabled = true;
                Application.DoEvents();
                System.Threading.Thread.Sleep(1000);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this._languageService.GetString("Common.Message.Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                this.frmWebProgress.Visible = false;
                this.btn_exit.Enabled = true;
                webContainer.Refresh();
            }
        }

        #region 文件上传
        /// <summary>
        /// Builds a multipart/form-data body by hand: a header part from ConstructParame, the raw
        /// file bytes, then a closing boundary. ContentLength is set in advance to the sum of these
        /// three lengths, so the bytes written must match it exactly. The timeout is 1800000 ms,
        /// which is 30 minutes. The response body is returned as text.
        /// </summary>
        private string UploadFile(string filePath, string postUrl, string formatText)
        {
            ProgressEventArgs pea = new ProgressEventArgs();
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
            FileStream fileStream = new FileStream(filePath, FileMode.Open,
                FileAccess.Read, FileShare.ReadWrite);
            // The boundary ends with the current tick count in lowercase hexadecimal.
            string boundary = "---------------------" + DateTime.Now.Ticks.ToString("x",
                System.Globalization.NumberFormatInfo.InvariantInfo);
            string postParame = ConstructParame(filePath, boundary);
            byte[] postHeaderBytes = Encoding.UTF8.GetBytes(postParame);
            byte[] boundaryBytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--" + "\r\n");
            long length = fileStream.Length + postHeaderBytes.Length + boundaryBytes.Length;
            // The buffer is at most 8192 bytes. A zero-length file gives an empty buffer: Read
            // returns 0 and only the header and trailer are sent.
            int bufferSize = (int)Math.Min(8192, fileStream.Length);
            byte[] buffer = new byte[bufferSize];
            webRequest.KeepAlive = false;
            webRequest.ContentType = "multipart/form-data; boundary=" + boundary;
            webRequest.ContentLength = length;
            webRequest.Timeout = 1800000;
            webRequest.Method = "POST";
            Stream requestStream = webRequest.GetRequestStream();
            int readLen = 0;
            requestStream.Write(postHeaderBytes, 0, postHeaderBytes.Length);
            readLen = fileStream.Read(buffer, 0, buffer.Length);
            // Total is the whole request length, headers included, and not just the file size.
            pea.Total = length;
            int progress = 0;
            while (readLen > 0)
            {
                requestStream.Write(buffer, 0, readLen);
                readLen = fileStream.Read(buffer, 0, buffer.Length);
                // progress is advanced after the next read, so it counts the bytes read so far.
                progress += readLen;
                pea.Step = progress;
                if (!string.IsNullOrEmpty(formatText))
                {
                    pea.Text = string.Format(formatText, FormatFileSize(progress), FormatFileSize(length));
                }
            }
            requestStream.Write(boundaryBytes, 0, boundaryBytes.Length);
            requestStream.Close();
            // The response is read only after the request stream is closed, which completes the
            // POST.
            WebResponse webResponse = webRequest.GetResponse();
            StreamReader sr = new StreamReader(webResponse.GetResponseStream());
            string content = sr.ReadToEnd();
            sr.Close();
            fileStream.Close();
            pea.Step = pea.Total;
            if (!string.IsNullOrEmpty(formatText)) pea.Text = string.Format(formatText, FormatFileSize(pea.Total), FormatFileSize(pea.Total));
            return content;
        }

        /// <summary>
        /// 获得用户信息
        /// </summary>
        /// <returns></returns>
        private string GetSession()
        {
            // The session is the "value" attribute of the element with id "viewstate". With no
            // document or no such element it is empty.
            if (webContainer.Document != null)
            {
                HtmlElement hidden = webContainer.Document.GetElementById("viewstate");
                if (hidden != null)
                {
                    return hidden.GetAttribute("value");
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The decoded session holds imei, time, name and sign values. The name is returned only
        /// when the MD5 of imei, time and name, joined by "@!#", equals sign. Otherwise an empty
        /// string is returned.
        /// </summary>
        public string GetUserNameFromSessionID(string sessionID)
        {
            if (string.IsNullOrEmpty(sessionID)) return string.Empty;
            sessionID = UrlDecrypt(sessionID);

            string imei = GetValue(sessionID, "imei", '&');
            string time = GetValue(sessionID, "time", '&');
            string nickname = GetValue(sessionID, "name", '&');
            string value = GetValue(sessionID, "sign", '&');
            if (MD5Encrypt(imei + "@!#" + time + "@!#" + nickname) == value)
            {
                return nickname;
            }
            return string.Empty;
        }

        /// <summary>
        /// 解密URL
        /// </summary>
        /// <returns></returns>
        public string UrlDecrypt(string strUrl)
        {
            // "!", "@" and "$" map back to "+", "/" and "=", and the two halves are swapped. For
            // "abcde", Length/2 is 2, giving "cde" plus "ab", or "cdeab". The result is
            // Base64-decoded as UTF-16. Any failure returns "error", which has no keys, so
            // GetUserNameFromSessionID then returns empty.
            try
            {
                strUrl = strUrl.Replace("!", "+").Replace("@", "/").Replace("$", "=");
                //swap位置
                if (strUrl.Length > 2)
                {
                    strUrl = strUrl.Substring(strUrl.Length / 2) + strUrl.Substring(0, strUrl.Length / 2);
                }
                byte[] outputb = Convert.FromBase64String(strUrl);
                return System.Text.Encoding.Unicode.GetString(outputb);
            }
            catch
            {
                return "error";
            }
        }

        /// <summary>
        /// 获取指定键的值
        /// </summary>
        /// <param name="src"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetValue(string src, string key, char spliter)
        {
            if (string.IsNullOrEmpty(src))
            {
                return string.Empty;
            }
            if (string.IsNullOrEmpty(key))
            {
                return src;
            }
            string[] parames = src.Split(spliter);
            foreach (string param in parames)
            {
                if (param.Trim().StartsWith(key + "=", true, null) && param.Trim().Length > key.Length + 1)
                {
                    return param.Trim().Substring(key.Length + 1);
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// MD5加密。
        /// </summary>
        /// <param name="strpwd"></param>
        /// <returns></returns>
        public string MD5Encrypt(string strpwd)
        {
            //创建MD5编码器
            MD5 md5Encrypt = new MD5CryptoServiceProvider();
            // The bytes come from Encoding.Default, so the hash of non-ASCII text depends on that
            // encoding.
            byte[] bytearypwd = System.Text.Encoding.Default.GetBytes(strpwd);
            byte[] binarypwd = md5Encrypt.ComputeHash(bytearypwd);
            //将密码变成字符串形式的
            string encryptResult = null;
            // Each of the 16 hash bytes becomes two lowercase hex digits, padded with a leading
            // zero, so 0x0a gives "0a" and the result has 32 characters.
            for (int i = 0; i < binarypwd.Length; i++)
            {
                string strconvert = binarypwd[i].ToString("x");
                if (strconvert.Length == 1)
                    strconvert = "0" + strconvert;
                encryptResult += strconvert;
            }
            return encryptResult;
        }
        /// <summary>
        /// 根据用户姓名和IMEI获得用户Sign
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="imei"></param>
        /// <returns></returns>
        public string GetSign(string userName, string imei)
        {
            // Callers pass encryptKey as the second argument. The sign is the MD5 of the two
            // strings joined together.
            return MD5Encrypt(userName + imei);
        }
        //  参数
        private string ConstructParame(string filePath, string boundary)
        {
            // Adds one "sessionid" text field with a fixed, URL-encoded value. A file part header
            // follows with the file's name, and it ends with a blank line so the raw file bytes
            // follow directly.
            string[] paramNames = { "sessionid" };
            string[] paramValues = { "<session-id>" };
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < paramNames.Length; i++)
            {
                sb.Append("--");
                sb.Append(boundary).Append("\r\n").AppendFormat("Content-Disposition: form-data; name=\"{0}\"", paramNames[i])
                    .Append("\r\n\r\n");
                /*注：解决包含中文乱码问题*/
                sb.Append(HttpUtility.UrlEncode(paramValues[i])).Append("\r\n");
            }
            sb.Append("--").Append(boundary).Append("\r\n");
            sb.AppendFormat("Content-Disposition: form-data; name=\"file\"; filename=\"{0}\"",
                Path.GetFileName(filePath)).Append("\r\n");
            sb.Append("Content-Type: application/octet-stream").Append("\r\n\r\n");
            return sb.ToString();
        }

        /// <summary>
        /// 格式化文件大小。
        /// </summary>
        /// <param name="filesize"></param>
        /// <returns></returns>
        private string FormatFileSize(float filesize)
        {
            // More than 2^20 bytes is divided by 1024000 and shown in MB. More than 1024 bytes is
            // divided by 1024 and shown in KB. Anything smaller is shown in bytes. For example,
            // 1536 gives "1.5 KB" and 1048577 gives "1.02 MB".
            string fileLengthStr = string.Empty;
            double d = 0;
            if (filesize > Math.Pow(2, 20))
            {
                d = filesize / 1024000d;
                fileLengthStr = d.ToString(".##") + " MB";
            }
            else if (filesize > Math.Pow(2, 10))
            {
                d = filesize / Math.Pow(2, 10);
                fileLengthStr = d.ToString(".##") + " KB";
            }
            else
            {
                fileLengthStr = filesize + " Bytes";
            }
            return fileLengthStr;
        }
        #endregion
        #region 恢复备份
        /// <summary>
        /// Downloads the backup's info XML to a temp path and checks it has one "backupinfo" row
        /// and at least one "iteminfo" row. For a non-Android backup it also needs cross-phone
        /// items and the user's Yes. It then downloads and unpacks the archive. Exit is disabled
        /// during this. Exceptions from DownloadData are not caught here.
        /// </summary>
        private void RestoreAll(string baseUrl, string downloadUrlInfo, string downloadUrl)
        {

            WebClient wc = new WebClient();
            string infoUrl = this.GetDownloadUrl(baseUrl, downloadUrlInfo);
            string infoFile = this.GetPcFilePath(downloadUrlInfo);
            byte[] infoPage = wc.DownloadData(infoUrl);
            using (FileStream fs = new FileStream(infoFile, FileMode.Create))
            {
                BinaryWriter w = new BinaryWriter(fs);
                w.Write(infoPage);
                w.Close();
            }
            if (File.Exists(infoFile))
            {
                DataSet result = new DataSet();
                DataTable backupInfoTable = null;
                DataTable backupItemInfoTable = null;
                result.ReadXml(infoFile);
                if (result.Tables["backupinfo"] != null && result.Tables["iteminfo"] != null
                    && result.Tables["backupinfo"].Rows.Count == 1 && result.Tables["iteminfo"].Rows.Count > 0)
                {
                    this.btn_exit.Enabled = false;
                    backupInfoTable = result.Tables["backupinfo"];
                    backupItemInfoTable = result.Tables["iteminfo"];
                    // The device value is compared with "ANDROID" without regard to case. A
                    // missing value counts as non-Android.
                    if (Util.GetValue<string>(backupInfoTable.Rows[0]["device"], string.Empty).ToUpper() != "ANDROID")
                    {//如果载入的数据不是安卓备份数据，则判断其中是否包含了支持交叉还原的数据.
                        int canCrossRestore = 0;
                        foreach (DataRow item in backupItemInfoTable.Rows)
                        {
                            if (Convert.ToBoolean(
                                Util.GetValue<Int32>(item["CrossPhone"], 0)))
                            {
                                canCrossRestore++;
                            }
                        }
                        if (canCrossRestore == 0)
                        {
                            MessageBox.Show(this._languageService.GetString("WebBackup.Message.NoCrossData"),
                                this._languageService.GetString("Common.Message.Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            this.btn_exit.Enabled = true;
                            return;
                        }
                        else
                        {
                            // The default button is Cancel, and only Yes lets the restore
                            // continue.
                            DialogResult drCrossRestore = MessageBox.Show(string.Format(
                                this._languageService.GetString("WebBackup.Message.HasCrossData"), canCrossRestore),
                                this._languageService.GetString("Common.Message.Info"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question
                                , MessageBoxDefaultButton.Button3);
                            if (drCrossRestore == DialogResult.No)
                            {
                                this.btn_exit.Enabled = true;
                                return;
                            }
                            else if (drCrossRestore == DialogResult.Cancel)
                            {
                                this.btn_exit.Enabled = true;
                                return;
                            }

                        }
                    }
                    long size = Util.GetValue<Int64>(backupInfoTable.Rows[0]["size"], 0);
                    string downloadFile = this.GetPcFilePath(downloadUrl);
                    
                    string downloadZipUrl = this.GetDownloadUrl(baseUrl, downloadUrl);
                    // The archive is unpacked only after a download that succeeded. The progress
                    // bars are set to full either way.
                    bool downloadResult = this.DownloadZip(downloadZipUrl, downloadFile);
                    if (downloadResult)
                        this.UnzipDownloadFiles(downloadFile);
                    this.frmWebProgress.pgbMain.Value = 100;
                    this.frmWebProgress.pgbSub.Value = 100;
                    Application.DoEvents();
                    this.frmWebProgress.Visible = false;
                    this.btn_exit.Enabled = true;
                    return;
                }
                else
                {
                    MessageBox.Show(this._languageService.GetString("WebBackup.Message.DataErr"),
                        this._languageService.GetString("Common.Message.Info"), MessageBoxButtons.OK
                        , MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// 获取备份文件下载地址
        /// </summary>
        /// <returns></returns>
        private string GetDownloadUrl(string baseUrl, string downloadUrl)
        {
            // Only the lowercase escapes "%3f" and "%3d" are turned back into "?" and "=".
            // "get.aspx%3ffile%3dx.zip" becomes "get.aspx?file=x.zip", followed by
            // "&sessionid=..." and "&sign=...".
            string sessionid = this.GetSession();
            string sign = this.GetSign(this.GetUserNameFromSessionID(sessionid), encryptKey);
            //将文件url中的问号和等号替换掉.
            string newUrl = downloadUrl.Replace("%3f", "?").Replace("%3d", "=");
            return baseUrl + newUrl + "&sessionid=" + sessionid + "&sign=" + sign;
        }

        /// <summary>
        /// The URL is split on "=" and the second piece is used when there is one. For
        /// "get.aspx?file=dir/x.zip" the local name is "x.zip", appended directly to the temp path.
        /// </summary>
        private string GetPcFilePath(string downloadUrl)
        {
            string pcFile = Common.GetPcSuiteTemp();
            string[] items = downloadUrl.Split('=');
            pcFile += Path.GetFileName(items[items.Length > 1 ? 1 : 0].Replace('\\', '/'));
            return pcFile;
        }

        /// <summary>
        /// Allows 5 seconds for the response and copies the body in 5121-byte chunks, pumping
        /// messages between chunks. Receiving fewer bytes than Content-Length raises an
        /// IOException. Every error is shown and returns false. An empty file name takes the last
        /// segment of the response URI.
        /// </summary>
        private bool DownloadZip(string URL, string file)
        {
            string strTmpName = "";
            try
            {
                //打开网络连接
                HttpWebRequest request = WebRequest.Create(URL) as HttpWebRequest;
                request.Timeout = 5000;
                request.AllowAutoRedirect = true;
                //用HttpWebRequest改善下载性能
                request.AllowWriteStreamBuffering = true;
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                long totalBytes = response.ContentLength;
                //创建一个文件流并从Stream读取数据
                using (Stream responseStream = response.GetResponseStream())
                {
                    //读取远程文件并返回本地保存的文件名称(不包含路径)和文件名(不包含后缀)
                    if (file.Trim().Length > 0)
                    {
                        strTmpName = Path.GetFileName(file);
                    }
                    else
                    {
                        strTmpName = response.ResponseUri.Segments[response.ResponseUri.Segments.Length - 1];
                        file = Common.GetPcSuiteTemp() + strTmpName;
                    }
                    using (Stream fileStream = new FileStream(file, FileMode.Create))
                    {
                        long totalDownloadedByte = 0;
                        byte[] buffer = new byte[1024 * 5 + 1];
                        int readSize = responseStream.Read(buffer, 0, buffer.Length);
                        while (readSize > 0)
                        {
                            totalDownloadedByte = readSize + totalDownloadedByte;
                            Application.DoEvents();
                            fileStream.Write(buffer, 0, readSize);
                            readSize = responseStream.Read(buffer, 0, buffer.Length);
                            Application.DoEvents();
                        }
                        // When the server sends no length, ContentLength is -1, and this check
                        // cannot fail.
                        if (totalDownloadedByte < totalBytes)
                        {
                            throw new IOException(this._languageService.GetString("WebBackup.Message.DataErr"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this._languageService.GetString("Common.Message.Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Extracts one item zip into a folder named after it inside a fresh temp folder. Only a
        /// result of -1 counts as failure. The first failure goes straight to the password prompt,
        /// and later ones first ask whether to retry. Success opens the import dialog. The
        /// downloaded zip is always deleted at the end.
        /// </summary>
        private void UnzipDownloadFile(string downloadFile)
        {
            bool allowError = true;
            int iResult = 1;
            string tmpFolder = GetTempFolder();
            string password = string.Empty;
            string unzipFolder = tmpFolder.TrimEnd('\\') + "\\" + Path.GetFileNameWithoutExtension(downloadFile);
            Util.CheckFolder(unzipFolder);
            while (true)
            {
                iResult = UnZipHelper.unzip(downloadFile, "", unzipFolder, password, null, null);
                if (iResult != -1)
                {
                    RestoreFile(tmpFolder);
                    break;
                }
                if (allowError)
                {
                    allowError = false;
                }
                else if (MessageBox.Show(this._languageService.GetString("WebBackup.Message.PwdErr"),
                    this._languageService.GetString("Common.Message.Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    break;
                }
                if (PwdInputForm.ShowInputDialog(this, this._languageService.GetString("WebBackup.Message.InputPwd"),
                       ref password, this.application) == DialogResult.Cancel)
                {
                    break;
                }
            }
            try
            {
                File.Delete(downloadFile);
            }
            catch { }
        }

        /// <summary>
        /// Opens the import dialog as a modal dialog on the unpacked folder.
        /// </summary>
        private void RestoreFile(string folder)
        {
            AndroidImportForm.ShowDialog(application, folder);
        }
        /// <summary>
        /// The outer archive is extracted once, without a password. Each loop pass then extracts
        /// every inner zip into a folder with its name, using the current password. Here success is
        /// a result of exactly 1. The first failure goes straight to the password prompt, and later
        /// failures first ask whether to retry. Cancelling the prompt stops the loop. The download
        /// is always deleted.
        /// </summary>
        private void UnzipDownloadFiles(string downloadFile)
        {
            bool allowError = true;
            int iResult = 1;
            string tmpFolder = GetTempFolder();
            string password = string.Empty;

            UnZipHelper.unzip(downloadFile, tmpFolder);
            while (true)
            {
                if (!Directory.Exists(tmpFolder))
                {
                    // When the outer extraction produced no folder, a fixed message is shown and
                    // the restore stops.
                    MessageBox.Show("解压失败,此档案文件格式未知或已经损坏了!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;
                }
                bool retry = false;
                foreach (string item in Directory.GetFiles(tmpFolder, "*.zip", SearchOption.TopDirectoryOnly))
                {
                    string filePath = tmpFolder.TrimEnd('\\') + "\\" + Path.GetFileNameWithoutExtension(item);
                    Util.CheckFolder(filePath);
                    iResult = UnZipHelper.unzip(item, "", filePath, password, null, null);
                    if (iResult != 1)
                    {
                        if (allowError)
                        {
                            allowError = false;
                            retry = true;
                        }
                        break;
                    }
                }
                // With no inner zips, or all extracted, iResult is still 1 and the import dialog
                // opens.
                if (!retry)
                {
                    if (iResult != -1)
                    {
                        RestoreFile(tmpFolder);
                        break;
                    }
                    if (MessageBox.Show(this._languageService.GetString("WebBackup.Message.PwdErr"),
                        this._languageService.GetString("Common.Message.Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        break;
                    }
                }
                if (PwdInputForm.ShowInputDialog(this, this._languageService.GetString("WebBackup.Message.InputPwd"),
                       ref password, this.application) == DialogResult.Cancel)
                {
                    break;
                }
            }
            try
            {
                File.Delete(downloadFile);
            }
            catch { }
        }

        /// <summary>
        /// Returns "&lt;temp&gt;Android(&lt;timestamp&gt;)", adding "_1", "_2" and so on until the
        /// name is unused. The folder is not created here.
        /// </summary>
        private string GetTempFolder()
        {
            string tmpFolderBase = Common.GetPcSuiteTemp() + "Android" +
            "(" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ")";
            string tmpFolder = tmpFolderBase;
            int idx = 1;
            while (Directory.Exists(tmpFolder))
            {
                tmpFolder = tmpFolderBase + "_" + idx.ToString();
                idx++;
            }
            return tmpFolder;
        }

        /// <summary>
        /// A backup from another device type is allowed only when its item supports cross-phone
        /// restore. An Android item must support cross-version restore. The item is then downloaded
        /// and unpacked, with Exit disabled while this runs.
        /// </summary>
        private void DownloadBackupItem(string zipUrl, string zipFile, string device
            , bool crossPhone, bool crossVersion)
        {
            if (device.ToUpper() != "ANDROID")
            {
                if (!crossPhone)
                {
                    MessageBox.Show(this._languageService.GetString("WebBackup.Message.ItemNoCrossData"),
                        this._languageService.GetString("Common.Message.Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            else
            {
                if (!crossVersion)
                {
                    MessageBox.Show(this._languageService.GetString("WebBackup.Message.NotSpanVersion"),
                        this._languageService.GetString("Common.Message.Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            this.btn_exit.Enabled = false;
            bool downloadResult = this.DownloadZip(zipUrl, zipFile);
            if (downloadResult)
                this.UnzipDownloadFile(zipFile);
            this.frmWebProgress.pgbMain.Value = 100;
            this.frmWebProgress.pgbSub.Value = 100;
            Application.DoEvents();
            this.btn_exit.Enabled = true;
            return;
        }
        #endregion
        #region 多线程委托
        /// <summary>
        /// Raised during DoSync. The progress window's cancel flag is consumed once and turned into
        /// e.Cancel and isCancel. The label and main bar then track e.Text and e.Step. A lost
        /// connection also sets e.Cancel and shows a message.
        /// </summary>
        private void manager_SyncMainProgress(object sender, PriviZo.ndUtilityPlus.ProgressEventArgs e)
        {
            if (frmWebProgress.isCancel)
            {
                frmWebProgress.isCancel = false;
                e.Cancel = true;
                isCancel = true;
            }
            frmWebProgress.lblTotalProgress.Text = e.Text;
            if (e.Total > 0)
            {
                // Maximum is set before Value so the step stays in range. A Step above Total would
                // make ProgressBar throw.
                frmWebProgress.pgbMain.Maximum = (int)e.Total;
                frmWebProgress.pgbMain.Value = e.Step;
            }
            if (!adb.IsConnected)
            {
                e.Cancel = true;
                MessageBox.Show(this._languageService.GetString("AndroidSyncGuide.Message.ExportDataBreak"), this._languageService.GetString("AndroidSyncGuide.Message.Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// The skip flag cancels only the current sub-item, and is reset once used. Otherwise
        /// e.Cancel is set to false and the sub bar follows e.Step of e.Total.
        /// </summary>
        private void manager_SyncSubProgress(object sender, PriviZo.ndUtilityPlus.ProgressEventArgs e)
        {
            if (frmWebProgress.isSkip)
            {
                frmWebProgress.isSkip = false;

                frmWebProgress.lblSub.Text = this._languageService.GetString("AndroidSyncGuide.Message.CancelExport");
                e.Cancel = true;
                return;
            }

            e.Cancel = false;
            frmWebProgress.lblSub.Text = e.Text;
            if (e.Total > 0)
            {
                frmWebProgress.pgbSub.Maximum = (int)e.Total;
                frmWebProgress.pgbSub.Value = e.Step;
            }
        }

        /// <summary>
        /// Attached around DoSync, but it takes no action.
        /// </summary>
        private void manager_SyncSubCompleted(object sender, PriviZo.ndUtilityPlus.CompletedEventArgs e)
        {
        }
        #endregion
        #region 释放资源
        /// <summary>
        /// Disposes the designer components before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

    }


}
