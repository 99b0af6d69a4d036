// Stand-in for the host's device layer (PriviZo.Devices): a phone whose storage is a local folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace PriviZo.Devices
{
    public enum Platform { Android, OMS }

    public class AndroidFileInfo
    {
        public string Name { get; set; }
        public DateTime Date { get; set; }
        public string Group { get; set; }
        public bool IsDir { get; set; }
        public bool IsLink { get; set; }
        public string LinkTo { get; set; }
        public string Owner { get; set; }
        public string Power { get; set; }
        public long Size { get; set; }
    }

    public class AndroidInterface
    {
        private readonly string storage;

        public AndroidInterface(string storage, string serial, string imei, string deviceName, string version, Platform platform)
        {
            this.storage = Path.GetFullPath(storage);
            Serial = serial;
            IMEI = imei;
            DeviceName = deviceName;
            Version = version;
            Platform = platform;
        }

        /// <summary>Raised when the phone connects and when it disconnects.</summary>
        public event EventHandler Connect;

        public bool IsConnected { get; private set; }
        public string Serial { get; private set; }
        public string IMEI { get; private set; }
        public string DeviceName { get; private set; }
        public string Version { get; private set; }
        public Platform Platform { get; private set; }

        public void Initialize()
        {
        }

        /// <summary>Plugs the phone in or out (the host's buttons).</summary>
        public void SetConnected(bool connected)
        {
            IsConnected = connected;
            if (Connect != null)
            {
                Connect(this, EventArgs.Empty);
            }
        }

        /// <summary>The PC path of a phone path: "/sdcard/DCIM" is storage/sdcard/DCIM.</summary>
        public string LocalPath(string phonePath)
        {
            return Path.Combine(storage, phonePath.Replace('\\', '/').Trim('/'));
        }

        public AndroidFileInfo[] GetFiles(string phonePath)
        {
            DirectoryInfo dir = new DirectoryInfo(LocalPath(phonePath));
            if (!IsConnected || !dir.Exists)
            {
                return null;
            }
            List<AndroidFileInfo> list = new List<AndroidFileInfo>();
            foreach (FileSystemInfo entry in dir.GetFileSystemInfos())
            {
                bool isDir = entry is DirectoryInfo;
                list.Add(new AndroidFileInfo
                {
                    Name = entry.Name,
                    Date = entry.LastWriteTime,
                    IsDir = isDir,
                    Owner = "system",
                    Group = "system",
                    Power = isDir ? "drwxrwxr-x" : "-rw-rw-r--",
                    Size = isDir ? 0 : ((FileInfo)entry).Length,
                });
            }
            return list.ToArray();
        }

        public bool CheckFileExists(string phonePath)
        {
            string path = LocalPath(phonePath);
            return IsConnected && (File.Exists(path) || Directory.Exists(path));
        }

        /// <summary>Copies a phone file or folder to a PC path.</summary>
        public bool Pull(string phonePath, string pcPath)
        {
            return IsConnected && Copy(LocalPath(phonePath), pcPath);
        }

        /// <summary>Copies a PC file or folder to a phone path.</summary>
        public bool Push(string pcPath, string phonePath)
        {
            return IsConnected && Copy(pcPath, LocalPath(phonePath));
        }

        private static bool Copy(string from, string to)
        {
            if (File.Exists(from))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(from, to, true);
                return true;
            }
            if (!Directory.Exists(from))
            {
                return false;
            }
            Directory.CreateDirectory(to);
            foreach (string entry in Directory.GetFileSystemEntries(from))
            {
                Copy(entry, Path.Combine(to, Path.GetFileName(entry)));
            }
            return true;
        }
    }
}
