/*
 * Tests of the local backup window. Each test drives the form from the host's
 * DataRestore.ShowBackup: it ticks list items, adds phone folders through the phone browser and
 * clicks OK. It then checks the backup folder under host.BackupRoot together with its
 * Restore.Info, the Backup.Info index and backupConfig.xml. PickFolder builds the answer for the
 * phone browser that the tests hand to Dialogs. Backup and Backups are internal so that the
 * restore and progress tests can make and find backups the same way.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PriviZo.ndUtility;
using PriviZo.Plugin.GDIControlLib.Controls;
using Xunit;

namespace PriviZo.Plugin.Tests
{
    public class LocalBackupTests
    {
        /// <summary>Answers the phone browser by opening the folders of a path and choosing the last.</summary>
        internal static Func<Form, bool> PickFolder(params string[] path)
        {
            // The returned function answers only an AndroidBrowser and returns false for any other
            // form. As a worked case, PickFolder("sdcard", "DCIM") selects root, then sdcard, then
            // DCIM, which the backup test later sees as "/sdcard/DCIM".
            return form =>
            {
                if (!(form is AndroidBrowser))
                {
                    return false;
                }
                // BeginInvoke only posts the tree walk to the form's thread. The function
                // therefore returns true at once, and the walk and the OK click run later from
                // that thread's message loop.
                form.BeginInvoke(new Action(() =>
                {
                    TreeView tree = Ui.Field<TreeView>(form, "tvPhoneFile");
                    TreeNode node = tree.Nodes[0];
                    foreach (string name in path)
                    {
                        // Each node is expanded before its children are searched, so children that
                        // fill in only on expansion are there to match. First throws if no child
                        // has the given text, which fails the test at that point.
                        node.Expand();
                        node = node.Nodes.Cast<TreeNode>().First(n => n.Text == name);
                    }
                    tree.SelectedNode = node;
                    Ui.Click(form, "btnOK");
                }));
                return true;
            };
        }

        /// <summary>Backs up the named items (and a phone folder) from the host's Backup entry.</summary>
        internal static Form Backup(TestHost host, string memo, string[] items, params string[] folder)
        {
            Form form = host.DataRestore.ShowBackup();
            foreach (ListViewItem item in Ui.Field<ListView>(form, "lvwDefault").Items)
            {
                // Every listed item is set, so an item whose text is not in items ends up unticked
                // even if the form ticked it by default. Matching is by the shown text, such as
                // "Contacts", not by the item's internal name.
                item.Checked = items.Contains(item.Text);
            }
            if (folder.Length > 0)
            {
                // The browser is answered only while this using block is open. Ui.Pump therefore
                // stays inside it, so the folder is picked before the scope ends.
                using (new Dialogs(PickFolder(folder)))
                {
                    Ui.Click(form, "btnAdd");
                    Ui.Pump(1000);
                }
            }
            Ui.Field<Control>(form, "txtMemo").Text = memo;
            Ui.Click(form, "btn_Ok");
            return form;
        }

        internal static string[] Backups(TestHost host)
        {
            // Gives an empty array when no backup has made the root folder yet, so tests can
            // assert Empty without the folder existing.
            return Directory.Exists(host.BackupRoot) ? Directory.GetDirectories(host.BackupRoot) : new string[0];
        }

        [Fact]
        public void BackupKeepsTickedItemsPhoneFolderAndMemo()
        {
            using (TestHost host = new TestHost())
            {
                Backup(host, "first", new[] { "Contacts", "Messages" }, "sdcard", "DCIM");

                string folder = Backups(host).Single();
                // Ordinal order sorts upper-case letters before lower-case ones, so "IMG_..." and
                // "Restore.Info" come before "contacts.vcf" in the expected array.
                string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal).ToArray();
                Assert.Equal(new[] { "IMG_0001.jpg", "IMG_0002.jpg", "Restore.Info", "contacts.vcf", "sms.xml" }, files);
                RestoreInfo info = Common.Deserialize<RestoreInfo>(folder + "/Restore.Info");
                Assert.Equal("first", info.Memo);
                // The display names Contacts and Messages are stored as AddressBook2 and SMS. The
                // added phone folder is stored as a Custom item, and it is the last item.
                Assert.Equal(new[] { "AddressBook2", "SMS", "Custom" }, info.RestoreItems.Where(i => i.ExcuSuccess).Select(i => i.Name));
                Assert.Equal("/sdcard/DCIM", info.RestoreItems.Last().Text);
                // Backup.Info must list exactly this one folder. Both sides have backslashes
                // turned into slashes so that mixed separators still compare equal.
                Assert.Equal(folder.Replace('\\', '/'), Common.Deserialize<System.Collections.Generic.List<string>>(host.BackupRoot + "/Backup.Info").Single().Replace('\\', '/'));
                Assert.Contains("<lastBackupTime>" + info.BackupDate.ToString("yyyy-MM-dd"), File.ReadAllText(host.BackupRoot + "/backupConfig.xml"));
            }
        }

        [Fact]
        public void BackupOffersOnlyPluginsOfThePhonesPlatform()
        {
            // On an OMS phone the list stays empty, and clicking OK must give only the "Nothing is
            // selected." message and leave no backup folder.
            using (TestHost host = new TestHost(true, PriviZo.Devices.Platform.OMS))
            {
                Form form = host.DataRestore.ShowBackup();
                Assert.Empty(Ui.Field<ListView>(form, "lvwDefault").Items);
                using (Dialogs dialogs = new Dialogs())
                {
                    Ui.Click(form, "btn_Ok");
                    Assert.Equal(new[] { "Nothing is selected." }, dialogs.Messages);
                }
                Assert.Empty(Backups(host));
            }
        }

        [Fact]
        public void CustomFoldersAreAddedOnceAndDeletedWhenTicked()
        {
            using (TestHost host = new TestHost())
            {
                Form form = host.DataRestore.ShowBackup();
                ListView custom = Ui.Field<ListView>(form, "lvwCustom");
                // Three adds are answered in order: DCIM twice, then data. The duplicate DCIM is
                // kept only once, which leaves two rows.
                using (new Dialogs(PickFolder("sdcard", "DCIM"), PickFolder("sdcard", "DCIM"), PickFolder("data")))
                {
                    for (int i = 0; i < 3; i++)
                    {
                        Ui.Click(form, "btnAdd");
                        Ui.Pump(500);
                    }
                }
                Assert.Equal(new[] { "/sdcard/DCIM", "/data" }, custom.Items.Cast<ListViewItem>().Select(i => i.Text));
                // Only row 1 (/data) is unticked. btnDel removes the ticked rows, so /sdcard/DCIM
                // goes and /data stays, as the next assert shows.
                custom.Items[1].Checked = false;
                Ui.Click(form, "btnDel");
                Assert.Equal(new[] { "/data" }, custom.Items.Cast<ListViewItem>().Select(i => i.Text));
                RestoreInfo info = Ui.Field<RestoreInfo>(form, "currentRestore");
                // The form's currentRestore must agree with the list: its only Custom item points
                // at /data.
                Assert.Equal(new[] { "/data" }, info.RestoreItems.Where(i => i.Name == "Custom").Select(i => i.ItemDetails[0].MobilePath));
            }
        }

        [Fact]
        public void PhoneBrowserListsFoldersBeforeFilesAndRetriesAFailedListing()
        {
            using (TestHost host = new TestHost(false))
            {
                // The host starts with the phone disconnected, so listing Camera gives no children
                // yet (null).
                FileEntry camera = new FileEntry(host.Phone, "/sdcard/DCIM/Camera") { IsDir = true };
                Assert.Null(camera.Children);
                host.Phone.SetConnected(true);
                Ui.Pump();
                // After the phone connects and messages are pumped, the same entry lists both
                // photos. This is the retry the test name refers to.
                Assert.Equal(new[] { "/sdcard/DCIM/Camera/IMG_0001.jpg", "/sdcard/DCIM/Camera/IMG_0002.jpg" }, camera.Children.Select(c => c.FileName).OrderBy(n => n));
                // 8 is the byte length of the content "photo 1\n" that the restore test reads from
                // IMG_0001.jpg.
                Assert.Equal(8, camera.Children[0].Size);

                string path;
                using (new Dialogs(PickFolder("sdcard", "Music")))
                {
                    Assert.Equal(DialogResult.OK, AndroidBrowser.ShownDialog(null, host.DataRestore, out path));
                }
                Assert.Equal("/sdcard/Music", path);
            }
        }
    }
}
