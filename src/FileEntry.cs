using System;
using System.Collections.Generic;
using PriviZo.Devices;

namespace PriviZo.Plugin
{
	/// <summary>
	/// A device file entry whose children are listed lazily. Reading Children queries the device
	/// the first time.
	/// </summary>
	class FileEntry : AndroidFileInfo
	{
		private AndroidInterface adb;

		private List<FileEntry> mChildren = null;
		private bool mIsRoot = false;
		private FileEntry mParent = null;
		private string mFileName = "/";

		internal FileEntry(AndroidInterface adb)
		{
			this.adb = adb;
		}

		internal FileEntry(AndroidInterface adb, string fileName)
		{
			this.adb = adb;
			mFileName = fileName;
		}

		internal string FileName
		{
			get { return mFileName; }
		}

		internal List<FileEntry> Children
		{
			get
			{
				// If the listing returned null, mChildren stays null, so the next read tries
				// again.
				if (mChildren == null)
				{
					GetChildren(false);
				}
				return mChildren;
			}
		}

		internal FileEntry Parent
		{
			get { return mParent; }
		}

		internal bool IsRoot
		{
			get
			{
				// "/" is always the root, whatever the flag holds.
				if (mFileName.Equals("/"))
				{
					return true;
				}

				return mIsRoot;
			}
			set { mIsRoot = value; }
		}

		internal bool Builded
		{
			get { return mChildren != null; }
		}

		internal void RefreshChildren()
		{
			GetChildren(true);
		}

		private void GetChildren(bool reload)
		{
			if (reload || mChildren == null)
			{
				AndroidFileInfo[] files = adb.GetFiles(mFileName);
				if (files == null)
				{
					return;
				}

				List<FileEntry> list = new List<FileEntry>();

				// Plain files get an empty list, which still marks them as built.
				if (IsDir || IsLink || this.IsRoot)
				{
					foreach (AndroidFileInfo file in files)
					{
						string tname = string.Empty;
						if (FileName.Equals("/"))
						{
							tname = string.Format("/{0}", file.Name);
						}
						else
						{
							// Under "/sdcard" a child "DCIM" becomes "/sdcard/DCIM"; under "/" it
							// becomes "/DCIM".
							tname = string.Format("/{0}/{1}", mFileName.TrimStart('/'), file.Name);
						}
						FileEntry op = new FileEntry(adb, tname);
						op.Date = file.Date;
						op.Group = file.Group;
						op.IsDir = file.IsDir;
						op.IsLink = file.IsLink;
						op.LinkTo = file.LinkTo;
						op.Name = file.Name;
						op.Owner = file.Owner;
						op.Power = file.Power;
						op.Size = file.Size;
						op.mParent = this;
						list.Add(op);
					}
				}
				mChildren = list;
			}
		}
	}
}
