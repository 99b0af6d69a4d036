/*
 * Provides the fixtures that drive the plug-in's windows from code. TestHost builds a HostForm
 * around a phone whose files live in a private temporary copy of the sample folder. TestPortal
 * runs a PortalServer on a loopback port and points the plug-in's service setting at it, while
 * RawServer answers every connection with one fixed reply. Dialogs polls the open forms on a
 * WinForms timer and answers each new modal window, and Ui pumps the message loop and reaches
 * private fields, buttons and methods by reflection. Tests share Application.OpenForms and the
 * process-wide settings object, so the assembly attribute turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PriviZo.Devices;
using PriviZo.Host;
using PriviZo.Portal;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PriviZo.Plugin.Tests
{
    /// <summary>
    /// The stand-in host with the plug-in, on a fresh copy of the sample phone with its own serial
    /// (so its backups have their own folder); the phone starts connected.
    /// </summary>
    public sealed class TestHost : IDisposable
    {
        /// <summary>
        /// A new GUID per instance gives each host its own folder for the copied phone; Dispose
        /// deletes it recursively.
        /// </summary>
        private readonly string phoneFolder = Path.Combine(Path.GetTempPath(), "phone-" + Guid.NewGuid().ToString("N"));

        public TestHost(bool connect = true, Platform platform = Platform.Android)
        {
            // Copies the sample phone folder from the test output directory, so tests can rewrite
            // the phone's files without touching the sample.
            CopyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "phone"), phoneFolder);
            // Ten hex characters of a fresh GUID feed both identifiers given to the phone, so each
            // host's serial-keyed backup folder and IMEI-keyed portal folder differ from other
            // hosts'.
            string id = Guid.NewGuid().ToString("N").Substring(0, 10);
            Phone = new AndroidInterface(phoneFolder, "T" + id, "35" + id, "HTC Hero", "2.3.4", platform);
            // The host form is created before the phone is marked connected, so it is already
            // listening when the connection arrives.
            Host = new HostForm(Phone);
            if (connect)
            {
                // After connecting, the loop is pumped so the host handles the connection, and any
                // windows that raised are closed so each test starts with only the host form open.
                Phone.SetConnected(true);
                Ui.Pump();
                CloseAll();
            }
        }

        public AndroidInterface Phone { get; private set; }
        public HostForm Host { get; private set; }

        public AndroidDataRestore DataRestore
        {
            get { return Host.DataRestore; }
        }

        public string BackupRoot
        {
            // One folder per phone serial under the user's Personal folder; Dispose removes it so
            // one test's backups are not seen by the next.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "91 Mobile/Android/Backup/" + Phone.Serial); }
        }

        public string PhoneFile(string phonePath)
        {
            // Maps a path on the phone, such as "/data/sms.xml", to the local file behind it in
            // the copied folder.
            return Phone.LocalPath(phonePath);
        }

        public static void CloseAll()
        {
            // ToList takes a snapshot first, because closing a form removes it from OpenForms
            // while the loop is walking it.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                // The HostForm is kept open because TestHost owns it and disposes it in Dispose.
                if (!(form is HostForm))
                {
                    form.Close();
                }
            }
            // Pumping lets the closed forms run their close handling before the caller goes on.
            Ui.Pump();
        }

        public void Dispose()
        {
            // Child windows are closed before the host is disposed, and only then are the phone
            // copy and its backup folder deleted.
            CloseAll();
            Host.Dispose();
            Directory.Delete(phoneFolder, true);
            if (Directory.Exists(BackupRoot))
            {
                Directory.Delete(BackupRoot, true);
            }
        }

        /// <summary>
        /// Recursive copy; File.Copy without overwrite throws if a target file already exists, so
        /// the target is expected to be new.
        /// </summary>
        public static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string folder in Directory.GetDirectories(from))
            {
                CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
            }
        }
    }

    /// <summary>The stand-in portal on a free loopback port, with the plug-in's settings pointed at it.</summary>
    public sealed class TestPortal : IDisposable
    {
        /// <summary>
        /// limit is handed to PortalServer; AFullPortalShowsItsPageInsteadOfTheBackup passes 0 to
        /// get a portal that reports its space as full.
        /// </summary>
        public TestPortal(int limit = 5)
        {
            // Binding port 0 lets the operating system pick a free port; it is read and the probe
            // is released so PortalServer can use it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Root = "http://127.0.0.1:" + port + "/";
            Store = Path.Combine(Path.GetTempPath(), "portal-" + Guid.NewGuid().ToString("N"));
            Server = new PortalServer(Root, Store, limit);
            Server.Start();
            // Settings.Default is shared by the whole process, so every later web call of the
            // plug-in goes to this portal until something sets the key again.
            PriviZo.Plugin.Properties.Settings.Default["DataRestore_webBackup_ResBackupService"] = Root + "Service/ResBackupService.asmx";
        }

        public string Root { get; private set; }
        public string Store { get; private set; }
        public PortalServer Server { get; private set; }

        /// <summary>The links of the backup page of a phone, as a browser would resolve them.</summary>
        public List<string> PageLinks(string imei)
        {
            // Each href of the backup page is appended to Root unchanged, so a link like
            // "Backup.aspx?action=upload&..." becomes Root plus that text.
            string html = new WebClient().DownloadString(Root + "Backup.aspx?imei=" + imei + "&platform=ANDROID&t=1");
            return System.Text.RegularExpressions.Regex.Matches(html, "href=\"([^\"]+)\"").Cast<System.Text.RegularExpressions.Match>()
                .Select(m => Root + m.Groups[1].Value).ToList();
        }

        public void Dispose()
        {
            // The server is stopped before its store folder is deleted.
            Server.Dispose();
            Directory.Delete(Store, true);
        }
    }

    /// <summary>A web server on a free loopback port that gives each request the same raw reply, then hangs up; it keeps each request's first line.</summary>
    public sealed class RawServer : IDisposable
    {
        /// <summary>
        /// Port 0 gets a free port, and the listener keeps it for the server's whole life.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public RawServer(string reply)
        {
            listener.Start();
            Root = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            // A background thread, so a server still waiting in AcceptTcpClient does not keep the
            // test process alive; the reply is encoded to bytes once.
            new System.Threading.Thread(() => Serve(Encoding.ASCII.GetBytes(reply))) { IsBackground = true }.Start();
        }

        public string Root { get; private set; }
        public List<string> Requests { get; } = new List<string>();

        private void Serve(byte[] reply)
        {
            try
            {
                // Serves one connection at a time until the listener is stopped.
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        string head = string.Empty;
                        int b;
                        // Reads byte by byte until the blank line that ends the headers, or until
                        // the client closes the stream.
                        while (!head.EndsWith("\r\n\r\n") && (b = stream.ReadByte()) >= 0)
                        {
                            head += (char)b;
                        }
                        // The body of Content-Length bytes is read and discarded so the client has
                        // finished sending before the reply goes out; without the header, nothing
                        // is read.
                        Match length = Regex.Match(head, @"Content-Length: (\d+)", RegexOptions.IgnoreCase);
                        new BinaryReader(stream).ReadBytes(length.Success ? int.Parse(length.Groups[1].Value) : 0);
                        // Only the request line is kept, up to the first carriage return, for
                        // example the GET line with its query string.
                        Requests.Add(head.Substring(0, head.IndexOf('\r')));
                        // After the reply, leaving the using block disposes the client and hangs
                        // up.
                        stream.Write(reply, 0, reply.Length);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stopping the listener makes AcceptTcpClient throw, which ends Serve through its catch;
        /// later connections to Root are refused.
        /// </summary>
        public void Dispose()
        {
            listener.Stop();
        }
    }

    /// <summary>
    /// Answers the modal windows a job opens, as a user would: each message box with the next
    /// queued answer (else OK or Yes), each other window with the first unused handler that takes it.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        /// <summary>
        /// A WinForms timer ticks on the UI thread even while a modal dialog runs its own loop, so
        /// it sees dialogs that block the test's call.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 50 };
        /// <summary>
        /// Each form is answered once; a dialog still open on later ticks is skipped.
        /// </summary>
        private readonly HashSet<Form> seen = new HashSet<Form>();
        /// <summary>
        /// Queued results go only to message boxes, in order.
        /// </summary>
        private readonly Queue<DialogResult> answers = new Queue<DialogResult>();
        /// <summary>
        /// Each handler is used at most once and is removed after it takes a form.
        /// </summary>
        private readonly List<Func<Form, bool>> handlers = new List<Func<Form, bool>>();

        public Dialogs(params Func<Form, bool>[] handlers)
        {
            this.handlers.AddRange(handlers);
            timer.Tick += (s, e) => Answer();
            timer.Start();
        }

        /// <summary>
        /// Holds the text of every message box in the order shown, plus "unanswered &lt;type
        /// name&gt;" for each other window that no handler took.
        /// </summary>
        public List<string> Messages { get; } = new List<string>();

        /// <summary>
        /// Returns this for chaining, so Then(OK).Then(No) answers the first message box OK and the
        /// second No.
        /// </summary>
        public Dialogs Then(DialogResult answer)
        {
            answers.Enqueue(answer);
            return this;
        }

        private void Answer()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                // Because of short-circuiting, a form is only added to seen once it is modal and
                // visible, so a dialog caught before it shows is tried again on a later tick.
                if (!form.Modal || !form.Visible || !seen.Add(form))
                {
                    continue;
                }
                // A form that carries a private instance field named msgbox_text is treated as a
                // message box, and its text and buttons are read from that field and
                // msgbox_buttons.
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                {
                    Messages.Add((string)text.GetValue(form));
                    MessageBoxButtons buttons = (MessageBoxButtons)form.GetType().GetField("msgbox_buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    // With the queue empty, a YesNo or YesNoCancel box gets Yes and any other box
                    // gets OK.
                    DialogResult answer = answers.Count > 0 ? answers.Dequeue()
                        : buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel ? DialogResult.Yes : DialogResult.OK;
                    // Setting DialogResult through BeginInvoke closes the modal form after this
                    // tick handler has returned.
                    form.BeginInvoke(new Action(() => form.DialogResult = answer));
                }
                else
                {
                    // Handlers are called in order until one returns true, so each handler both
                    // tests the form and does its work.
                    Func<Form, bool> handler = handlers.FirstOrDefault(h => h(form));
                    if (handler == null)
                    {
                        // A window no handler takes is recorded and cancelled, so the test goes on
                        // instead of waiting on it.
                        Messages.Add("unanswered " + form.GetType().Name);
                        form.BeginInvoke(new Action(() => form.DialogResult = DialogResult.Cancel));
                    }
                    // When no handler matched, this removes nothing.
                    handlers.Remove(handler);
                }
            }
        }

        public void Dispose()
        {
            // After Dispose, dialogs that open are left unanswered.
            timer.Stop();
            timer.Dispose();
        }
    }

    public static class Ui
    {
        /// <summary>Lets the windows handle what is queued (their Shown, timers and paints).</summary>
        public static void Pump(int milliseconds = 200)
        {
            // The do-while pumps at least once even for 0 ms, then keeps calling DoEvents with 10
            // ms sleeps until the time is up.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            while (DateTime.Now < end);
        }

        public static T Field<T>(object owner, string name)
        {
            // Finds public or non-public instance fields declared on the owner's type; an unknown
            // name fails with a NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(owner);
        }

        public static void Click(object owner, string button)
        {
            Field<Button>(owner, button).PerformClick();
        }

        public static object Call(object owner, string method, params object[] args)
        {
            // Looks up a non-public instance method by the runtime types of the arguments, so a
            // null argument cannot be passed and public methods are not found.
            return owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(owner, args);
        }

        public static T Open<T>() where T : Form
        {
            // Returns the most recently opened form of the type, or null when none is open, which
            // tests use to check that a window did not open.
            return Application.OpenForms.OfType<T>().LastOrDefault();
        }
    }
}
