/*
 * Tests of the local restore window. Each test makes backups with LocalBackupTests.Backup and
 * changes files in the phone folder through host.PhoneFile. It then opens ShowRestore and checks
 * what the window lists, what it writes back, and how it keeps the backup folders and the
 * Backup.Info index in step. Listed reads the texts of the lvwDefault rows. BackupInfo reads the
 * Backup.Info list of backup folder paths.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PriviZo.ndUtility;
using PriviZo.Plugin.GDIControlLib.Controls;
using Xunit;

namespace PriviZo.Plugin.Tests
{
    public class LocalRestoreTests
    {
        private static string[] Listed(Form restore)
        {
            return Ui.Field<ListView>(restore, "lvwDefault").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        private static List<string> BackupInfo(TestHost host)
        {
            return Common.Deserialize<List<string>>(host.BackupRoot + "/Backup.Info");
        }

        [Fact]
        public void RestorePutsTheBackedUpFilesBackOnThePhone()
        {
            using (TestHost host = new TestHost())
            {
                LocalBackupTests.Backup(host, "first", new[] { "Messages" }, "sdcard", "DCIM");
                File.WriteAllText(host.PhoneFile("/data/sms.xml"), "changed");
                File.WriteAllText(host.PhoneFile("/sdcard/DCIM/Camera/IMG_0001.jpg"), "changed");
                File.WriteAllText(host.PhoneFile("/data/contacts.vcf"), "changed");

                Form restore = host.DataRestore.ShowRestore();
                // Only the backed-up Messages item and the added DCIM folder are offered, and the
                // list shows the custom folder by its phone path.
                Assert.Equal(new[] { "Messages", "/sdcard/DCIM" }, Listed(restore));
                Ui.Click(restore, "btn_Ok");

                Assert.Contains("See you at noon", File.ReadAllText(host.PhoneFile("/data/sms.xml")));
                Assert.Equal("photo 1\n", File.ReadAllText(host.PhoneFile("/sdcard/DCIM/Camera/IMG_0001.jpg")));
                // Contacts was never backed up, so its changed file must stay as it is. This shows
                // that the restore writes only what the backup holds.
                Assert.Equal("changed", File.ReadAllText(host.PhoneFile("/data/contacts.vcf")));
            }
        }

        [Fact]
        public void RestoreListsOnlyBackedUpItemsOfBackupsStillOnDisk()
        {
            using (TestHost host = new TestHost())
            {
                // With notes.txt gone, the Notes item of the second backup fails. Listing shows
                // only the items that succeeded, so "new" offers Contacts alone.
                File.Delete(host.PhoneFile("/data/notes.txt"));
                LocalBackupTests.Backup(host, "old", new[] { "Messages" });
                // Waiting just over a second between the backups lets the later sort by folder
                // name put the old backup at index 0 and the new one at index 1, as the asserts
                // below assume.
                System.Threading.Thread.Sleep(1100);
                LocalBackupTests.Backup(host, "new", new[] { "Contacts", "Notes" });
                string[] backups = LocalBackupTests.Backups(host).OrderBy(f => f).ToArray();

                Form restore = host.DataRestore.ShowRestore();
                Assert.Equal(new[] { "Contacts" }, Listed(restore));
                // The window opens on the newest backup, so its memo "new" is shown.
                Assert.Equal("new", Ui.Field<Control>(restore, "txtMemo").Text);
                restore.Close();

                // The newest backup folder is deleted from disk. The reopened window's tree then
                // holds only the old folder and lists its Messages item.
                Directory.Delete(backups[1], true);
                restore = host.DataRestore.ShowRestore();
                GDITreeView tree = Ui.Field<GDITreeView>(restore, "ndTree");
                Assert.Equal(new[] { backups[0] }, tree.Nodes["root"].ChildNodes.Select(n => n.Name.Replace('\\', '/')));
                Assert.Equal(new[] { "Messages" }, Listed(restore));
            }
        }

        [Fact]
        public void RestoreWithNothingTickedAsksForAnItem()
        {
            using (TestHost host = new TestHost())
            {
                LocalBackupTests.Backup(host, "", new[] { "Messages" });
                File.WriteAllText(host.PhoneFile("/data/sms.xml"), "changed");
                Form restore = host.DataRestore.ShowRestore();
                // btnSelectNone unticks every row. OK must then only warn and leave sms.xml as it
                // was changed.
                Ui.Click(restore, "btnSelectNone");
                using (Dialogs dialogs = new Dialogs())
                {
                    Ui.Click(restore, "btn_Ok");
                    Assert.Equal(new[] { "Please tick at least one item." }, dialogs.Messages);
                }
                Assert.Equal("changed", File.ReadAllText(host.PhoneFile("/data/sms.xml")));
            }
        }

        [Fact]
        public void AddTakesAnExistingBackupByItsRestoreInfo()
        {
            using (TestHost host = new TestHost())
            {
                LocalBackupTests.Backup(host, "moved", new[] { "Messages" });
                string moved = host.BackupRoot + "/moved";
                // After the move, Backup.Info still names the old path. A backup no longer on disk
                // is not offered, so the list starts empty.
                Directory.Move(LocalBackupTests.Backups(host).Single(), moved);
                Form restore = host.DataRestore.ShowRestore();
                Assert.Empty(Listed(restore));

                Ui.Call(restore, "AddRestoreItem", moved);
                // Adding the same folder twice must still leave one row and one Backup.Info entry.
                // Assert.Single with a value checks that exactly one entry equals moved.
                Ui.Call(restore, "AddRestoreItem", moved);
                Assert.Equal(new[] { "Messages" }, Listed(restore));
                Assert.Equal("moved", Ui.Field<Control>(restore, "txtMemo").Text);
                Assert.Contains(moved, BackupInfo(host));
                Assert.Single(BackupInfo(host), moved);

                using (Dialogs dialogs = new Dialogs())
                {
                    // A plain phone folder has no Restore.Info, so adding it must only give the
                    // "not a backup index" message.
                    Ui.Call(restore, "AddRestoreItem", host.PhoneFile("/data"));
                    Assert.Equal(new[] { "This is not a backup index." }, dialogs.Messages);
                }
            }
        }

        [Fact]
        public void DeleteRemovesTheBackupOnlyWhenConfirmed()
        {
            using (TestHost host = new TestHost())
            {
                LocalBackupTests.Backup(host, "", new[] { "Messages" });
                string folder = LocalBackupTests.Backups(host).Single();
                Form restore = host.DataRestore.ShowRestore();
                // Then(DialogResult.No) answers the delete confirmation with No, so the folder
                // must survive this click.
                using (new Dialogs().Then(DialogResult.No))
                {
                    Ui.Click(restore, "btnDelete");
                }
                Assert.True(Directory.Exists(folder));

                // This scope has no Then. As the asserts after it show, this second click deletes
                // the folder, empties Backup.Info and clears both the list and the tree.
                using (new Dialogs())
                {
                    Ui.Click(restore, "btnDelete");
                }
                Assert.False(Directory.Exists(folder));
                Assert.Empty(BackupInfo(host));
                Assert.Empty(Listed(restore));
                Assert.Empty(Ui.Field<GDITreeView>(restore, "ndTree").Nodes["root"].ChildNodes);
            }
        }

        [Fact]
        public void ModifySavesTheMemoIntoRestoreInfo()
        {
            using (TestHost host = new TestHost())
            {
                LocalBackupTests.Backup(host, "first", new[] { "Messages" });
                Form restore = host.DataRestore.ShowRestore();
                Ui.Field<Control>(restore, "txtMemo").Text = "second";
                using (Dialogs dialogs = new Dialogs())
                {
                    Ui.Click(restore, "btnSaveMemo");
                    Assert.Equal(new[] { "The memo is saved." }, dialogs.Messages);
                    // With the tree's root node ticked, a second save shows no further message, so
                    // dialogs.Messages still holds only the first one.
                    Ui.Field<GDITreeView>(restore, "ndTree").Nodes["root"].Checked = true;
                    Ui.Click(restore, "btnSaveMemo");
                    Assert.Single(dialogs.Messages);
                }
                // The memo written by the first save is read back from the backup's Restore.Info
                // on disk.
                Assert.Equal("second", Common.Deserialize<RestoreInfo>(LocalBackupTests.Backups(host).Single() + "/Restore.Info").Memo);
            }
        }
    }
}
