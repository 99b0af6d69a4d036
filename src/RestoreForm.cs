/*
 * Windows Forms dialog that lists known backups in a tree, shows the items of the chosen backup as
 * checkable, grouped rows, and restores the checked ones through a RestoreManager. InitControls
 * builds the columns, groups and root node, creates the manager and fills the tree. Choosing a
 * tree node fills the list, the memo box and the info label. Every check change is copied into the
 * row's RestoreItem.IsCheck. Adding or deleting a backup edits manager.BackupInfo and saves it
 * with SaveBackInfo, and saving a memo rewrites that backup's Restore.Info file. Connection
 * changes from the Android object enable or disable the restore button on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using PriviZo.Framework;
using PriviZo.ndUtility;
using PriviZo.Plugin.GDIControlLib.Controls;
using System.Resources;
using PriviZo.Plugin.GDIControlLib;

namespace PriviZo.Plugin
{
    public class RestoreForm : PluginForm
    {
        private IContainer components;
        private FadeButton btn_Ok;
        private FadeButton btn_exit;
        private FadeButton btnAdd;
        private FadeButton btnDelete;
        private RoundPanel pnlMain;
        private RoundPanel pnlTop;
        private LayoutContainer ndLayoutContainer1;
        private GDITreeView ndTree;
        private SkinListView lvwDefault;
        private RoundPanel pnlInfo;
        private SkinTextBox txtMemo;
        private Label lblmemo;
        private FadeButton btnReSelect;
        private FadeButton btnSelectNone;
        private FadeButton btnSelectAll;
        private RoundPanel pnlRestoreInfo;
        private FadeButton btnSaveMemo;
        private Label lblInfo;
        /// <summary>
        /// Supplies the Android connection, the language service and the skin resources. It is set
        /// in the constructor before InitControls runs, because every later method reads it.
        /// </summary>
        private AndroidDataRestore dataRestore;
        /// <summary>
        /// Holds the backup list (RestoreInfos, BackupInfo), the selected backup
        /// (CurrentRestoreInfo) and the restore action. It is null until InitControls creates it,
        /// so nothing may touch it before then.
        /// </summary>
        private RestoreManager manager;
        
        /// <summary>
        /// Disposes the designer component container along with the form when disposing is true.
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
        /// Builds the layout. The tree sits in a 200-pixel left panel, the item list is docked at
        /// the top of the right panel (296 high), the memo and info panel fills the space below it,
        /// and the status strip holds the three selection buttons. Layout is suspended while
        /// controls are added and resumed once at the end, so the form is not laid out repeatedly.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources=new System.ComponentModel.ComponentResourceManager(typeof(PriviZo.Plugin.RestoreForm));
            this.pnlMain = new GDIControlLib.Controls.RoundPanel();
            this.ndLayoutContainer1 = new GDIControlLib.Controls.LayoutContainer();
            this.ndTree = new GDIControlLib.Controls.GDITreeView();
            this.pnlInfo = new GDIControlLib.Controls.RoundPanel();
            this.lblmemo = new System.Windows.Forms.Label();
            this.pnlRestoreInfo = new GDIControlLib.Controls.RoundPanel();
            this.btnSaveMemo = new GDIControlLib.Controls.FadeButton();
            this.lblInfo = new System.Windows.Forms.Label();
            this.txtMemo = new GDIControlLib.Controls.SkinTextBox();
            this.lvwDefault = new GDIControlLib.Controls.SkinListView();
            this.btnReSelect = new GDIControlLib.Controls.FadeButton();
            this.btnSelectNone = new GDIControlLib.Controls.FadeButton();
            this.btnSelectAll = new GDIControlLib.Controls.FadeButton();
            this.pnlTop = new GDIControlLib.Controls.RoundPanel();
            this.btnAdd = new GDIControlLib.Controls.FadeButton();
            this.btnDelete = new GDIControlLib.Controls.FadeButton();
            this.btn_Ok = new GDIControlLib.Controls.FadeButton();
            this.btn_exit = new GDIControlLib.Controls.FadeButton();
            this.pnlMain.SuspendLayout();
            this.ndLayoutContainer1.Panel1.SuspendLayout();
            this.ndLayoutContainer1.Panel2.SuspendLayout();
            this.ndLayoutContainer1.PanelStatus.SuspendLayout();
            this.pnlInfo.SuspendLayout();
            this.pnlRestoreInfo.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            //
            //pnlMain
            //
            this.pnlMain.Controls.Add(this.ndLayoutContainer1);
            this.pnlMain.Controls.Add(this.pnlTop);
            this.pnlMain.Location = new System.Drawing.Point(5, 52);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Radius = 12;
            this.pnlMain.RoundStyle = GDIControlLib.RectangleCorners.TopLeft|GDIControlLib.RectangleCorners.TopRight;
            this.pnlMain.Size = new System.Drawing.Size(775, 500);
            this.pnlMain.TabIndex = 41;
            //
            //ndLayoutContainer1
            //
            this.ndLayoutContainer1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.ndLayoutContainer1.Button1Enabled = true;
            this.ndLayoutContainer1.Button1Visible = false;
            this.ndLayoutContainer1.Button2Enabled = true;
            this.ndLayoutContainer1.Button2Visible = false;
            this.ndLayoutContainer1.Button3Enabled = true;
            this.ndLayoutContainer1.Button3Visible = false;
            this.ndLayoutContainer1.Button4Enabled = true;
            this.ndLayoutContainer1.Button4Visible = false;
            this.ndLayoutContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ndLayoutContainer1.GridLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(118)))), ((int)(((byte)(189)))));
            this.ndLayoutContainer1.InfoPanelVisible = false;
            this.ndLayoutContainer1.InfoTitle = "Title";
            this.ndLayoutContainer1.LeftMaxWidth = 712;
            this.ndLayoutContainer1.LeftMinWidth = 20;
            this.ndLayoutContainer1.Location = new System.Drawing.Point(0, 37);
            this.ndLayoutContainer1.Name = "ndLayoutContainer1";
            this.ndLayoutContainer1.Padding = new System.Windows.Forms.Padding(1);
            //
            //ndLayoutContainer1.Panel1
            //
            this.ndLayoutContainer1.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(221)))), ((int)(((byte)(229)))));
            this.ndLayoutContainer1.Panel1.BorderColor = System.Drawing.Color.Transparent;
            this.ndLayoutContainer1.Panel1.Controls.Add(this.ndTree);
            this.ndLayoutContainer1.Panel1.Location = new System.Drawing.Point(0, 0);
            this.ndLayoutContainer1.Panel1.Margin = new System.Windows.Forms.Padding(0);
            this.ndLayoutContainer1.Panel1.Name = "Panel1";
            this.ndLayoutContainer1.Panel1.RoundStyle = GDIControlLib.RectangleCorners.None;
            this.ndLayoutContainer1.Panel1.Size = new System.Drawing.Size(200, 438);
            this.ndLayoutContainer1.Panel1.TabIndex = 0;
            this.ndLayoutContainer1.Panel1Width = 200;
            //
            //ndLayoutContainer1.Panel2
            //
            this.ndLayoutContainer1.Panel2.BorderColor = System.Drawing.Color.Transparent;
            this.ndLayoutContainer1.Panel2.Controls.Add(this.pnlInfo);
            this.ndLayoutContainer1.Panel2.Controls.Add(this.lvwDefault);
            this.ndLayoutContainer1.Panel2.Location = new System.Drawing.Point(1, 0);
            this.ndLayoutContainer1.Panel2.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.ndLayoutContainer1.Panel2.Name = "Panel2";
            this.ndLayoutContainer1.Panel2.RoundStyle = GDIControlLib.RectangleCorners.None;
            this.ndLayoutContainer1.Panel2.Size = new System.Drawing.Size(572, 438);
            this.ndLayoutContainer1.Panel2.TabIndex = 1;
            this.ndLayoutContainer1.Panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(241)))));
            this.ndLayoutContainer1.Panel3.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(241)))));
            this.ndLayoutContainer1.Panel3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ndLayoutContainer1.Panel3.Location = new System.Drawing.Point(0, 439);
            this.ndLayoutContainer1.Panel3.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.ndLayoutContainer1.Panel3.Name = "Panel3";
            this.ndLayoutContainer1.Panel3.RoundStyle = GDIControlLib.RectangleCorners.None;
            this.ndLayoutContainer1.Panel3.Size = new System.Drawing.Size(200, 1);
            this.ndLayoutContainer1.Panel3.TabIndex = 3;
            this.ndLayoutContainer1.Panel4.BackgroundImage=((System.Drawing.Image)(resources.GetObject("ndLayoutContainer1.Panel4.BackgroundImage")));
            this.ndLayoutContainer1.Panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ndLayoutContainer1.Panel4.Location = new System.Drawing.Point(0, 438);
            this.ndLayoutContainer1.Panel4.Margin = new System.Windows.Forms.Padding(0);
            this.ndLayoutContainer1.Panel4.Name = "pnlTools";
            this.ndLayoutContainer1.Panel4.Size = new System.Drawing.Size(200, 23);
            this.ndLayoutContainer1.Panel4.TabIndex = 0;
            this.ndLayoutContainer1.PanelStatus.BackgroundImage=((System.Drawing.Image)(resources.GetObject("ndLayoutContainer1.PanelStatus.BackgroundImage")));
            this.ndLayoutContainer1.PanelStatus.Controls.Add(this.btnReSelect);
            this.ndLayoutContainer1.PanelStatus.Controls.Add(this.btnSelectNone);
            this.ndLayoutContainer1.PanelStatus.Controls.Add(this.btnSelectAll);
            this.ndLayoutContainer1.PanelStatus.Location = new System.Drawing.Point(1, 438);
            this.ndLayoutContainer1.PanelStatus.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.ndLayoutContainer1.PanelStatus.Name = "PanelStatus";
            this.ndLayoutContainer1.PanelStatus.Size = new System.Drawing.Size(572, 23);
            this.ndLayoutContainer1.PanelStatus.TabIndex = 6;
            this.ndLayoutContainer1.RoundStyle = GDIControlLib.RectangleCorners.None;
            this.ndLayoutContainer1.Size = new System.Drawing.Size(775, 463);
            this.ndLayoutContainer1.StatusLeftText = "";
            this.ndLayoutContainer1.StatusLeftVisible = true;
            this.ndLayoutContainer1.StatusRightIcon = null;
            this.ndLayoutContainer1.StatusRightLabelVisible = false;
            this.ndLayoutContainer1.StatusRightText = "";
            this.ndLayoutContainer1.StatusRightVisible = true;
            this.ndLayoutContainer1.TabIndex = 42;
            //
            //ndTree
            //
            this.ndTree.AutoScroll = true;
            this.ndTree.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(221)))), ((int)(((byte)(229)))));
            this.ndTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ndTree.ImageList = null;
            this.ndTree.Location = new System.Drawing.Point(0, 0);
            this.ndTree.Name = "ndTree";
            this.ndTree.Size = new System.Drawing.Size(200, 438);
            this.ndTree.SuspendRefreshUI = false;
            this.ndTree.TabIndex = 0;
            this.ndTree.SelectedIndexChanged += new GDIControlLib.Controls.GDITreeView.SelectedIndexChangedEventHandler(this.ndTree_SelectedIndexChanged);
            //
            //pnlInfo
            //
            this.pnlInfo.Controls.Add(this.lblmemo);
            this.pnlInfo.Controls.Add(this.pnlRestoreInfo);
            this.pnlInfo.Controls.Add(this.txtMemo);
            this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlInfo.Location = new System.Drawing.Point(0, 296);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Size = new System.Drawing.Size(572, 142);
            this.pnlInfo.TabIndex = 1;
            //
            //lblmemo
            //
            this.lblmemo.AutoSize = true;
            this.lblmemo.Location = new System.Drawing.Point(3, 52);
            this.lblmemo.Name = "lblmemo";
            this.lblmemo.Size = new System.Drawing.Size(35, 12);
            this.lblmemo.TabIndex = 0;
            this.lblmemo.Text = "#备注";
            //
            //pnlRestoreInfo
            //
            this.pnlRestoreInfo.Anchor = System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Left|System.Windows.Forms.AnchorStyles.Right;
            this.pnlRestoreInfo.BackgroundImage = PriviZo.Plugin.Properties.Resources.StatusBar_Background2;
            this.pnlRestoreInfo.Controls.Add(this.btnSaveMemo);
            this.pnlRestoreInfo.Controls.Add(this.lblInfo);
            this.pnlRestoreInfo.Location = new System.Drawing.Point(0, 0);
            this.pnlRestoreInfo.Name = "pnlRestoreInfo";
            this.pnlRestoreInfo.Size = new System.Drawing.Size(572, 41);
            this.pnlRestoreInfo.Splitter = new System.Windows.Forms.Padding(1);
            this.pnlRestoreInfo.TabIndex = 42;
            //
            //btnSaveMemo
            //
            this.btnSaveMemo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnSaveMemo.Location = new System.Drawing.Point(492, 10);
            this.btnSaveMemo.Name = "btnSaveMemo";
            this.btnSaveMemo.Size = new System.Drawing.Size(75, 25);
            this.btnSaveMemo.TabIndex = 41;
            this.btnSaveMemo.TabStop = false;
            this.btnSaveMemo.Text = "#修改备注";
            this.btnSaveMemo.UseVisualStyleBackColor = false;
            this.btnSaveMemo.Click += new System.EventHandler(this.btnSaveMemo_Click);
            //
            //lblInfo
            //
            this.lblInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblInfo.AutoEllipsis = true;
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.ForeColor = System.Drawing.Color.Black;
            this.lblInfo.Location = new System.Drawing.Point(12, 14);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(458, 23);
            this.lblInfo.TabIndex = 1;
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //txtMemo
            //
            this.txtMemo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtMemo.BackColor = System.Drawing.SystemColors.Info;
            this.txtMemo.Location = new System.Drawing.Point(50, 51);
            this.txtMemo.Multiline = true;
            this.txtMemo.Name = "txtMemo";
            this.txtMemo.Padding = new System.Windows.Forms.Padding(5);
            this.txtMemo.ReadOnly = false;
            this.txtMemo.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtMemo.Size = new System.Drawing.Size(520, 80);
            this.txtMemo.Splitter = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.txtMemo.TabIndex = 3;
            this.txtMemo.ToolTip = null;
            //
            //lvwDefault
            //
            this.lvwDefault.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvwDefault.Dock = System.Windows.Forms.DockStyle.Top;
            this.lvwDefault.Location = new System.Drawing.Point(0, 0);
            this.lvwDefault.Name = "lvwDefault";
            this.lvwDefault.Size = new System.Drawing.Size(572, 296);
            this.lvwDefault.TabIndex = 0;
            this.lvwDefault.UseCompatibleStateImageBehavior = false;
            this.lvwDefault.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvwDefault_ItemChecked);
            //
            //btnReSelect
            //
            this.btnReSelect.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnReSelect.Location = new System.Drawing.Point(493, 2);
            this.btnReSelect.Name = "btnReSelect";
            this.btnReSelect.Size = new System.Drawing.Size(73, 21);
            this.btnReSelect.TabIndex = 40;
            this.btnReSelect.TabStop = false;
            this.btnReSelect.Text = "#反选";
            this.btnReSelect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnReSelect.UseVisualStyleBackColor = false;
            this.btnReSelect.Click += new System.EventHandler(this.btnReSelect_Click);
            //
            //btnSelectNone
            //
            this.btnSelectNone.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnSelectNone.Location = new System.Drawing.Point(414, 2);
            this.btnSelectNone.Name = "btnSelectNone";
            this.btnSelectNone.Size = new System.Drawing.Size(73, 21);
            this.btnSelectNone.TabIndex = 40;
            this.btnSelectNone.TabStop = false;
            this.btnSelectNone.Text = "#不选";
            this.btnSelectNone.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSelectNone.UseVisualStyleBackColor = false;
            this.btnSelectNone.Click += new System.EventHandler(this.btnSelectNone_Click);
            //
            //btnSelectAll
            //
            this.btnSelectAll.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnSelectAll.Location = new System.Drawing.Point(338, 2);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(73, 21);
            this.btnSelectAll.TabIndex = 40;
            this.btnSelectAll.TabStop = false;
            this.btnSelectAll.Text = "#全选";
            this.btnSelectAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSelectAll.UseVisualStyleBackColor = false;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            //
            //pnlTop
            //
            this.pnlTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(212)))), ((int)(((byte)(246)))));
            this.pnlTop.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(118)))), ((int)(((byte)(189)))));
            this.pnlTop.BorderWidth = 1;
            this.pnlTop.Controls.Add(this.btnAdd);
            this.pnlTop.Controls.Add(this.btnDelete);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Radius = 12;
            this.pnlTop.RoundStyle = GDIControlLib.RectangleCorners.TopLeft|GDIControlLib.RectangleCorners.TopRight;
            this.pnlTop.Size = new System.Drawing.Size(775, 37);
            this.pnlTop.TabIndex = 41;
            //
            //btnAdd
            //
            this.btnAdd.Location = new System.Drawing.Point(5, 6);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 25);
            this.btnAdd.TabIndex = 40;
            this.btnAdd.TabStop = false;
            this.btnAdd.Text = "#添加";
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            //
            //btnDelete
            //
            this.btnDelete.Location = new System.Drawing.Point(86, 6);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(75, 25);
            this.btnDelete.TabIndex = 40;
            this.btnDelete.TabStop = false;
            this.btnDelete.Text = "#删除";
            this.btnDelete.UseVisualStyleBackColor = false;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            //
            //btn_Ok
            //
            this.btn_Ok.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btn_Ok.Location = new System.Drawing.Point(614, 563);
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Size = new System.Drawing.Size(75, 25);
            this.btn_Ok.TabIndex = 40;
            this.btn_Ok.TabStop = false;
            this.btn_Ok.Text = "#还原";
            this.btn_Ok.UseVisualStyleBackColor = false;
            this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
            //
            //btn_exit
            //
            this.btn_exit.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btn_exit.Location = new System.Drawing.Point(696, 563);
            this.btn_exit.Name = "btn_exit";
            this.btn_exit.Size = new System.Drawing.Size(75, 25);
            this.btn_exit.TabIndex = 39;
            this.btn_exit.TabStop = false;
            this.btn_exit.Text = "#关闭";
            this.btn_exit.UseVisualStyleBackColor = false;
            this.btn_exit.Click += new System.EventHandler(this.btn_exit_Click);
            //
            //RestoreForm
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(785, 601);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.btn_Ok);
            this.Controls.Add(this.btn_exit);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "RestoreForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RestoreForm";
            this.pnlMain.ResumeLayout(false);
            this.ndLayoutContainer1.Panel1.ResumeLayout(false);
            this.ndLayoutContainer1.Panel2.ResumeLayout(false);
            this.ndLayoutContainer1.PanelStatus.ResumeLayout(false);
            this.pnlInfo.ResumeLayout(false);
            this.pnlInfo.PerformLayout();
            this.pnlRestoreInfo.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The caller owns dataRestore. InitializeComponent must run first because InitControls
        /// configures the controls it creates.
        /// </summary>
        public RestoreForm(AndroidDataRestore dataRestore) { 
			InitializeComponent();
			this.dataRestore = dataRestore;
            // Connect is raised for both connecting and disconnecting; ConnectedEvent reads
            // IsConnected to tell them apart.
            this.dataRestore.Android.Connect += new EventHandler(ConnectedEvent);
			InitControls();
		}
		
		protected override void OnClosed(EventArgs e)
        {
            // Removal works with a fresh delegate because delegates compare by target and method.
            // Without it, the Android object would keep the closed form alive and keep calling
            // into its disposed controls.
            this.dataRestore.Android.Connect -= new EventHandler(ConnectedEvent);
            base.OnClosed(e);
        }

		/// <summary>
		/// Order matters here. Columns, groups and the "root" node must exist before
		/// DoChangeLanguage, which looks them up by index and key. The manager must exist before
		/// SetSkin and LoadDefault, and LoadDefault reads manager.RestoreInfos.
		/// </summary>
		protected void InitControls()
        {
            ImageList img = new ImageList(); 
			img.Images.Add(PriviZo.Plugin.Properties.Resources.icon_Restore);
            this.ndTree.ImageList = img;
            this.ndTree.Nodes.Clear();
            // The key "root" is how DoChangeLanguage, LoadDefault and AddRestoreItem find this
            // node.
            this.ndTree.Nodes.Add("root", "#可选择的备份", true);

            this.lvwDefault.Columns.Clear();
            this.lvwDefault.View = View.Details;
            this.lvwDefault.GridLines = true;
            this.lvwDefault.FullRowSelect = true;
            this.lvwDefault.HideSelection = false;
            this.lvwDefault.MultiSelect = true;
            this.lvwDefault.LabelEdit = false;
            this.lvwDefault.CheckBoxes = true;

            // The first column takes whatever width the second (150) does not use, keeping a
            // 30-pixel margin. For example, the designer width of 572 gives 572 - 180 = 392.
            this.lvwDefault.Columns.Add("#备份选项", this.lvwDefault. Width - 180);
            this.lvwDefault.Columns.Add("#类型", 150);
            // These keys must match RestoreGroup names, because rows are placed with
            // Groups[item.Group.ToString()].
            this.lvwDefault.Groups.Add("System", "#系统");
            this.lvwDefault.Groups.Add("Third", "#第三方");
            this.lvwDefault.Groups.Add("Other", "#其他");
            this.lvwDefault.Groups.Add("Custom", "#自定义");

            this.manager = new RestoreManager(this, this.dataRestore, ActionType.Restore);
            SetSkin();
            this.DoChangeLanguage();

            LoadDefault();

		}
        
		/// <summary>
		/// Skinning runs only when ResourceImpl is present; otherwise the buttons keep the designer
		/// look.
		/// </summary>
		private void SetSkin()
        {
            IResource skin = this.dataRestore.ResourceImpl;
            if (skin != null)
            {
                base.SetSkin(skin);
                this.Icon = skin.GetIcon("icon_Backup");
                this.btn_exit.ImageMouseDown = skin.GetResource<Image>("btn_common_down");
                this.btn_exit.ImageMouseHover = skin.GetResource<Image>("btn_common_hover");
                this.btn_exit.ImageMouseLeave = skin.GetResource<Image>("btn_common_leave");
                this.btn_Ok.ImageMouseDown = skin.GetResource<Image>("btn_common_down");
                this.btn_Ok.ImageMouseHover = skin.GetResource<Image>("btn_common_hover");
                this.btn_Ok.ImageMouseLeave = skin.GetResource<Image>("btn_common_leave");
                this.btnAdd.ImageMouseDown = skin.GetResource<Image>("btn_fillet_down");
                this.btnAdd.ImageMouseHover = skin.GetResource<Image>("btn_fillet_hover");
                this.btnAdd.ImageMouseLeave = skin.GetResource<Image>("btn_fillet_leave");
                this.btnDelete.ImageMouseDown = skin.GetResource<Image>("btn_fillet_down");
                this.btnDelete.ImageMouseHover = skin.GetResource<Image>("btn_fillet_hover");
                this.btnDelete.ImageMouseLeave = skin.GetResource<Image>("btn_fillet_leave");
                this.btnSaveMemo.ImageMouseDown = skin.GetResource<Image>("btn_fillet_down");
                this.btnSaveMemo.ImageMouseHover = skin.GetResource<Image>("btn_fillet_hover");
                this.btnSaveMemo.ImageMouseLeave = skin.GetResource<Image>("btn_fillet_leave");
                this.btnSelectAll.ImageMouseDown = skin.GetResource<Image>("btn_Rect_down");
                this.btnSelectAll.ImageMouseHover = skin.GetResource<Image>("btn_Rect_hover");
                this.btnSelectAll.ImageMouseLeave = null;
                this.btnSelectNone.ImageMouseDown = skin.GetResource<Image>("btn_Rect_down");
                this.btnSelectNone.ImageMouseHover = skin.GetResource<Image>("btn_Rect_hover");
                this.btnSelectNone.ImageMouseLeave = null;
                this.btnReSelect.ImageMouseDown = skin.GetResource<Image>("btn_Rect_down");
                this.btnReSelect.ImageMouseHover = skin.GetResource<Image>("btn_Rect_hover");
                this.btnReSelect.ImageMouseLeave = null;
                // btnSaveMemo already received the fillet images above. These later rectangle
                // images are the ones that stay.
                this.btnSaveMemo.ImageMouseDown = skin.GetResource<Image>("btn_Rect_down");
                this.btnSaveMemo.ImageMouseHover = skin.GetResource<Image>("btn_Rect_hover");
                this.btnSaveMemo.ImageMouseLeave = skin.GetResource<Image>("btn_Rect_leave");
                this.btnSelectAll.Image = skin.GetResource<Image>("icon_selectall");
                this.btnSelectNone.Image = skin.GetResource<Image>("icon_selectnone");
                this.btnReSelect.Image = skin.GetResource<Image>("icon_selectinv");
            }
        }
        
		/// <summary>
		/// Overwrites every visible caption with strings from the language service. It indexes
		/// Columns[0], Columns[1], the group keys and Nodes["root"], so those must already exist.
		/// </summary>
		protected override void DoChangeLanguage()
        {
            base.DoChangeLanguage();

            this.Text = this.dataRestore.LanguageService.GetString("Restore.Text");
            this.btnAdd.Text = this.dataRestore.LanguageService.GetString("Common.Button.Add");
            this.btnDelete.Text = this.dataRestore.LanguageService.GetString("Common.Button.Del");
            this.btnSaveMemo.Text = this.dataRestore.LanguageService.GetString("Common.Button.Modify");
            this.btnSelectAll.Text = this.dataRestore.LanguageService.GetString("Common.Button.SelectAll");
            this.btnSelectNone.Text = this.dataRestore.LanguageService.GetString("Common.Button.SelectNone");
            this.btnReSelect.Text = this.dataRestore.LanguageService.GetString("Common.Button.ReSelect");
            this.btn_Ok.Text = this.dataRestore.LanguageService.GetString("Common.Button.Restore");
            this.btn_exit.Text = this.dataRestore.LanguageService.GetString("Common.Button.Exit");
            this.lblmemo.Text = this.dataRestore.LanguageService.GetString("Common.Label.Rem");

            this.ndTree.Nodes["root"].Text = this.dataRestore.LanguageService.GetString("Restore.TreeNodes.Choose");
            this.lvwDefault.Columns[0].Text = this.dataRestore.LanguageService.GetString("Backup.Columns.BackupItem");
            this.lvwDefault.Columns[1].Text = this.dataRestore.LanguageService.GetString("Common.Columns.Type");
            this.lvwDefault.Groups["System"].Header = this.dataRestore.LanguageService.GetString("Backup.Group.Sys");
            this.lvwDefault.Groups["Third"].Header = this.dataRestore.LanguageService.GetString("Backup.Group.D3");
            this.lvwDefault.Groups["Other"].Header = this.dataRestore.LanguageService.GetString("Common.Button.Other");
            this.lvwDefault.Groups["Custom"].Header = this.dataRestore.LanguageService.GetString("Backup.Group.Custom");
        }
        
		private void btn_exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        
        /// <summary>
        /// Restore needs at least one checked row. Controls are disabled while Execute runs, and
        /// the finally block turns them back on in every case: after a restore, after the no-item
        /// message, and when Execute throws. An exception still propagates after that.
        /// </summary>
        private void btn_Ok_Click(object sender, EventArgs e)
        {
            try 
            {
                if (this.lvwDefault.CheckedItems.Count > 0)
                {
                    SetControlEnabled(false);
                    this.manager.Execute();
                }
                else
                {
                    MessageBox.Show(this.dataRestore.LanguageService.GetString("Restore.Message.NoItem"), 
                        this.dataRestore.LanguageService.GetString("Common.Message.Info"), 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Information);
                }
            }
            finally
            {
                SetControlEnabled(true);
            }
        }

        /// <summary>
        /// Only the action buttons are toggled. The select-all, select-none and invert buttons stay
        /// usable.
        /// </summary>
        private void SetControlEnabled(bool enabled)
        {
            btnAdd.Enabled = enabled;
            btnDelete.Enabled = enabled;
            btnSaveMemo.Enabled = enabled;
            btn_exit.Enabled = enabled;
            btn_Ok.Enabled = enabled;
        }
        
		/// <summary>
		/// Acts only on a node whose Checked flag is set; LoadDefault and AddRestoreItem set that
		/// flag on the node they want shown. CurrentRestoreInfo is assigned even when the Tag is
		/// not a RestoreInfo (the root or the placeholder), so the manager then holds null.
		/// </summary>
		private void ndTree_SelectedIndexChanged(object sender, GDIControlLib.Controls.GDITreeView_SelectedIndexChanged_EventArgs e)
        {
            if (e.Node.Checked)
            {
                RestoreInfo restoreInfo = e.Node.Tag as RestoreInfo;
                this.manager.CurrentRestoreInfo = restoreInfo;
                // When the backup is null or has no items, the list and labels are left unchanged
                // from the previous selection.
                if (restoreInfo != null && restoreInfo.RestoreItems.Count > 0)
                {
                    this.lvwDefault.Items.Clear();
                    this.ndLayoutContainer1.StatusRightText = "";
                    string text = string.Empty;
                    ListViewItem updateItem;
                    string kindText;
                    RestoreKind kind;
                    foreach (RestoreItem item in restoreInfo.RestoreItems)
                    {
                        // Only items that succeeded at backup time are shown, and plugin items
                        // only when the plugin supports the current platform (see RestoreSupport).
                        if (item.ExcuSuccess && RestoreSupport(item))
                        {
                            if (item.Group == RestoreGroup.File)
                            {
                                // A file item is labelled by the device path of its first detail.
                                // A file item with no details gets an empty label.
                                text = item.ItemDetails.Count > 0 ? item.ItemDetails[0].MobilePath : string.Empty;
                            }
                            else 
                            {
                                text = item.Text;
                            }
                            // Tag is set before the row is added because lvwDefault_ItemChecked
                            // reads it as soon as Checked changes.
                            updateItem = new ListViewItem(text);
                            updateItem.Tag = item;
                            this.lvwDefault.Items.Add(updateItem);
                            kindText = string.Empty;
                            kind = item.RestoreKind;
                            // Labels are joined with a separator, and the trailing one is trimmed.
                            // For example, both flags give "CrossPlatform、CrossVersion" (as
                            // localized), while CrossPlatform alone gives its label with the
                            // trailing separator removed. With neither flag, no type cell is
                            // added.
                            if ((kind & RestoreKind.CrossPlatform) == RestoreKind.CrossPlatform)
                            {
                                kindText += this.dataRestore.LanguageService.GetString("Backup.Label.CrossPlatform") + "、";
                            }
                            if ((kind & RestoreKind.CrossVersion) == RestoreKind.CrossVersion)
                            {
                                kindText += this.dataRestore.LanguageService.GetString("Backup.Label.CrossVersion");
                            }
                            if (!string.IsNullOrEmpty(kindText))
                            {
                                updateItem.SubItems.Add(kindText.TrimEnd(new char[] { '、' }));
                            }
                            updateItem.Group = this.lvwDefault.Groups[item.Group.ToString()];
							// The row is already in the list when Checked is set. ItemChecked
							// therefore fires and sets the item's IsCheck to true.
							updateItem.Checked = true;
                        }
                    }
                    RefreshLabelView(restoreInfo);
                }
            }
        }
        
		/// <summary>
		/// Updates the memo in memory first, then serializes the whole RestoreInfo back into
		/// Restore.Info in its backup folder. A false return or an exception both show the failure
		/// message, but the in-memory memo keeps the new text either way.
		/// </summary>
		private void btnSaveMemo_Click(object sender, EventArgs e)
        {
            if (this.ndTree.SelectedNode != null && this.ndTree.SelectedNode.Tag is RestoreInfo)
            {
                RestoreInfo restoreInfo = this.ndTree.SelectedNode.Tag as RestoreInfo;
                restoreInfo.Memo = this.txtMemo.Text;
                try
                {
                    if (Common.Serialize(restoreInfo.BackupFolder + "\\Restore.Info", restoreInfo))
                    {
                        MessageBox.Show(this.dataRestore.LanguageService.GetString("Restore.Message.MakeSuccess"),
                            this.dataRestore.LanguageService.GetString("Common.Message.Info"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(this.dataRestore.LanguageService.GetString("Restore.Message.MakeFail"),
                            this.dataRestore.LanguageService.GetString("Common.Message.Info"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                }
                catch 
                {
                    MessageBox.Show(this.dataRestore.LanguageService.GetString("Restore.Message.MakeFail"),
                            this.dataRestore.LanguageService.GetString("Common.Message.Info"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                }
            }
        }
        
        /// <summary>
        /// Each Checked assignment raises ItemChecked, so RestoreItem.IsCheck follows the
        /// select-all, select-none and invert buttons too.
        /// </summary>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in this.lvwDefault.Items)
            {
                item.Checked = true;
            }
        }
        
		private void btnSelectNone_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in this.lvwDefault.Items)
            {
                item.Checked = false;
            }
        }
        
        private void btnReSelect_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in this.lvwDefault.Items)
            {
                item.Checked = !item.Checked;
            }
        }
        
		private void btnAdd_Click(object sender, EventArgs e)
        {
            AddRestoreItem();
        }
        
		private void btnDelete_Click(object sender, EventArgs e)
        {
            DelRestoreItem();
        }
        
        /// <summary>
        /// Matches the event handler signature so that Connect and DisConnect can be passed to
        /// Invoke.
        /// </summary>
        private delegate void ConnectDelegate(object sender, EventArgs args);

        private void Connect(object sender, EventArgs args)
        {
            this.btn_Ok.Enabled = true;
        }

        /// <summary>
        /// The link-lost message appears only while the form is visible, so a hidden form only
        /// disables the button.
        /// </summary>
        private void DisConnect(object sender, EventArgs args)
        {
            btn_Ok.Enabled = false;
            if (this.Visible)
            {
                MessageBox.Show(dataRestore.LanguageService.GetString("Main.Message.LinkBreak"),
                    dataRestore.LanguageService.GetString("Common.Message.Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// The event may be raised off the UI thread. In that case Invoke runs the handler on the
        /// UI thread and waits for it, since controls may only be touched there.
        /// </summary>
        private void ConnectedEvent(object sender, EventArgs args)
        {
            if (this.dataRestore.Android.IsConnected)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new ConnectDelegate(Connect), sender, args);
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
                    this.Invoke(new ConnectDelegate(DisConnect),sender, args);
                }
                else
                {
                    DisConnect(sender, args);
                }   
            }
        }
		
		/// <summary>
		/// The count covers every item in restoreInfo.RestoreItems whose IsCheck is set, including
		/// ones not shown in the list. It is computed only when a backup is selected; later check
		/// changes update IsCheck but not this text.
		/// </summary>
		private void RefreshLabelView(RestoreInfo restoreInfo)
        {
            if (restoreInfo != null)
            {
                string happenTime = restoreInfo.BackupDate.ToString("yyyy-MM-dd HH:mm:ss");
                this.txtMemo.Text = restoreInfo.Memo;
lblInfo.Text = string.Format(this.dataRestore.LanguageService.GetString("Restore.Message.Android"), 
    restoreInfo.MobileName, restoreInfo.Version, happenTime);
                int counter = 0;
                foreach (RestoreItem item in restoreInfo.RestoreItems)
                {
                    if (item.IsCheck)
                    {
                        counter++;
                    }
                }
                this.ndLayoutContainer1.StatusRightText = string.Format(this.dataRestore.LanguageService.GetString("Restore.Message.BackupCount"), counter);
            }
        }
		
		/// <summary>
		/// Iterates from the last RestoreInfo down to the first, so the last entry in
		/// manager.RestoreInfos becomes the top child. Each node's Name is the backup folder, which
		/// DelRestoreItem uses as the BackupInfo key, and its text reads "yyyy-MM-dd
		/// HH:mm:ss(MobileName)".
		/// </summary>
		private void LoadDefault()
        {
            GDITreeNode root = this.ndTree.Nodes["root"];
            if (root != null)
            {
                root.ChildNodes.Clear();
                int count = this.manager.RestoreInfos.Count;
                for (int i = count-1; i >=0; i--)
                {
                    RestoreInfo info = this.manager.RestoreInfos[i];
                    if (info != null)
                    {
                        string happenTime = info.BackupDate.ToString("yyyy-MM-dd HH:mm:ss");
                        string nodeName = string.Format("{0}({1})", happenTime, info.MobileName);
                        GDITreeNode node = new GDITreeNode(info.BackupFolder, nodeName, false);
                        node.ImageIndex = 0;
                        node.Tag = info;
                        root.ChildNodes.Add(node);
                    }
                }
                if (root.ChildNodes.Count > 0)
                {
                    // Setting Checked on the top child is how the first backup gets shown.
                    root.ChildNodes[0].Checked = true; 
                }
                else 
                {
                    this.lvwDefault.Items.Clear();
                    this.ndLayoutContainer1.StatusRightText = "";
                    // With no backups, a disabled "noItem" node appears instead. Its Name is not a
                    // folder in BackupInfo, so deleting it does nothing.
                    root.ChildNodes.Add("noItem", this.dataRestore.LanguageService.GetString("Restore.TreeNodes.NoBackup"), false).Enabled = false;
                }
            }
        }
        
		/// <summary>
		/// The dialog opens in the manager's backup path with Restore.Info pre-filled, and the
		/// chosen file's directory becomes the backup folder. On cancel the path stays empty and
		/// the overload returns at once. The dialog is disposed before the overload runs, which is
		/// fine because the path is already copied.
		/// </summary>
		private void AddRestoreItem()
        {
            string path = string.Empty;
            OpenFileDialog open = new OpenFileDialog();
            open.InitialDirectory = this.manager.BackupInfoPath;
            open.Filter =string.Format(this.dataRestore.LanguageService.GetString("Restore.Message.RestoreIndex"),"Restore.Info");
            open.FileName = open.InitialDirectory + "\\Restore.Info";
            open.Multiselect = false;
            open.Title = this.dataRestore.LanguageService.GetString("Restore.Message.ChooseData");

            open.RestoreDirectory = true;
            if (open.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                path = Path.GetDirectoryName(open.FileName);
            }
            open.Reset();
            open.Dispose();
            AddRestoreItem(path);
        }
        
		private void AddRestoreItem(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            // Folders already listed in manager.BackupInfo are ignored, so adding the same backup
            // twice adds nothing. Any exception during deserialisation or saving shows the
            // not-a-backup message, and no node is added.
            if (!this.manager.BackupInfo.Contains(path))
            {
                try
                {
                    RestoreInfo restoreInfo = Common.Deserialize<RestoreInfo>(path + "\\Restore.Info");
                    if (restoreInfo != null)
                    {
                        // BackupFolder is overwritten with the folder the file was actually read
                        // from, so later memo saves and deletes use that location.
                        restoreInfo.BackupFolder = path;
                        // The list is saved before the node is added. A failure in SaveBackInfo
                        // therefore leaves the path in the in-memory BackupInfo but adds no node.
                        this.manager.BackupInfo.Add(path);
                        this.manager.SaveBackInfo();
                        GDITreeNode root = this.ndTree.Nodes["root"];
                        string happenTime = restoreInfo.BackupDate.ToString("yyyy-MM-dd HH:mm:ss");
                        string name = string.Format("{0}({1})", happenTime, restoreInfo.MobileName);
                        GDITreeNode node = new GDITreeNode(path, name, false);
                        node.ImageIndex = 0;
                        node.Tag = restoreInfo;
                        root.ChildNodes.Add(node);
                        // Checking the new node makes it the shown backup, the same way
                        // LoadDefault checks its top child.
                        node.Checked = true;
                    }
                    else
                    {
                        MessageBox.Show(this.dataRestore.LanguageService.GetString("iPod.Message.AddFail"),
                            this.dataRestore.LanguageService.GetString("Common.Message.Info"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                }
                catch
                {
                    MessageBox.Show(this.dataRestore.LanguageService.GetString("iPod.Message.AddFail"),
                        this.dataRestore.LanguageService.GetString("Common.Message.Info"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
        }
        
		/// <summary>
		/// The root has no parent and is never deleted. After confirmation, the backup folder named
		/// by the node is deleted recursively from disk when it exists, then removed from
		/// BackupInfo and saved, and the node is removed. A folder missing on disk is still removed
		/// from the list. A folder not in BackupInfo is left alone.
		/// </summary>
		private void DelRestoreItem()
        {
            GDITreeNode node = this.ndTree.SelectedNode;
            if (node != null)
            {
                GDITreeNode parent = node.ParentNode;
                if (parent == null)
                {
                    return;
                }
                string backupFolder = this.ndTree.SelectedNode.Name;
                string message =string.Format(this.dataRestore.LanguageService.GetString("Photos.Message.IsDeleteBackup"),this.ndTree.SelectedNode.Text);
                if (MessageBox.Show(message, this.dataRestore.LanguageService.GetString("Common.Message.Info"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        if (this.manager.BackupInfo.Contains(backupFolder))
                        {
                            if (Directory.Exists(backupFolder))
                            {
                                Directory.Delete(backupFolder, true);
                            }
                            // The current backup and the list are cleared before the entry is
                            // removed, so the manager no longer points at the deleted backup.
                            this.manager.CurrentRestoreInfo = null;
                            this.lvwDefault.Items.Clear();
                            this.manager.BackupInfo.Remove(backupFolder);
                            this.manager.SaveBackInfo();
                            parent.ChildNodes.Remove(node);
                            // Removing the last backup leaves the root with no children; unlike
                            // LoadDefault, no "noItem" node is added.
                            if (parent.ChildNodes.Count > 0)
                            {
                                parent.ChildNodes[0].Select();
                            }
                        }
                    }
                    catch
                    {
                        MessageBox.Show(this.dataRestore.LanguageService.GetString("Common.Message.DeleteFailure"),
                            this.dataRestore.LanguageService.GetString("Common.Message.Info"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Stop);
                    }
                }
            }
        }
		
		/// <summary>
		/// Plugin-group items need a plugin found by the item's Name that supports the connected
		/// platform; a missing plugin gives false. Every other group is always supported.
		/// </summary>
		private bool RestoreSupport(RestoreItem item)
        {
            if (item.Group == RestoreGroup.Pulgin)
            {
                PluginBase plugin = this.manager.GetPlugin(item.Name);
                return plugin != null && plugin.SupportPlatform(this.dataRestore.Android.Platform);
            }
            return true;
        }
		
        /// <summary>
        /// Runs Execute under the same "at least one checked row" rule as btn_Ok_Click, but without
        /// disabling or re-enabling any controls.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (this.lvwDefault.CheckedItems.Count > 0)
            {
                manager.Execute();
            }
            else
            {
                MessageBox.Show(this.dataRestore.LanguageService.GetString("Restore.Message.NoItem"), 
                    this.dataRestore.LanguageService.GetString("Common.Message.Info"), 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Every row's Tag must be a RestoreItem; any other Tag makes this line throw a
        /// NullReferenceException.
        /// </summary>
        private void lvwDefault_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            (e.Item.Tag as RestoreItem).IsCheck = e.Item.Checked;
        }
    }
}
