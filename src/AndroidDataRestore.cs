/*
 * Gives the plug-in's windows their way into the host. Each property looks its service up again on
 * every read, so Android is whichever device is current at that moment. The constructor subscribes
 * to the Connect event of the device that is current when it runs. Each Show method opens a new
 * window owned by the host's main view and returns it without waiting for it to close.
 */
using System;
using System.Windows.Forms;
using PriviZo.Devices;
using PriviZo.Framework;

namespace PriviZo.Plugin
{
    /// <summary>
    /// The plug-in's start: the host creates it with its application and opens its entries.
    /// </summary>
    public class AndroidDataRestore
    {
        private IApplication application;

        public AndroidDataRestore(IApplication application)
        {
            this.application = application;
            this.Android.Connect += new EventHandler(Android_Connect);
        }

        public AndroidInterface Android
        {
            // The as-cast yields null when the current device is of another kind.
            get { return application.GetService<IDeviceService>().CurrentDevice as AndroidInterface; }
        }

        public ILanguageService LanguageService
        {
            get { return application.GetService<ILanguageService>(); }
        }

        public IResource ResourceImpl
        {
            get { return application.MainView as IResource; }
        }

        internal IPluginService PluginService
        {
            get { return application.GetService<IPluginService>(); }
        }

        public Form ShowBackup()
        {
            return Open(new BackupForm(this));
        }

        public Form ShowRestore()
        {
            return Open(new RestoreForm(this));
        }

        public Form ShowWebBackup()
        {
            return Open(new SelectForm(application, this));
        }

        private Form Open(Form form)
        {
            // Show is modeless, so the form comes back still open; if MainView is not an
            // IWin32Window, the cast gives null and the form has no owner.
            form.Show(application.MainView as IWin32Window);
            return form;
        }

        /// <summary>A phone that connects gets the backup reminder, which closes itself when none is due.</summary>
        private void Android_Connect(object sender, EventArgs e)
        {
            // The reminder opens only when the device reports itself connected at that moment.
            if (this.Android.IsConnected)
            {
                new BackupRemindForm(this).Show();
            }
        }
    }
}
