// Stand-in for the host program's services: language strings, the phone, and the data plug-ins.
using System;
using System.Collections.Generic;
using System.IO;
using PriviZo.Devices;
using PriviZo.Framework;

namespace PriviZo.Host
{
    public class HostApplication : IApplication, ILanguageService, IDeviceService, IPluginService
    {
        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        private readonly IPlugin[] plugins;

        public HostApplication(object mainView, AndroidInterface phone, string stringsFile)
        {
            MainView = mainView;
            CurrentDevice = phone;
            foreach (string line in File.ReadAllLines(stringsFile))
            {
                int index = line.IndexOf('=');
                if (index > 0)
                {
                    strings[line.Substring(0, index)] = line.Substring(index + 1).Replace("\\n", "\n");
                }
            }
            plugins = new IPlugin[]
            {
                new DataPlugin(phone, "AddressBook2", "Contacts", RestoreGroup.System, RestoreKind.CrossPlatform | RestoreKind.CrossVersion, 0, "/data/contacts.vcf"),
                new DataPlugin(phone, "SMS", "Messages", RestoreGroup.System, RestoreKind.CrossPlatform | RestoreKind.CrossVersion, 1, "/data/sms.xml"),
                new DataPlugin(phone, "CallHistory", "Call history", RestoreGroup.System, RestoreKind.CrossVersion, 2, "/data/calls.xml"),
                new DataPlugin(phone, "Calendar", "Calendar", RestoreGroup.System, RestoreKind.CrossPlatform | RestoreKind.CrossVersion, 3, "/data/calendar.ics"),
                new DataPlugin(phone, "Notes", "Notes", RestoreGroup.Other, RestoreKind.CrossVersion, 4, "/data/notes.txt"),
                new DataPlugin(phone, "Ring", "Ringtones", RestoreGroup.Third, RestoreKind.Micro, 5, "/sdcard/Ringtones"),
            };
        }

        public object MainView { get; private set; }
        public object CurrentDevice { get; private set; }

        public T GetService<T>()
        {
            return this is T ? (T)(object)this : default(T);
        }

        /// <summary>The English string of a key; a key with no string comes back as itself.</summary>
        public string GetString(string key)
        {
            string value;
            return strings.TryGetValue(key, out value) ? value : key;
        }

        public IPlugin[] GetAllPlugin()
        {
            return plugins;
        }
    }

    /// <summary>
    /// Stand-in for one of the host's data plug-ins: copies its data file (or folder) between the
    /// phone and a backup folder.
    /// </summary>
    public class DataPlugin : PluginBase, IRestore
    {
        private readonly AndroidInterface phone;
        private readonly string phonePath;

        public DataPlugin(AndroidInterface phone, string name, string text, RestoreGroup group, RestoreKind kind, int index, string phonePath)
        {
            this.phone = phone;
            this.phonePath = phonePath;
            RestoreName = name;
            RestoreText = text;
            RestoreType = group;
            RestoreKind = kind;
            RestoreIndex = index;
        }

        public string RestoreName { get; private set; }
        public string RestoreText { get; private set; }
        public RestoreGroup RestoreType { get; private set; }
        public RestoreKind RestoreKind { get; private set; }
        public int RestoreIndex { get; private set; }

        public bool Backup(string folder)
        {
            return phone.Pull(phonePath, Path.Combine(folder, Path.GetFileName(phonePath)));
        }

        public bool Restore(string folder)
        {
            return phone.Push(Path.Combine(folder, Path.GetFileName(phonePath)), phonePath);
        }
    }
}
