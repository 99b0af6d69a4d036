/*
 * Tests of the progress window during a backup and of the backup reminder shown when the phone
 * connects. BackupWhileSecondItemStarts ticks Contacts, Messages and Calendar and hooks the form's
 * restoreManager progress event. It acts on the open ProgressForm when Step is 1, that is, at the
 * second item counting from 0. It then reads the Restore.Info of the single backup made. Done
 * names the items marked successful. Connect reconnects the phone and returns the reminder that
 * opens, or null when none does.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PriviZo.ndUtility;
using Xunit;

namespace PriviZo.Plugin.Tests
{
    public class ProgressAndReminderTests
    {
        /// <summary>Backs up Contacts, Messages and Calendar, doing something when the second starts.</summary>
        private static RestoreInfo BackupWhileSecondItemStarts(TestHost host, Action<ProgressForm> atSecondItem)
        {
            Form form = host.DataRestore.ShowBackup();
            foreach (ListViewItem item in Ui.Field<ListView>(form, "lvwDefault").Items)
            {
                item.Checked = new[] { "Contacts", "Messages", "Calendar" }.Contains(item.Text);
            }
            RestoreManager manager = Ui.Field<RestoreManager>(form, "restoreManager");
            // The handler is attached before OK is clicked, so it sees every step of this backup.
            // Its atSecondItem action runs while Messages (the second item) is starting.
            manager.RestoreMainProgress += (s, e) =>
            {
                if (e.Step == 1)
                {
                    atSecondItem(Ui.Open<ProgressForm>());
                }
            };
            Ui.Click(form, "btn_Ok");
            // Whatever the action did, the progress window must be closed once the click returns.
            Assert.Null(Ui.Open<ProgressForm>());
            return Common.Deserialize<RestoreInfo>(LocalBackupTests.Backups(host).Single() + "/Restore.Info");
        }

        private static string[] Done(RestoreInfo info)
        {
            return info.RestoreItems.Where(i => i.ExcuSuccess).Select(i => i.Name).ToArray();
        }

        [Fact]
        public void SkipLeavesOutOnlyTheCurrentItem()
        {
            using (TestHost host = new TestHost())
            {
                RestoreInfo info = BackupWhileSecondItemStarts(host, progress => Ui.Click(progress, "btnJump"));
                // Skipping at the second item leaves out only Messages (SMS). Contacts
                // (AddressBook2) before it and Calendar after it still succeed.
                Assert.Equal(new[] { "AddressBook2", "Calendar" }, Done(info));
            }
        }

        [Fact]
        public void CancelStopsAfterTheCurrentItem()
        {
            using (TestHost host = new TestHost())
            {
                RestoreInfo info = BackupWhileSecondItemStarts(host, progress => Ui.Click(progress, "btnCancel"));
                // Cancel lets nothing after Contacts run, so only AddressBook2 is marked
                // successful.
                Assert.Equal(new[] { "AddressBook2" }, Done(info));
            }
        }

        [Fact]
        public void LosingThePhoneStopsTheBackup()
        {
            using (TestHost host = new TestHost())
            using (Dialogs dialogs = new Dialogs())
            {
                RestoreInfo info = BackupWhileSecondItemStarts(host, progress => host.Phone.SetConnected(false));
                Assert.Equal(new[] { "AddressBook2" }, Done(info));
                // Losing the phone gives two messages, in this order, and stops the run after the
                // first item.
                Assert.Equal(new[] { "The phone was disconnected.", "The phone was disconnected; the work stops." }, dialogs.Messages);
            }
        }

        [Fact]
        public void ABackupWithThePhoneGoneIsNotRecorded()
        {
            using (TestHost host = new TestHost(false))
            using (Dialogs dialogs = new Dialogs())
            {
                Ui.Click(host.DataRestore.ShowBackup(), "btn_Ok");
                Assert.Contains("The phone was disconnected; the work stops.", dialogs.Messages);
                // A backup that stops because the phone is gone leaves no folder and is not taken
                // as a last backup, so the reminder still says the phone was never backed up.
                Assert.Empty(LocalBackupTests.Backups(host));
                Assert.Equal("This phone has never been backed up.", Ui.Field<Label>(Connect(host), "lblInfo").Text);
            }
        }

        private static BackupRemindForm Connect(TestHost host)
        {
            // Disconnecting first makes the next call a fresh connection even when the host
            // started with the phone connected.
            host.Phone.SetConnected(false);
            host.Phone.SetConnected(true);
            Ui.Pump(500);
            return Ui.Open<BackupRemindForm>();
        }

        [Fact]
        public void ReminderShowsForANewPhoneAndSavesDontRemind()
        {
            using (TestHost host = new TestHost(false))
            {
                BackupRemindForm remind = Connect(host);
                Assert.Equal("This phone has never been backed up.", Ui.Field<Label>(remind, "lblInfo").Text);
                Ui.Field<CheckBox>(remind, "chkNoRemind").Checked = true;
                remind.Close();
                // Closing the reminder with chkNoRemind ticked writes remind=no into
                // backupConfig.xml, and the next connection opens no reminder.
                Assert.Contains("<remind>no</remind>", File.ReadAllText(host.BackupRoot + "/backupConfig.xml"));
                Assert.Null(Connect(host));
            }
        }

        [Fact]
        public void ReminderStaysAwayAfterARecentBackupAndComesBackWhenOverdue()
        {
            using (TestHost host = new TestHost())
            {
                // The default host reports the phone as not backed up for 7 days, so a reminder
                // opens at once.
                Assert.Equal("You have not backed up for 7 days.", Ui.Field<Label>(Connect(host), "lblInfo").Text);
                // CloseAll is called so that the later Ui.Open cannot find the reminder or backup
                // window from an earlier step.
                TestHost.CloseAll();
                LocalBackupTests.Backup(host, "", new[] { "Messages" });
                TestHost.CloseAll();
                // Right after a backup, a new connection must open no reminder.
                Assert.Null(Connect(host));
            }
        }

        [Fact]
        public void ReminderBackupOpensTheBackupWindow()
        {
            using (TestHost host = new TestHost(false))
            {
                // The reminder's Backup button must leave a BackupForm open.
                Ui.Click(Connect(host), "btnBackup");
                Assert.NotNull(Ui.Open<BackupForm>());
            }
        }
    }
}
