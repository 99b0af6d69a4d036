/*
 * Defines a backup dialog that lists the first restore profile's items as checkable rows and lets
 * the user add device paths as custom items. Checking a row writes back to the item stored in its
 * Tag, and Add and Delete change the profile's RestoreItems as well as the list, so the list and
 * the model stay in step. The Backup button saves the memo on the profile, disables the buttons
 * and calls RestoreManager.Execute. A device connection event turns the Backup button on or off,
 * and Dispose removes that subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using PriviZo.Framework;
using PriviZo.Plugin.Properties;
using PriviZo.ndUtility;

namespace PriviZo.Plugin
{
    internal class BackupForm : PluginForm
    {
        private delegate void ConnectDelegate(object sender, EventArgs args);

        /// <summary>
        /// Built in DoInitControls for the Backup action; LoadDefault and btn_Ok_Click depend on
        /// it, so it must exist before either runs.
        /// </summary>
        private RestoreManager restoreManager;
        /// <summary>
        /// The profile that the dialog edits: RestoreInfos[0], which LoadDefault also sets as the
        /// manager's CurrentRestoreInfo.
        /// </summary>
        private RestoreInfo currentRestore;
        /// <summary>
        /// Supplies the language strings, the skin resources and the device object whose Connect
        /// event this form subscribes to.
        /// </summary>
        private AndroidDataRestore dataRestore = null;
        private IContainer components;
        private Label lblCommBackup;
        private Label lblCustomBackup;
        private PriviZo.Plugin.GDIControlLib.Controls.RoundPanel pnlMain;
        private PriviZo.Plugin.GDIControlLib.Controls.RoundPanel pnlCustom;
        private PriviZo.Plugin.GDIControlLib.Controls.RoundPanel pnlComm;
        private PriviZo.Plugin.GDIControlLib.Controls.SkinTextBox txtMemo;
        private Label lblMemo;
        private PriviZo.Plugin.GDIControlLib.Controls.SkinListView lvwDefault;
        private PriviZo.Plugin.GDIControlLib.Controls.RoundPanel pnlSelect;
        private PriviZo.Plugin.GDIControlLib.Controls.FadeButton btnSelectInv;
        private PriviZo.Plugin.GDIControlLib.Controls.FadeButton btnSelectNo;
        private PriviZo.Plugin.GDIControlLib.Controls.FadeButton btnSelectAll;
        private PriviZo.Plugin.GDIControlLib.Controls.SkinListView lvwCustom;
        private PriviZo.Plugin.GDIControlLib.Controls.RoundPanel pnlActive;
        private PriviZo.Plugin.GDIControlLib.Controls.FadeButton btnDel;
        private PriviZo.Plugin.GDIControlLib.Controls.FadeButton btnAdd;
        private PriviZo.Plugin.GDIControlLib.Controls.FadeButton btn_exit;
        private PriviZo.Plugin.GDIControlLib.Controls.FadeButton btn_Ok;
        private string dataExportFolder = string.Empty;

        /// <summary>
        /// The controls must exist before the handler is attached and before DoInitControls fills
        /// them. btn_Ok keeps its designer state until the first Connect event arrives.
        /// </summary>
        public BackupForm(AndroidDataRestore dataRestore)
        {
            this.InitializeComponent();
            this.dataRestore = dataRestore;
            this.dataRestore.Android.Connect += ConnectedEvent;
            this.DoInitControls();
        }

        /// <summary>
        /// Replaces the "#" placeholder texts. It indexes Columns[0], Columns[1] and the three
        /// named groups, so those must already be created, as DoInitControls does before calling
        /// it.
        /// </summary>
        protected override void DoChangeLanguage()
        {
            base.DoChangeLanguage();
            this.Text = dataRestore.LanguageService.GetString("Backup.Text");
            btn_exit.Text = dataRestore.LanguageService.GetString("Common.Button.Exit");

            this.lblCommBackup.Text = dataRestore.LanguageService.GetString("Backup.Lable.Normal");
            this.btnSelectAll.Text = dataRestore.LanguageService.GetString("Common.Button.SelectAll");
            this.btnSelectNo.Text = dataRestore.LanguageService.GetString("Common.Button.SelectNone");
            this.btnSelectInv.Text = dataRestore.LanguageService.GetString("Common.Button.ReSelect");
            this.lblMemo.Text = dataRestore.LanguageService.GetString("Common.Label.Rem");
            this.btnAdd.Text = dataRestore.LanguageService.GetString("Common.Button.Add");
            this.btnDel.Text = dataRestore.LanguageService.GetString("Common.Button.Del");
            this.btn_Ok.Text = dataRestore.LanguageService.GetString("Common.Button.Backup");
            this.btn_exit.Text = dataRestore.LanguageService.GetString("Common.Button.Exit");


            this.lblCustomBackup.Text = dataRestore.LanguageService.GetString("Backup.Lable.Self");
            this.lvwDefault.Columns[0].Text = dataRestore.LanguageService.GetString("Backup.Columns.BackupItem");
            this.lvwDefault.Columns[1].Text = dataRestore.LanguageService.GetString("Common.Columns.Type");
            this.lvwDefault.Groups["System"].Header = dataRestore.LanguageService.GetString("Backup.Group.Sys");
            this.lvwDefault.Groups["Third"].Header = dataRestore.LanguageService.GetString("Backup.Group.D3");
            this.lvwDefault.Groups["Other"].Header = dataRestore.LanguageService.GetString("Common.Button.Other");
            this.lvwCustom.Columns[0].Text = dataRestore.LanguageService.GetString("Backup.Columns.BackupItem");
        }

        /// <summary>
        /// A null resource returns early and keeps the designer images. The three selection buttons
        /// get a null leave image, while the other four buttons share the common leave image.
        /// </summary>
        private void SetSkin()
        {
            IResource resource = dataRestore.ResourceImpl;
            if (resource == null)
            {
                return;
            }
            base.SetSkin(resource);
            this.Icon = resource.GetIcon("icon_Backup");

            btn_exit.ImageMouseDown = btnSelectAll.ImageMouseDown = btnSelectNo.ImageMouseDown = btnSelectInv.ImageMouseDown = btnAdd.ImageMouseDown = btnDel.ImageMouseDown
                = btn_Ok.ImageMouseDown = resource.GetResource<Image>("btn_common_down");
            btn_exit.ImageMouseHover = btnSelectAll.ImageMouseHover = btnSelectNo.ImageMouseHover = btnSelectInv.ImageMouseHover = btnAdd.ImageMouseHover = btnDel.ImageMouseHover
                = btn_Ok.ImageMouseHover = resource.GetResource<Image>("btn_common_hover");
            btn_exit.ImageMouseLeave = btnAdd.ImageMouseLeave = btnDel.ImageMouseLeave
                = btn_Ok.ImageMouseLeave = resource.GetResource<Image>("btn_common_leave");
            btnSelectAll.ImageMouseLeave = btnSelectNo.ImageMouseLeave = btnSelectInv.ImageMouseLeave = null;
        }

        /// <summary>
        /// Order matters here. Columns and groups come first because DoChangeLanguage looks them up
        /// by index and key, and the manager comes before LoadDefault, which reads its
        /// RestoreInfos. At the designer width of 417, the first default column is 417 - 180 = 237
        /// wide.
        /// </summary>
        private void DoInitControls()
        {
            this.lvwDefault.Columns.Clear();
            this.lvwDefault.View = View.Details;
            this.lvwDefault.GridLines = true;
            this.lvwDefault.FullRowSelect = true;
            this.lvwDefault.HideSelection = false;
            this.lvwDefault.MultiSelect = true;
            this.lvwDefault.LabelEdit = false;
            this.lvwDefault.CheckBoxes = true;
            this.lvwDefault.Columns.Add("#备份选项", lvwDefault.Width - 180);
            this.lvwDefault.Columns.Add("#类型", 150);
            this.lvwDefault.Groups.Add("System", "#系统");
            this.lvwDefault.Groups.Add("Third", "#第三方");
            this.lvwDefault.Groups.Add("Other", "#其他");
            this.lvwCustom.Columns.Clear();
            this.lvwCustom.View = View.Details;
            this.lvwCustom.GridLines = true;
            this.lvwCustom.FullRowSelect = true;
            this.lvwCustom.HideSelection = false;
            this.lvwCustom.MultiSelect = true;
            this.lvwCustom.LabelEdit = false;
            this.lvwCustom.CheckBoxes = true;
            // At the designer width of 329, this single column is 329 - 50 = 279 wide.
            this.lvwCustom.Columns.Add("#备份选项", lvwCustom.Width - 50);
            this.restoreManager = new RestoreManager(this, this.dataRestore, ActionType.Backup);
            this.SetSkin();
            this.DoChangeLanguage();
            this.LoadDefault();
        }

        private void Connect(object sender, EventArgs args)
        {
            btn_Ok.Enabled = true;
        }

        /// <summary>
        /// The message box appears only when the form is visible, so a disconnect while the form is
        /// hidden only disables Backup.
        /// </summary>
        private void DisConnect(object sender, EventArgs args)
        {
            btn_Ok.Enabled = false;
            if (this.Visible)
            {
                MessageBox.Show(this.dataRestore.LanguageService.GetString("Main.Message.LinkBreak"), this.dataRestore.LanguageService.GetString("Common.Message.Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// One handler serves both directions of the Connect event and picks the branch by reading
        /// IsConnected at the moment it fires.
        /// </summary>
        private void ConnectedEvent(object sender, EventArgs args)
        {
            if (this.dataRestore.Android.IsConnected)
            {
                Connect(sender, args);
            }
            else
            {
                DisConnect(sender, args);
            }
        }

        /// <summary>
        /// Requires at least one RestoreInfo. Each row keeps its RestoreItem in Tag so that
        /// lvwDefault_ItemChecked can write the check state back.
        /// </summary>
        private void LoadDefault()
        {
            this.currentRestore = restoreManager.RestoreInfos[0];
            restoreManager.CurrentRestoreInfo = currentRestore;
            foreach (RestoreItem item in currentRestore.RestoreItems)
            {
                // When the channel string matches that CustomVersion constant, "Ring" stays in
                // RestoreItems with IsCheck false but gets no row, so the user cannot re-check it.
                if (item.Name == "Ring")
                {
                    if (Common.GetJudgeChannelString() == CustomVersion.VERSION_LENOVO)
                    {
                        item.IsCheck = false;
                        continue;
                    }
                }

                ListViewItem li = new ListViewItem(item.Text);
                li.Checked = item.IsCheck;
                li.Tag = item;
                this.lvwDefault.Items.Add(li);
                // A group value other than these three leaves the row without a group.
                switch (item.Group)
                {
                    case RestoreGroup.System:
                        li.Group = lvwDefault.Groups["System"];
                        break;
                    case RestoreGroup.Third:
                        li.Group = lvwDefault.Groups["Third"];
                        break;
                    case RestoreGroup.Other:
                        li.Group = lvwDefault.Groups["Other"];
                        break;
                }
            }
        }

        /// <summary>
        /// Changing Checked raises ItemChecked for each row, so the RestoreItems are updated as
        /// well.
        /// </summary>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in this.lvwDefault.Items)
            {
                item.Checked = true;
            }
        }

        private void btnSelectNo_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in this.lvwDefault.Items)
            {
                item.Checked = false;
            }
        }
        /// <summary>
        /// Flips each row, so with rows A checked and B unchecked, A ends up unchecked and B
        /// checked.
        /// </summary>
        private void btnSelectInv_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in this.lvwDefault.Items)
            {
                item.Checked = !item.Checked;
            }
        }

        /// <summary>
        /// Any custom row counts, even an unchecked one. The default list only counts when at least
        /// one row is checked.
        /// </summary>
        private void btn_Ok_Click(object sender, EventArgs e)
        {
            bool hasItem = this.lvwCustom.Items.Count > 0;
            if (!hasItem)
            {
                foreach (ListViewItem it in this.lvwDefault.Items)
                {
                    if (it.Checked)
                    {
                        hasItem = true;
                        break;
                    }
                }
            }

            if (hasItem)
            {
                // The finally block turns the buttons back on whether Execute returns or throws.
                try
                {
                    SetControlEnabled(false);
                    this.currentRestore.Memo = this.txtMemo.Text;
                    this.restoreManager.Execute();
                }
                finally
                {
                    SetControlEnabled(true);
                }
            }
            else
            {
                MessageBox.Show(dataRestore.LanguageService.GetString("MobileSyncGuide.Text.NoItemSelected"), this.dataRestore.LanguageService.GetString("Common.Message.Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// The selection buttons and the memo box are left as they are.
        /// </summary>
        private void SetControlEnabled(bool enabled)
        {
            btnAdd.Enabled = enabled;
            btnDel.Enabled = enabled;
            btn_exit.Enabled = enabled;
            btn_Ok.Enabled = enabled;
        }

        /// <summary>
        /// path is filled by the browser dialog and is used only when the result is OK.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            string path = string.Empty;
            bool exists = false;
            DialogResult chooseBackupItem = AndroidBrowser.ShownDialog(this, this.dataRestore, out path);
            if (DialogResult.OK == chooseBackupItem)
            {
                // A duplicate is found by comparing the first column's text with path exactly, so
                // paths that differ in letter case or in a trailing '/' both get added.
                for (int i = 0; i < this.lvwCustom.Items.Count; i++)
                {
                    if (this.lvwCustom.Items[i].SubItems[0].Text == path)
                    {
                        exists = true;
                        break;
                    }
                }
                if (!exists)
                {
                    // The new item joins currentRestore.RestoreItems at once, so Execute picks it
                    // up. btnDel removes it through the Tag link set below.
                    RestoreItem item = new RestoreItem(this.currentRestore);
                    this.currentRestore.RestoreItems.Add(item);
                    item.Group = RestoreGroup.Custom;
                    item.IsCheck = true;
                    item.Name = RestoreGroup.Custom.ToString();
                    item.RestoreKind = RestoreKind.Micro;
                    this.BuildRestoreItem(item, path);
                    ListViewItem guiItem = new ListViewItem(path);
                    guiItem.Name = path;
                    guiItem.Checked = true;
                    guiItem.Tag = item;
                    this.lvwCustom.Items.Add(guiItem);
                }
            }
        }

        /// <summary>
        /// Splitting "/sdcard/DCIM/a.jpg" on '/' yields "a.jpg" as the detail's file name. A path
        /// that ends in '/' yields an empty name. An empty or null path adds no detail.
        /// </summary>
        private void BuildRestoreItem(RestoreItem item, string path)
        {
            if (!string.IsNullOrEmpty(path))  //路径转换为备份详细信息
            {
                string[] names = path.Split('/');
                string fileName = names[names.Length - 1];
                ItemDetail detail = new ItemDetail(item, fileName, path);
                item.ItemDetails.Add(detail);
            }
        }

        private void btnDel_Click(object sender, EventArgs e)
        {
            if (this.lvwCustom.CheckedItems.Count > 0)
            {
                // The loop runs backwards because removing a row also removes it from
                // CheckedItems. With two checked rows, i goes 1 then 0, so the indexes stay valid
                // as the collection shrinks.
                for (int i = this.lvwCustom.CheckedItems.Count - 1; i >= 0; i--)
                {
                    ListViewItem item = this.lvwCustom.CheckedItems[i];
                    RestoreItem restoreItem = item.Tag as RestoreItem;
                    // Removing the RestoreItem found through Tag keeps the profile in step with
                    // the list.
                    this.currentRestore.RestoreItems.Remove(restoreItem);
                    this.lvwCustom.Items.Remove(item);
                }
            }
        }

        private void btn_exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Also wired to lvwCustom's ItemChecked. Every row in either list must carry a RestoreItem
        /// in Tag, or the cast yields null and the assignment throws.
        /// </summary>
        private void lvwDefault_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            (e.Item.Tag as RestoreItem).IsCheck = e.Item.Checked;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // Unsubscribing stops the device object from calling into the disposed form and from
            // holding a reference to it.
            if (disposing)
            {
                this.dataRestore.Android.Connect -= ConnectedEvent;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree: the default list with its select bar on the left, the custom
        /// list with its Add and Delete bar on the right, and the memo box and buttons below. The
        /// "#" texts are placeholders that DoChangeLanguage overwrites.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCommBackup = new System.Windows.Forms.Label();
            this.lblCustomBackup = new System.Windows.Forms.Label();
            this.pnlMain = new PriviZo.Plugin.GDIControlLib.Controls.RoundPanel();
            this.txtMemo = new PriviZo.Plugin.GDIControlLib.Controls.SkinTextBox();
            this.pnlComm = new PriviZo.Plugin.GDIControlLib.Controls.RoundPanel();
            this.lvwDefault = new PriviZo.Plugin.GDIControlLib.Controls.SkinListView();
            this.pnlSelect = new PriviZo.Plugin.GDIControlLib.Controls.RoundPanel();
            this.btnSelectInv = new PriviZo.Plugin.GDIControlLib.Controls.FadeButton();
            this.btnSelectNo = new PriviZo.Plugin.GDIControlLib.Controls.FadeButton();
            this.btnSelectAll = new PriviZo.Plugin.GDIControlLib.Controls.FadeButton();
            this.pnlCustom = new PriviZo.Plugin.GDIControlLib.Controls.RoundPanel();
            this.pnlActive = new PriviZo.Plugin.GDIControlLib.Controls.RoundPanel();
            this.btnDel = new PriviZo.Plugin.GDIControlLib.Controls.FadeButton();
            this.btnAdd = new PriviZo.Plugin.GDIControlLib.Controls.FadeButton();
            this.lvwCustom = new PriviZo.Plugin.GDIControlLib.Controls.SkinListView();
            this.lblMemo = new System.Windows.Forms.Label();
            this.btn_Ok = new PriviZo.Plugin.GDIControlLib.Controls.FadeButton();
            this.btn_exit = new PriviZo.Plugin.GDIControlLib.Controls.FadeButton();
            this.pnlMain.SuspendLayout();
            this.pnlComm.SuspendLayout();
            this.pnlSelect.SuspendLayout();
            this.pnlCustom.SuspendLayout();
            this.pnlActive.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblCommBackup
            // 
            this.lblCommBackup.AutoSize = true;
            this.lblCommBackup.BackColor = System.Drawing.Color.Transparent;
            this.lblCommBackup.Location = new System.Drawing.Point(3, 12);
            this.lblCommBackup.Name = "lblCommBackup";
            this.lblCommBackup.Size = new System.Drawing.Size(83, 12);
            this.lblCommBackup.TabIndex = 0;
            this.lblCommBackup.Text = "#常用备份项目";
            // 
            // lblCustomBackup
            // 
            this.lblCustomBackup.AutoSize = true;
            this.lblCustomBackup.BackColor = System.Drawing.Color.Transparent;
            this.lblCustomBackup.Location = new System.Drawing.Point(440, 12);
            this.lblCustomBackup.Name = "lblCustomBackup";
            this.lblCustomBackup.Size = new System.Drawing.Size(95, 12);
            this.lblCustomBackup.TabIndex = 0;
            this.lblCustomBackup.Text = "#自定义备份项目";
            // 
            // pnlMain
            // 
            this.pnlMain.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(118)))), ((int)(((byte)(189)))));
            this.pnlMain.BorderWidth = 1;
            this.pnlMain.Controls.Add(this.txtMemo);
            this.pnlMain.Controls.Add(this.pnlComm);
            this.pnlMain.Controls.Add(this.pnlCustom);
            this.pnlMain.Controls.Add(this.lblCustomBackup);
            this.pnlMain.Controls.Add(this.lblMemo);
            this.pnlMain.Controls.Add(this.lblCommBackup);
            this.pnlMain.Location = new System.Drawing.Point(5, 52);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Radius = 12;
            this.pnlMain.Size = new System.Drawing.Size(775, 500);
            this.pnlMain.TabIndex = 1;
            // 
            // txtMemo
            // 
            this.txtMemo.BackColor = System.Drawing.SystemColors.Info;
            this.txtMemo.Location = new System.Drawing.Point(5, 437);
            this.txtMemo.Multiline = true;
            this.txtMemo.Name = "txtMemo";
            this.txtMemo.Padding = new System.Windows.Forms.Padding(5);
            this.txtMemo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMemo.Size = new System.Drawing.Size(767, 60);
            this.txtMemo.Splitter = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.txtMemo.TabIndex = 14;
            this.txtMemo.ToolTip = null;
            // 
            // pnlComm
            // 
            this.pnlComm.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlComm.Controls.Add(this.lvwDefault);
            this.pnlComm.Controls.Add(this.pnlSelect);
            this.pnlComm.Location = new System.Drawing.Point(5, 31);
            this.pnlComm.Name = "pnlComm";
            this.pnlComm.Size = new System.Drawing.Size(419, 380);
            this.pnlComm.TabIndex = 1;
            // 
            // lvwDefault
            // 
            this.lvwDefault.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvwDefault.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwDefault.Location = new System.Drawing.Point(0, 0);
            this.lvwDefault.Name = "lvwDefault";
            this.lvwDefault.Size = new System.Drawing.Size(417, 343);
            this.lvwDefault.TabIndex = 1;
            this.lvwDefault.UseCompatibleStateImageBehavior = false;
            this.lvwDefault.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvwDefault_ItemChecked);
            // 
            // pnlSelect
            // 
            this.pnlSelect.BackgroundImage = PriviZo.Plugin.Properties.Resources.BottomPanel_Background;
            this.pnlSelect.Controls.Add(this.btnSelectInv);
            this.pnlSelect.Controls.Add(this.btnSelectNo);
            this.pnlSelect.Controls.Add(this.btnSelectAll);
            this.pnlSelect.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlSelect.Location = new System.Drawing.Point(0, 343);
            this.pnlSelect.Name = "pnlSelect";
            this.pnlSelect.Size = new System.Drawing.Size(417, 35);
            this.pnlSelect.TabIndex = 0;
            // 
            // btnSelectInv
            // 
            this.btnSelectInv.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectInv.Image = PriviZo.Plugin.Properties.Resources.SelectInv;
            this.btnSelectInv.Location = new System.Drawing.Point(339, 6);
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
            this.btnSelectNo.Image = PriviZo.Plugin.Properties.Resources.SelectNone;
            this.btnSelectNo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSelectNo.Location = new System.Drawing.Point(258, 5);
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
            this.btnSelectAll.Image = PriviZo.Plugin.Properties.Resources.SelectAll;
            this.btnSelectAll.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSelectAll.Location = new System.Drawing.Point(177, 5);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(75, 25);
            this.btnSelectAll.TabIndex = 0;
            this.btnSelectAll.TabStop = false;
            this.btnSelectAll.Text = "#全选";
            this.btnSelectAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSelectAll.UseVisualStyleBackColor = false;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // pnlCustom
            // 
            this.pnlCustom.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlCustom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlCustom.Controls.Add(this.pnlActive);
            this.pnlCustom.Controls.Add(this.lvwCustom);
            this.pnlCustom.Location = new System.Drawing.Point(441, 31);
            this.pnlCustom.Name = "pnlCustom";
            this.pnlCustom.Size = new System.Drawing.Size(331, 380);
            this.pnlCustom.TabIndex = 1;
            // 
            // pnlActive
            // 
            this.pnlActive.BackgroundImage = PriviZo.Plugin.Properties.Resources.BottomPanel_Background;
            this.pnlActive.Controls.Add(this.btnDel);
            this.pnlActive.Controls.Add(this.btnAdd);
            this.pnlActive.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlActive.Location = new System.Drawing.Point(0, 343);
            this.pnlActive.Name = "pnlActive";
            this.pnlActive.Size = new System.Drawing.Size(329, 35);
            this.pnlActive.TabIndex = 0;
            // 
            // btnDel
            // 
            this.btnDel.Location = new System.Drawing.Point(251, 5);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(75, 25);
            this.btnDel.TabIndex = 0;
            this.btnDel.TabStop = false;
            this.btnDel.Text = "#删除";
            this.btnDel.UseVisualStyleBackColor = false;
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(170, 5);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 25);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.TabStop = false;
            this.btnAdd.Text = "#添加";
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lvwCustom
            // 
            this.lvwCustom.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvwCustom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwCustom.Location = new System.Drawing.Point(0, 0);
            this.lvwCustom.Name = "lvwCustom";
            this.lvwCustom.Size = new System.Drawing.Size(329, 378);
            this.lvwCustom.TabIndex = 1;
            this.lvwCustom.UseCompatibleStateImageBehavior = false;
            this.lvwCustom.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvwDefault_ItemChecked);
            // 
            // lblMemo
            // 
            this.lblMemo.AutoSize = true;
            this.lblMemo.BackColor = System.Drawing.Color.Transparent;
            this.lblMemo.Location = new System.Drawing.Point(3, 422);
            this.lblMemo.Name = "lblMemo";
            this.lblMemo.Size = new System.Drawing.Size(35, 12);
            this.lblMemo.TabIndex = 0;
            this.lblMemo.Text = "#备注";
            // 
            // btn_Ok
            // 
            this.btn_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Ok.Location = new System.Drawing.Point(623, 563);
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Size = new System.Drawing.Size(75, 25);
            this.btn_Ok.TabIndex = 37;
            this.btn_Ok.TabStop = false;
            this.btn_Ok.Text = "#备份";
            this.btn_Ok.UseVisualStyleBackColor = false;
            this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
            // 
            // btn_exit
            // 
            this.btn_exit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_exit.Location = new System.Drawing.Point(705, 563);
            this.btn_exit.Name = "btn_exit";
            this.btn_exit.Size = new System.Drawing.Size(75, 25);
            this.btn_exit.TabIndex = 37;
            this.btn_exit.TabStop = false;
            this.btn_exit.Text = "#关闭";
            this.btn_exit.UseVisualStyleBackColor = false;
            this.btn_exit.Click += new System.EventHandler(this.btn_exit_Click);
            // 
            // BackupForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(785, 600);
            this.Controls.Add(this.btn_Ok);
            this.Controls.Add(this.btn_exit);
            this.Controls.Add(this.pnlMain);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "BackupForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BackupForm";
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.pnlComm.ResumeLayout(false);
            this.pnlSelect.ResumeLayout(false);
            this.pnlCustom.ResumeLayout(false);
            this.pnlActive.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
