/*
 * Shows a modal tree of the device's file system and returns the selected node's key as a path.
 * The root node is tagged with a FileEntry for "/", and each expand calls BuildTree, which fills a
 * node from its FileEntry the first time only. Selecting a node stores its key, the entry's full
 * device path, in path, which ShownDialog hands back after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using PriviZo.Devices;

namespace PriviZo.Plugin
{
	partial class AndroidBrowser : PluginForm
	{
		AndroidDataRestore dataRestore;
		public AndroidBrowser(AndroidDataRestore dataRestore)
		{
			this.dataRestore = dataRestore;

			InitializeComponent();

			InitControl();
		}

		private string path = string.Empty;

		private void InitControl()
		{
			SetSkin();
			DoChangeLanguage();

			InitTreeView();
		}

		private void SetSkin()
		{
			var resource = dataRestore.ResourceImpl;
			if (resource != null)
			{
				SetSkin(resource);

				var icon = resource.GetIcon("icon_Backup");
				if (icon != null)
				{
					this.Icon = icon;
				}

				btnExit.ImageMouseDown = resource.GetResource<Image>("btn_common_down");
				btnExit.ImageMouseHover = resource.GetResource<Image>("btn_common_hover");
				btnExit.ImageMouseLeave = resource.GetResource<Image>("btn_common_leave");

				btnOK.ImageMouseDown = resource.GetResource<Image>("btn_common_down");
				btnOK.ImageMouseHover = resource.GetResource<Image>("btn_common_hover");
				btnOK.ImageMouseLeave = resource.GetResource<Image>("btn_common_leave");
			}
		}

		private string root = "/";

		private void InitTreeView()
		{
			// The node key is "/" while its text is a localized label; BuildTree later swaps that
			// label back to "/" when it turns a tree path into a device path.
			TreeNode root = tvPhoneFile.Nodes.Add(this.root, dataRestore.LanguageService.GetString("FileManager.TreeNode.FileSystem"), 0, 0);

			root.Tag = new FileEntry(dataRestore.Android, this.root);
			BuildTree(root);

			root.Expand();
		}

		private void BuildTree(TreeNode node)
		{
			BuildTree(node, false);
		}

		private void BuildTree(TreeNode node, bool refresh)
		{
			FileEntry info = node.Tag as FileEntry;
			// Builded turns true once children are loaded, so each node is filled once; it also
			// stops the AfterExpand raised by node.Expand below from rebuilding the node.
			if (!info.Builded)
			{
				if (refresh)
				{
					info.RefreshChildren();
				}

				if (tvPhoneFile.IsDisposed)
				{
					return;
				}
				if (node.IsExpanded)
				{
					node.Collapse();
				}
				node.Nodes.Clear();

				Application.DoEvents();

				if (info.Children != null)
				{
					var files = new List<FileEntry>();
					foreach (FileEntry item in info.Children)
					{
						if (item.IsDir || item.IsLink)
						{
							// Folders use image 2, or 1 when selected, and are keyed by full path
							// so AfterSelect can read that path from Name.
							TreeNode tn = node.Nodes.Add(item.FileName, item.Name, 2, 1);
							tn.Tag = item;

							string devicePath = tn.FullPath.Replace(tvPhoneFile.Nodes[0].Text, "/").Replace("\\", "/");

							// A placeholder child gives the folder an expand arrow; expanding it
							// runs BuildTree, which clears the placeholder.
							if (dataRestore.Android.CheckFileExists(devicePath))
								tn.Nodes.Add("opening", "opening", 2, 1);
						}
						else
						{
							files.Add(item);
						}
					}

					// Files are added after all folders, with image 3, so folders are listed
					// first.
					foreach (FileEntry file in files)
					{
						TreeNode tn = node.Nodes.Add(file.FileName, file.Name, 3, 3);
						tn.Tag = file;
					}
				}
				node.Expand();
			}
		}

		public static DialogResult ShownDialog(IWin32Window owner, AndroidDataRestore restore, out string outPath)
		{
			outPath = string.Empty;
			AndroidBrowser browser = new AndroidBrowser(restore);
			DialogResult result = browser.ShowDialog(owner);
			// Read before Dispose; it holds the last selection even when the result is not OK.
			outPath = browser.path;
			browser.Dispose();
			return result;
		}

		#region 多语言
		protected override void DoChangeLanguage()
		{
			base.DoChangeLanguage();

			btnExit.Text = dataRestore.LanguageService.GetString("Common.Button.Exit");
			btnOK.Text = dataRestore.LanguageService.GetString("Common.Button.OK");
		}
		#endregion

		#region 事件
		private void tvPhoneFile_AfterExpand(object sender, TreeViewEventArgs e)
		{
			tvPhoneFile.SelectedNode = e.Node;
			BuildTree(e.Node);
		}

		private void tvPhoneFile_AfterSelect(object sender, TreeViewEventArgs e)
		{
			txtSelectedFile.Text = e.Node.Name;
			path = e.Node.Name;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Setting DialogResult on a modal form closes it, so ShowDialog returns OK.
			this.DialogResult = DialogResult.OK;
		}

		private void btnExit_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		#endregion
	}
}
