/*
 * Runs web backup and restore end to end through the real windows. Each test builds a TestHost and
 * usually a TestPortal, opens WebBackupForm by clicking private buttons, and calls its private
 * HandleUrl with links taken from the portal's backup page, as a click on the page would. The
 * checks look at the message texts recorded by Dialogs and at the files left on the phone and in
 * the portal store. Helper functions supply Dialogs handlers that fill in the password prompt or
 * advance the import window, and RawServer takes the portal's place where a fixed or broken HTTP
 * reply is needed.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PriviZo.Devices;
using PriviZo.Host;
using PriviZo.ndUtility;
using Xunit;

namespace PriviZo.Plugin.Tests
{
    public class WebBackupTests
    {
        /// <summary>
        /// Clicks one entry of the web backup selector and returns the WebBackupForm it opened, or
        /// null when the click only raised a message.
        /// </summary>
        private static WebBackupForm Open(TestHost host, string button)
        {
            Ui.Click(host.DataRestore.ShowWebBackup(), button);
            Ui.Pump();
            return Ui.Open<WebBackupForm>();
        }

        private static Func<Form, bool> Password(string password)
        {
            // The work is posted with BeginInvoke so it runs on the prompt after the Dialogs tick;
            // BeginInvoke returns a non-null result, so the handler returns true only for a
            // PwdInputForm.
            return form => form is PwdInputForm && form.BeginInvoke(new Action(() =>
            {
                Ui.Field<Control>(form, "txtPwd").Text = password;
                Ui.Click(form, "btnOK");
            })) != null;
        }

        private static Func<Form, bool> Import()
        {
            // Same pattern as Password: takes only the import window and posts a click on its Next
            // button.
            return form => form is AndroidImportForm && form.BeginInvoke(new Action(() => Ui.Click(form, "btnNext"))) != null;
        }

        /// <summary>Signs in, backs up the phone's messages to the portal with a password and uploads them.</summary>
        private static WebBackupForm WebBackup(TestHost host, TestPortal portal, string password)
        {
            // Signs in first, because the web entries refuse to open without a signed-in user.
            host.Host.SignIn();
            WebBackupForm form = Open(host, "btnBackUp");
            foreach (ListViewItem item in Ui.Field<ListView>(form, "lvwDefault").Items)
            {
                // Only the SMS item is checked, so the backup holds exactly one item.
                item.Checked = item.Name == "SMS";
            }
            Ui.Field<Control>(form, "txtPwd").Text = password;
            Ui.Field<Control>(form, "txtPwdCheck").Text = password;
            // Ok builds the zip; passing the page's upload link to HandleUrl then uploads it, and
            // Single fails if the page shows no upload link or more than one.
            Ui.Click(form, "btn_Ok");
            Ui.Call(form, "HandleUrl", portal.PageLinks(host.Phone.IMEI).Single(l => l.Contains("action=upload")));
            return form;
        }

        private static string Link(TestHost host, TestPortal portal, string action)
        {
            // The "&" after the action name tells "restore" from "restoreItem", since
            // "action=restore" is also the start of "action=restoreItem".
            return portal.PageLinks(host.Phone.IMEI).Single(l => l.Contains("action=" + action + "&"));
        }

        [Fact]
        public void WebEntriesAskToSignInFirst()
        {
            using (TestHost host = new TestHost())
            using (Dialogs dialogs = new Dialogs())
            {
                // Without sign-in, each entry shows a message and opens no window.
                Assert.Null(Open(host, "btnBackUp"));
                Assert.Null(Open(host, "btnRestore"));
                Assert.Equal(new[] { "Please sign in first.", "Please sign in first." }, dialogs.Messages);

                // A HostApplication with no phone gives a third message from the backup entry;
                // only the count is checked.
                HostApplication noPhone = new HostApplication(host.Host, null, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "strings.txt"));
                SelectForm select = new SelectForm(noPhone, host.DataRestore);
                select.Show();
                Ui.Click(select, "btnBackUp");
                Assert.Equal(3, dialogs.Messages.Count);
            }
        }

        [Fact]
        public void SignedInEntriesOpenWebBackupOrRestoreAndCountTheUse()
        {
            using (TestPortal portal = new TestPortal())
            using (TestHost host = new TestHost())
            {
                host.Host.SignIn();
                // The use counter is shared through the BinReader instance, so it is read before
                // opening to check that exactly one use is added.
                int backups = BinReader.GetInstance().GetCount(FunctionMapping.PCSuiteFunctionDic["WebBackup"]);
                WebBackupForm backup = Open(host, "btnBackUp");
                Assert.True(backup.isBackup && !backup.isShowWebPage);
                // The selector is closed once an entry has been chosen.
                Assert.Null(Ui.Open<SelectForm>());
                Assert.Equal(backups + 1, BinReader.GetInstance().GetCount(FunctionMapping.PCSuiteFunctionDic["WebBackup"]));

                WebBackupForm restore = Open(host, "btnRestore");
                // Opening the restore window disposes the earlier backup window.
                Assert.True(backup.IsDisposed);
                Assert.True(!restore.isBackup && restore.isShowWebPage);
            }
        }

        [Fact]
        public void AFullPortalShowsItsPageInsteadOfTheBackup()
        {
            using (TestPortal portal = new TestPortal(0))
            using (TestHost host = new TestHost())
            using (Dialogs dialogs = new Dialogs())
            {
                host.Host.SignIn();
                // With a limit of 0 the portal is full, so the form shows the portal's page and
                // one message.
                Assert.True(Open(host, "btnBackUp").isShowWebPage);
                Assert.Equal(new[] { "Your web space is full; delete a backup first." }, dialogs.Messages);
            }
        }

        [Fact]
        public void DifferentPasswordsAreRefusedAndCleared()
        {
            using (TestPortal portal = new TestPortal())
            using (TestHost host = new TestHost())
            using (Dialogs dialogs = new Dialogs())
            {
                host.Host.SignIn();
                WebBackupForm form = Open(host, "btnBackUp");
                Ui.Field<Control>(form, "txtPwd").Text = "abc";
                Ui.Field<Control>(form, "txtPwdCheck").Text = "abd";
                Ui.Click(form, "btn_Ok");
                Assert.Equal(new[] { "The two passwords differ." }, dialogs.Messages);
                // Both boxes are cleared and no zip path is recorded.
                Assert.Equal("", Ui.Field<Control>(form, "txtPwd").Text + Ui.Field<Control>(form, "txtPwdCheck").Text);
                Assert.Equal("", Ui.Field<string>(form, "mstrZipFile"));
            }
        }

        [Fact]
        public void WebBackupZipsEachItemWithThePasswordAndUploadsZipAndIndex()
        {
            using (TestPortal portal = new TestPortal())
            using (TestHost host = new TestHost())
            {
                WebBackupForm form = WebBackup(host, portal, "abc");
                string zip = Ui.Field<string>(form, "mstrZipFile");
                string name = Path.GetFileNameWithoutExtension(zip);
                string outer = Path.Combine(Path.GetTempPath(), "outer-" + name);
                // The outer zip opens without a password and holds only ItemSMS.zip, since only
                // SMS was checked.
                Assert.Equal(1, UnZipHelper.unzip(zip, "", outer, null, null, null));
                Assert.Equal(new[] { "ItemSMS.zip" }, Directory.GetFiles(outer).Select(Path.GetFileName));
                // The inner item zip refuses an empty or wrong password (-1) and opens only with
                // the backup's password.
                Assert.Equal(-1, UnZipHelper.unzip(outer + "/ItemSMS.zip", "", outer + "/SMS", "", null, null));
                Assert.Equal(-1, UnZipHelper.unzip(outer + "/ItemSMS.zip", "", outer + "/SMS", "abd", null, null));
                Assert.Equal(1, UnZipHelper.unzip(outer + "/ItemSMS.zip", "", outer + "/SMS", "abc", null, null));
                Assert.Contains("See you at noon", File.ReadAllText(outer + "/SMS/sms.xml"));
                Directory.Delete(outer, true);

                string stored = Path.Combine(portal.Store, host.Phone.IMEI);
                // The store keeps one folder per IMEI with the zip and its XML index under the
                // same base name; ordering puts ".xml" before ".zip".
                Assert.Equal(new[] { name + ".xml", name + ".zip" }, Directory.GetFiles(stored).Select(Path.GetFileName).OrderBy(f => f));
                DataSet index = new DataSet();
                index.ReadXml(Path.Combine(stored, name + ".xml"));
                Assert.Equal("android", index.Tables["backupinfo"].Rows[0]["device"]);
                Assert.Equal(host.Phone.Serial, index.Tables["backupinfo"].Rows[0]["serial"]);
                Assert.Equal("ItemSMS.zip", index.Tables["iteminfo"].Rows.Cast<DataRow>().Single()["file"]);
            }
        }

        [Fact]
        public void UploadSignsWithTheSessionsUserAndReportsAFailure()
        {
            using (TestPortal portal = new TestPortal())
            using (TestHost host = new TestHost())
            using (RawServer server = new RawServer("HTTP/1.1 200 OK\r\nContent-Length: 2\r\n\r\nOK"))
            using (Dialogs dialogs = new Dialogs())
            {
                WebBackupForm form = WebBackup(host, portal, "abc");
                string upload = portal.PageLinks(host.Phone.IMEI).Single(l => l.Contains("action=upload"));
                // The session id is everything after the 10 characters of "sessionid=".
                string session = upload.Substring(upload.IndexOf("sessionid=") + 10);
                // The expected sign is worked out with the form's own helpers from the session's
                // user and the form's encryptKey.
                string sign = form.GetSign(form.GetUserNameFromSessionID(session), Ui.Field<string>(form, "encryptKey"));
                // Points the service at RawServer, which answers every request with "OK".
                PriviZo.Plugin.Properties.Settings.Default["DataRestore_webBackup_ResBackupService"] = server.Root + "Service/ResBackupService.asmx";
                form.isShowWebPage = false;
                Ui.Call(form, "HandleUrl", upload);
                // The upload makes two requests that carry this sign followed by the rand
                // parameter, and with "OK" replies no message is shown.
                Assert.Equal(2, server.Requests.Count(r => r.Contains("&sign=" + sign + "&rand=")));
                Assert.Empty(dialogs.Messages);

                // With RawServer stopped, nothing listens, so the second upload fails and exactly
                // one message reports it.
                server.Dispose();
                form.isShowWebPage = false;
                Ui.Call(form, "HandleUrl", upload);
                Assert.Single(dialogs.Messages);
            }
        }

        [Fact]
        public void ADownloadCutShortIsReportedInsteadOfAwaitedForever()
        {
            // The reply promises 100 bytes but sends 5 and hangs up, so the download is cut short.
            using (TestHost host = new TestHost())
            using (RawServer server = new RawServer("HTTP/1.1 200 OK\r\nContent-Length: 100\r\n\r\nshort"))
            using (Dialogs dialogs = new Dialogs())
            using (new System.Threading.Timer(state => Environment.FailFast("the cut-short download never ended"), null, 60000, System.Threading.Timeout.Infinite))
            {
                host.Host.SignIn();
                // The restore question gets the default Yes; the cut-short download must then end
                // with the damaged-data message.
                Ui.Call(Open(host, "btnRestore"), "HandleUrl", server.Root + "Backup.aspx?action=restoreItem&url=Download.ashx?file=x.zip&zipName=x.zip&device=android&crossPhone=1&crossVersion=1");
                Assert.Equal(new[] { "Restore this backup to the phone?", "The backup data is damaged." }, dialogs.Messages);
            }
        }

        [Fact]
        public void WebRestoreOfAWholeBackupPutsTheOriginalBackOnThePhone()
        {
            using (TestPortal portal = new TestPortal())
            using (TestHost host = new TestHost())
            {
                WebBackupForm form = WebBackup(host, portal, "abc");
                // The phone's SMS file is overwritten so that a successful restore is visible.
                File.WriteAllText(host.PhoneFile("/data/sms.xml"), "changed");
                form = Open(host, "btnRestore");
                // Each handler is used once: one fills in the password prompt, the other advances
                // the import window.
                using (Dialogs dialogs = new Dialogs(Password("abc"), Import()))
                {
                    Ui.Call(form, "HandleUrl", Link(host, portal, "restore"));
                    Assert.Equal(new[] { "Restore this backup to the phone?", "The data is imported into the phone." }, dialogs.Messages);
                }
                Assert.Contains("See you at noon", File.ReadAllText(host.PhoneFile("/data/sms.xml")));
            }
        }

        [Fact]
        public void AWrongPasswordAsksWhetherToTryAgain()
        {
            using (TestPortal portal = new TestPortal())
            using (TestHost host = new TestHost())
            {
                WebBackupForm form = WebBackup(host, portal, "abc");
                File.WriteAllText(host.PhoneFile("/data/sms.xml"), "changed");
                // Queued answers go to message boxes in order: OK to the restore question, then No
                // to the retry question, so the password prompt is not shown again.
                using (Dialogs dialogs = new Dialogs(Password("abd")).Then(DialogResult.OK).Then(DialogResult.No))
                {
                    Ui.Call(form, "HandleUrl", Link(host, portal, "restore"));
                    Assert.Equal(new[] { "Restore this backup to the phone?", "The password is wrong. Try again?" }, dialogs.Messages);
                }
                // Refusing to retry leaves the phone's file as it was.
                Assert.Equal("changed", File.ReadAllText(host.PhoneFile("/data/sms.xml")));
            }
        }

        [Fact]
        public void WebRestoreOfOneItemPutsItBackOnThePhone()
        {
            using (TestPortal portal = new TestPortal())
            using (TestHost host = new TestHost())
            {
                WebBackupForm form = WebBackup(host, portal, "abc");
                File.WriteAllText(host.PhoneFile("/data/sms.xml"), "changed");
                using (new Dialogs(Password("abc"), Import()))
                {
                    Ui.Call(form, "HandleUrl", Link(host, portal, "restoreItem"));
                }
                Assert.Contains("See you at noon", File.ReadAllText(host.PhoneFile("/data/sms.xml")));
            }
        }

        [Fact]
        public void BackupsOfOtherPhonesWithoutCrossPhoneItemsAreRefused()
        {
            using (TestPortal portal = new TestPortal())
            using (TestHost host = new TestHost())
            {
                WebBackupForm form = WebBackup(host, portal, "abc");
                // The index is changed to claim another kind of device and to mark its items as
                // not restorable across phones.
                string index = Directory.GetFiles(Path.Combine(portal.Store, host.Phone.IMEI), "*.xml").Single();
                File.WriteAllText(index, File.ReadAllText(index).Replace(">android<", ">iphone-os<").Replace("<CrossPhone>1<", "<CrossPhone>0<"));
                // With no handlers and nothing queued, both restore questions get Yes, and each
                // restore then stops at its own refusal.
                using (Dialogs dialogs = new Dialogs())
                {
                    Ui.Call(form, "HandleUrl", Link(host, portal, "restore"));
                    Ui.Call(form, "HandleUrl", Link(host, portal, "restoreItem"));
                    Assert.Equal(new[] { "Restore this backup to the phone?", "This backup holds nothing that can be restored to this phone.",
                        "Restore this backup to the phone?", "This item cannot be restored to another kind of phone." }, dialogs.Messages);
                }
            }
        }

        [Fact]
        public void ImportPutsEachItemFolderIntoThePhone()
        {
            using (TestHost host = new TestHost())
            {
                string folder = Path.Combine(Path.GetTempPath(), "import-" + Guid.NewGuid().ToString("N"));
                // Item folders are named Item plus the item name, and each folder's files are
                // written into the phone's data folder.
                Directory.CreateDirectory(folder + "/ItemSMS");
                Directory.CreateDirectory(folder + "/ItemContact");
                File.WriteAllText(folder + "/ItemSMS/sms.xml", "imported sms");
                File.WriteAllText(folder + "/ItemContact/contacts.vcf", "imported contacts");
                using (new Dialogs(Import()))
                {
                    Assert.Equal(DialogResult.OK, AndroidImportForm.ShowDialog(host.Host.Application, folder));
                }
                Assert.Equal("imported sms", File.ReadAllText(host.PhoneFile("/data/sms.xml")));
                Assert.Equal("imported contacts", File.ReadAllText(host.PhoneFile("/data/contacts.vcf")));
                // The import deletes the folder it imported from.
                Assert.False(Directory.Exists(folder));
            }
        }

        [Fact]
        public void ImportRunsAfterThePhoneWasRepluggedAndThenLetsGoOfThePhone()
        {
            using (TestHost host = new TestHost())
            {
                string folder = Path.Combine(Path.GetTempPath(), "import-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder + "/ItemSMS");
                File.WriteAllText(folder + "/ItemSMS/sms.xml", "imported sms");
                // The phone is unplugged and plugged back in before Next is clicked, so the import
                // must still run on the new connection.
                Func<Form, bool> replugThenNext = form => form is AndroidImportForm && form.BeginInvoke(new Action(() =>
                {
                    host.Phone.SetConnected(false);
                    host.Phone.SetConnected(true);
                    Ui.Click(form, "btnNext");
                })) != null;
                using (new Dialogs(replugThenNext))
                {
                    Assert.Equal(DialogResult.OK, AndroidImportForm.ShowDialog(host.Host.Application, folder));
                }
                Assert.Equal("imported sms", File.ReadAllText(host.PhoneFile("/data/sms.xml")));
                // Reads the phone's private Connect event to check that the import window no
                // longer listens to it after closing.
                EventHandler listeners = (EventHandler)typeof(AndroidInterface).GetField("Connect", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host.Phone);
                Assert.DoesNotContain(listeners.GetInvocationList(), d => d.Target is AndroidImportForm);
            }
        }

        [Fact]
        public void PasswordPromptReturnsWhatWasTyped()
        {
            using (TestHost host = new TestHost())
            using (new Dialogs(Password("secret")))
            {
                string password = string.Empty;
                // On OK, the typed text is written back through the ref argument; no owner window
                // is given.
                Assert.Equal(DialogResult.OK, PwdInputForm.ShowInputDialog(null, "Password:", ref password, host.Host.Application));
                Assert.Equal("secret", password);
            }
        }
    }
}
