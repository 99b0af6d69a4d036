/*
 * Wraps an AndroidFileInfo with its full device path and a child list loaded on demand through
 * AndroidInterface.GetFiles. Reading Children loads once, RefreshChildren reloads, and Builded
 * reports whether a load has succeeded.
 */
using System;
using System.Collections.Generic;
using PriviZo.Devices;

namespace PriviZo.Plugin
{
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
				// The path "/" always counts as root, whatever was assigned.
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
				// On a null listing mChildren keeps its old value, so a failed first load leaves
				// Builded false and Children null.
				if (files == null)
				{
					return;
				}

				List<FileEntry> list = new List<FileEntry>();

				// For an entry that is not a folder, link or root, the list stays empty, which
				// still marks it as loaded.
				if (IsDir || IsLink || this.IsRoot)
				{
					foreach (AndroidFileInfo file in files)
					{
						string childName = string.Empty;
						if (FileName.Equals("/"))
						{
							childName = string.Format("/{0}", file.Name);
						}
						else
						{
							// Builds the child's full path: under "/" the child "sdcard" gets
							// "/sdcard"; under "/sdcard" the child "DCIM" gets "/sdcard/DCIM".
							childName = string.Format("/{0}/{1}", mFileName.TrimStart('/'), file.Name);
						}
						FileEntry child = new FileEntry(adb, childName);
						child.Date = file.Date;
						child.Group = file.Group;
						child.IsDir = file.IsDir;
						child.IsLink = file.IsLink;
						child.LinkTo = file.LinkTo;
						child.Name = file.Name;
						child.Owner = file.Owner;
						child.Power = file.Power;
						child.Size = file.Size;
						child.mParent = this;
						list.Add(child);
					}
				}
				mChildren = list;
			}
		}
	}
}
