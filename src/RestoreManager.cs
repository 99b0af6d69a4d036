/*
 * Runs one backup or one restore of the current phone's data for the window that owns it. For a
 * backup, the constructor builds a single RestoreInfo whose items are the restorable plug-ins of
 * the phone's platform; for a restore, it reads the Restore.Info of every backup listed in
 * Backup.Info. Callers set CurrentRestoreInfo and then call Execute, which shows a progress window
 * and walks the ticked items. Listeners to the progress events can cancel or skip, and Run pulls
 * or pushes files for custom items or calls a plug-in's Backup or Restore. A backup that saved
 * anything is written to Restore.Info, Backup.Info and backupConfig.xml.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using PriviZo.Devices;
using PriviZo.Framework;
using PriviZo.ndUtility;
using PriviZo.ndUtilityPlus;

namespace PriviZo.Plugin
{
    /// <summary>
    /// Local backup and restore of a phone's data. Backups live in dated folders under
    /// My Documents\91 Mobile\Android\Backup\&lt;serial&gt;, listed in that folder's Backup.Info.
    /// </summary>
    public class RestoreManager
    {
        private Form owner;
        private AndroidDataRestore dataRestore;
        private ActionType actionType;

        public RestoreManager(Form owner, AndroidDataRestore dataRestore, ActionType actionType)
        {
            this.owner = owner;
            this.dataRestore = dataRestore;
            this.actionType = actionType;
            // Each phone gets its own folder under the user's documents, named from its serial
            // after Common.GetLegalWinName.
            this.BackupInfoPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                "91 Mobile\\Android\\Backup\\" + Common.GetLegalWinName(dataRestore.Android.Serial));
            // The folder is created up front so Backup.Info and the dated backup folders can be
            // written into it; CreateDirectory leaves an existing folder as it is.
            Directory.CreateDirectory(this.BackupInfoPath);
            // When Deserialize gives null, the list of backup folders starts empty.
            this.BackupInfo = Common.Deserialize<List<string>>(this.BackupInfoPath + "\\Backup.Info") ?? new List<string>();
            this.RestoreInfos = new List<RestoreInfo>();
            if (actionType == ActionType.Backup)
            {
                // A backup has exactly one candidate RestoreInfo, built fresh from the plug-ins.
                this.RestoreInfos.Add(NewRestoreInfo());
                return;
            }
            // Backups whose folder or Restore.Info is gone are left out.
            foreach (string folder in this.BackupInfo)
            {
                RestoreInfo info = Common.Deserialize<RestoreInfo>(folder + "\\Restore.Info");
                if (info != null)
                {
                    // The folder path listed in Backup.Info replaces whatever path the file
                    // stored.
                    info.BackupFolder = folder;
                    this.RestoreInfos.Add(info);
                }
            }
        }

        public event EventHandler<ProgressEventArgs> RestoreMainProgress;
        public event EventHandler<ProgressEventArgs> RestoreSubProgress;
        public event EventHandler<CompletedEventArgs> RestoreMainCompleted;

        public List<RestoreInfo> RestoreInfos { get; private set; }
        public RestoreInfo CurrentRestoreInfo { get; set; }
        public List<string> BackupInfo { get; private set; }
        public string BackupInfoPath { get; private set; }

        /// <summary>Set by the progress window: stop after the current item.</summary>
        public bool Cancel { get; set; }

        /// <summary>Set by the progress window: leave out the current item.</summary>
        public bool IsJump { get; set; }

        public void SaveBackInfo()
        {
            // Writes the whole list, replacing the earlier file.
            Common.Serialize(this.BackupInfoPath + "\\Backup.Info", this.BackupInfo);
        }

        /// <summary>
        /// Returns null when no plug-in has that RestoreName or when the match is not a PluginBase.
        /// </summary>
        public PluginBase GetPlugin(string name)
        {
            foreach (IPlugin plugin in this.dataRestore.PluginService.GetAllPlugin())
            {
                IRestore restore = plugin as IRestore;
                if (restore != null && restore.RestoreName == name)
                {
                    return plugin as PluginBase;
                }
            }
            return null;
        }

        private RestoreInfo NewRestoreInfo()
        {
            AndroidInterface android = this.dataRestore.Android;
            RestoreInfo info = new RestoreInfo(android.Serial, android.DeviceName, android.Version, DateTime.Now, string.Empty);
            List<IRestore> restores = new List<IRestore>();
            foreach (IPlugin plugin in this.dataRestore.PluginService.GetAllPlugin())
            {
                // Only PluginBase plug-ins that support the phone's platform and implement
                // IRestore become items.
                if (plugin is PluginBase && (plugin as PluginBase).SupportPlatform(android.Platform) && plugin is IRestore)
                {
                    restores.Add(plugin as IRestore);
                }
            }
            // Items are ordered by RestoreIndex, lowest first; List.Sort is not stable, so
            // plug-ins with equal indexes can come in either order.
            restores.Sort((a, b) => a.RestoreIndex.CompareTo(b.RestoreIndex));
            foreach (IRestore restore in restores)
            {
                RestoreItem item = new RestoreItem(info, restore.RestoreName, restore.RestoreText, restore.RestoreType, restore.RestoreKind);
                item.RestoreIndex = restore.RestoreIndex;
                // Every item starts ticked.
                item.IsCheck = true;
                info.RestoreItems.Add(item);
            }
            return info;
        }

        /// <summary>
        /// Backs up the ticked items of CurrentRestoreInfo into a new dated folder, or restores its
        /// ticked items that were backed up, while the progress window shows how far it got.
        /// </summary>
        public void Execute()
        {
            RestoreInfo info = this.CurrentRestoreInfo;
            if (info == null)
            {
                return;
            }
            bool backup = this.actionType == ActionType.Backup;
            // Both flags are reset so a cancel or skip from an earlier run does not carry over.
            this.Cancel = false;
            this.IsJump = false;
            // The progress window is modeless, and the loop below runs on the calling thread.
            new ProgressForm(this.dataRestore, this).Show(this.owner);
            if (backup)
            {
                info.BackupDate = DateTime.Now;
                // The folder is named by date and time to the second, with dots in place of the
                // colons that Windows folder names cannot hold.
                info.BackupFolder = Path.Combine(this.BackupInfoPath, info.BackupDate.ToString("yyyy-MM-dd HH.mm.ss"));
                Directory.CreateDirectory(info.BackupFolder);
            }
            // A backup takes every ticked item; a restore takes only ticked items whose
            // ExcuSuccess shows their backup worked.
            List<RestoreItem> items = info.RestoreItems.FindAll(i => i.IsCheck && (backup || i.ExcuSuccess));
            bool anyDone = false;
            string format = this.dataRestore.LanguageService.GetString("AndroidSyncGuide.Message.ExportMainProgress");
            for (int i = 0; i < items.Count && !this.Cancel; i++)
            {
                RestoreItem item = items[i];
                if (item.Group == RestoreGroup.Custom && item.ItemDetails.Count > 0)
                {
                    // A custom item shows its first phone path as its progress text.
                    item.Text = item.ItemDetails[0].MobilePath;
                }
                // Step is zero-based while the text is one-based: the third of five items has Step
                // 2, and the format gets 3 and 5.
                ProgressEventArgs main = new ProgressEventArgs { Step = i, Total = items.Count, Text = string.Format(format, i + 1, items.Count) };
                Raise(this.RestoreMainProgress, main);
                ProgressEventArgs sub = new ProgressEventArgs { Step = 0, Total = 1, Text = item.Text };
                // Sub-progress is announced only when the main handler did not cancel.
                if (!main.Cancel)
                {
                    Raise(this.RestoreSubProgress, sub);
                }
                // A cancel from the main handler, or the Cancel flag set from the progress window,
                // stops the loop before this item runs.
                if (main.Cancel || this.Cancel)
                {
                    break;
                }
                if (sub.Cancel)
                {
                    // A cancel on the sub-progress skips only this item, and IsJump is cleared for
                    // the next one.
                    this.IsJump = false;
                    continue;
                }
                bool success = Run(info, item, backup);
                if (backup)
                {
                    // Only a backup records success, which a later restore uses to choose its
                    // items.
                    item.ExcuSuccess = success;
                    anyDone |= success;
                }
                // The item is reported finished whether it succeeded or not.
                Raise(this.RestoreSubProgress, new ProgressEventArgs { Step = 1, Total = 1, Text = item.Text });
            }
            // A backup is recorded only when at least one item was backed up.
            if (backup && !anyDone)
            {
                // Removes the folder and everything the items wrote into it.
                Directory.Delete(info.BackupFolder, true);
            }
            else if (backup)
            {
                // Restore.Info is written after the loop, so it holds each item's ExcuSuccess.
                Common.Serialize(info.BackupFolder + "\\Restore.Info", info);
                this.BackupInfo.Add(info.BackupFolder);
                this.SaveBackInfo();
                SaveBackupTime(info.BackupDate);
            }
            // Completion is raised for every run that gets past the null check, including a
            // cancelled or empty one.
            if (this.RestoreMainCompleted != null)
            {
                this.RestoreMainCompleted(this, new CompletedEventArgs());
            }
        }

        private void Raise(EventHandler<ProgressEventArgs> handler, ProgressEventArgs args)
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Each item has its own folder in the backup: a data plug-in's is its name, a custom
        /// item's holds one folder per phone path.
        /// </summary>
        private bool Run(RestoreInfo info, RestoreItem item, bool backup)
        {
            try
            {
                AndroidInterface android = this.dataRestore.Android;
                if (item.Group == RestoreGroup.Custom)
                {
                    // The item's position in RestoreItems is appended, so custom items with the
                    // same Name get separate folders: an item named Photos at index 3 uses
                    // Photos3.
                    string customFolder = Path.Combine(info.BackupFolder, item.Name + info.RestoreItems.IndexOf(item));
                    // An item with no phone paths counts as failed; otherwise every pull or push
                    // must succeed, and &= still tries the remaining paths after one fails.
                    bool done = item.ItemDetails.Count > 0;
                    foreach (ItemDetail detail in item.ItemDetails)
                    {
                        string pcPath = Path.Combine(customFolder, detail.Name);
                        // A backup pulls from phone to PC, and a restore pushes from PC to phone.
                        done &= backup ? android.Pull(detail.MobilePath, pcPath) : android.Push(pcPath, detail.MobilePath);
                    }
                    return done;
                }
                IRestore restore = GetPlugin(item.Name) as IRestore;
                string folder = Path.Combine(info.BackupFolder, item.Name);
                if (restore == null)
                {
                    // When no plug-in has that RestoreName, the item fails.
                    return false;
                }
                // The folder is created before the plug-in is called, for a restore as well as a
                // backup.
                Directory.CreateDirectory(folder);
                return backup ? restore.Backup(folder) : restore.Restore(folder);
            }
            catch
            {
                // Any exception marks the item failed instead of ending the run.
                return false;
            }
        }

        /// <summary>Records the backup in backupConfig.xml, which the backup reminder reads.</summary>
        private void SaveBackupTime(DateTime time)
        {
            string configPath = this.BackupInfoPath + "\\backupConfig.xml";
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external references in the file are not fetched.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(configPath);
            }
            catch
            {
                // A missing or unreadable file is replaced by a default with remind set to yes and
                // dayBefore set to 7.
                xmlDoc.LoadXml("<backupConfig><remind>yes</remind><lastBackupTime /><dayBefore>7</dayBefore></backupConfig>");
            }
            // The time is stored in 24-hour form with colons, and the whole document is saved back
            // to the same path.
            xmlDoc.SelectSingleNode("backupConfig/lastBackupTime").InnerText = time.ToString("yyyy-MM-dd HH:mm:ss");
            xmlDoc.Save(configPath);
        }
    }
}
