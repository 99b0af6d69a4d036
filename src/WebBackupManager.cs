/*
 * Runs a backup or a restore over the checked items of a RestoreInfo, handing each to the IRestore
 * stored under the item's name, each working in its own subfolder of the backup root. DoSync
 * raises SyncMainProgress before each item and once more at the end, and raises SyncSubProgress at
 * step 0 and step 1 of each item, followed by SyncSubCompleted. A handler can end the whole run by
 * setting Cancel on the main arguments, or skip one item by setting Cancel on the sub arguments.
 * Each item's outcome is written to its ExcuSuccess.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PriviZo.Framework;
using PriviZo.ndUtilityPlus;

namespace PriviZo.Plugin
{
    /// <summary>
    /// Moves the items of a RestoreInfo between the phone and one subfolder per item of the
    /// RestoreInfo's folder, through the data plug-ins; AddressBook2 is kept in "Contact".
    /// </summary>
    public class WebBackupManager
    {
        /// <summary>
        /// Fallback backup root, used when the RestoreInfo names no BackupFolder.
        /// </summary>
        private string folder;

        public WebBackupManager(string folder)
        {
            this.folder = folder;
        }

        public event EventHandler<ProgressEventArgs> SyncMainProgress;
        public event EventHandler<ProgressEventArgs> SyncSubProgress;
        public event EventHandler<CompletedEventArgs> SyncSubCompleted;

        public void DoSync(BackupType type, ILanguageService languageService, RestoreInfo restoreInfo, Dictionary<string, IRestore> restores)
        {
            string root = string.IsNullOrEmpty(restoreInfo.BackupFolder) ? this.folder : restoreInfo.BackupFolder;
            // Only checked items are counted, so Total and the "n of m" text cover just those;
            // with none checked, only the closing main event is raised, with Step 0 of Total 0.
            List<RestoreItem> items = restoreInfo.RestoreItems.FindAll(i => i.IsCheck);
            // The format takes the 1-based position and the count: the second of five items is
            // formatted with 2 and 5.
            string format = languageService.GetString("AndroidSyncGuide.Message.ExportMainProgress");
            for (int i = 0; i < items.Count; i++)
            {
                RestoreItem item = items[i];
                ProgressEventArgs main = new ProgressEventArgs { Step = i, Total = items.Count, Text = string.Format(format, i + 1, items.Count) };
                Raise(this.SyncMainProgress, main);
                // Cancel is read back after the handlers return, so setting it ends the run before
                // this item and skips the closing main event.
                if (main.Cancel)
                {
                    return;
                }
                ProgressEventArgs sub = new ProgressEventArgs { Step = 0, Total = 1, Text = item.Text };
                Raise(this.SyncSubProgress, sub);
                // A skipped item, or one with no plug-in under its name, keeps its earlier
                // ExcuSuccess and gets no step-1 event or completed event.
                if (sub.Cancel || !restores.ContainsKey(item.Name))
                {
                    continue;
                }
                string itemFolder = Path.Combine(root, item.Name == "AddressBook2" ? "Contact" : item.Name);
                try
                {
                    Directory.CreateDirectory(itemFolder);
                    // An exception from creating the folder or from the plug-in counts as a
                    // failure of this item and does not stop the loop.
                    item.ExcuSuccess = type == BackupType.Backup ? restores[item.Name].Backup(itemFolder) : restores[item.Name].Restore(itemFolder);
                }
                catch
                {
                    item.ExcuSuccess = false;
                }
                // The step-1 event and the completed event follow both success and failure.
                Raise(this.SyncSubProgress, new ProgressEventArgs { Step = 1, Total = 1, Text = item.Text });
                if (this.SyncSubCompleted != null)
                {
                    this.SyncSubCompleted(this, new CompletedEventArgs());
                }
            }
            Raise(this.SyncMainProgress, new ProgressEventArgs { Step = items.Count, Total = items.Count, Text = string.Format(format, items.Count, items.Count) });
        }

        /// <summary>
        /// Does nothing when no handler is attached; callers read Cancel from the same args object
        /// afterwards.
        /// </summary>
        private void Raise(EventHandler<ProgressEventArgs> handler, ProgressEventArgs args)
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
