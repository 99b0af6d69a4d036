// Stand-in for the host program's main window: the plug-in's skin (IResource) and its entry buttons.
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PriviZo.Devices;
using PriviZo.Framework;
using PriviZo.ndUtility;
using PriviZo.Plugin;

namespace PriviZo.Host
{
    public class HostForm : Form, IResource
    {
        /// <summary>The portal address whose cookie tells the plug-in who is signed in.</summary>
        public const string PortalCookieUrl = "http://portal.example";

        private readonly Label status = new Label();

        public HostForm()
            : this(PhoneFromConfig())
        {
        }

        public HostForm(AndroidInterface phone)
        {
            Phone = phone;
            Application = new HostApplication(this, phone, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "strings.txt"));
            DataRestore = new AndroidDataRestore(Application);
            Text = "Phone suite (stand-in host)";
            ClientSize = new Size(420, 150);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(8) };
            AddButton(buttons, "Connect phone", (s, e) => phone.SetConnected(true));
            AddButton(buttons, "Disconnect phone", (s, e) => phone.SetConnected(false));
            AddButton(buttons, "Sign in", (s, e) => SignIn());
            AddButton(buttons, "Backup", (s, e) => DataRestore.ShowBackup());
            AddButton(buttons, "Restore", (s, e) => DataRestore.ShowRestore());
            AddButton(buttons, "Web backup", (s, e) => DataRestore.ShowWebBackup());
            status.Dock = DockStyle.Bottom;
            Controls.Add(buttons);
            Controls.Add(status);
            phone.Connect += (s, e) => ShowStatus();
            ShowStatus();
        }

        public AndroidInterface Phone { get; private set; }
        public HostApplication Application { get; private set; }
        public AndroidDataRestore DataRestore { get; private set; }

        [STAThread]
        public static void Main()
        {
            System.Windows.Forms.Application.Run(new HostForm());
        }

        private static AndroidInterface PhoneFromConfig()
        {
            var settings = ConfigurationManager.AppSettings;
            return new AndroidInterface(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings["phoneFolder"]), settings["serial"],
                settings["imei"], settings["deviceName"], settings["version"], (Platform)Enum.Parse(typeof(Platform), settings["platform"]));
        }

        private static void AddButton(Control parent, string text, EventHandler click)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            parent.Controls.Add(button);
        }

        /// <summary>What the portal's sign-in leaves in the cookie store: the signed-in user for this phone.</summary>
        public void SignIn()
        {
            string name = ConfigurationManager.AppSettings["userName"] ?? "demo";
            string time = DateTime.Now.Ticks.ToString();
            string sign = Util.MD5Encrypt(Phone.IMEI + "@!#" + time + "@!#" + name);
            ResourceCookie.InternetSetCookie(PortalCookieUrl, Phone.IMEI, string.Format("imei={0}&time={1}&name={2}&sign={3}", Phone.IMEI, time, name, sign));
            ShowStatus();
        }

        private void ShowStatus()
        {
            int size = 1000;
            bool signedIn = ResourceCookie.InternetGetCookie(PortalCookieUrl, Phone.IMEI, new System.Text.StringBuilder(size), ref size);
            status.Text = string.Format("{0} ({1}): {2}{3}", Phone.DeviceName, Phone.Serial, Phone.IsConnected ? "connected" : "not connected", signedIn ? ", signed in" : "");
        }

        public Icon GetIcon(string name)
        {
            return null;
        }

        /// <summary>The host has none of the skin's images: each one is null.</summary>
        public T GetResource<T>(string name)
        {
            return default(T);
        }

        public object GetResource(string name)
        {
            return null;
        }
    }
}
