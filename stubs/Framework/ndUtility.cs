// Stand-in for the maker's utility library (PriviZo.ndUtility): only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace PriviZo.ndUtility
{
    public static class Common
    {
        public static bool Serialize(string path, object value)
        {
            try
            {
                using (FileStream stream = File.Create(path))
                {
                    new BinaryFormatter().Serialize(stream, value);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>Reads what Serialize wrote; null (default) for a missing or unreadable file.</summary>
        public static T Deserialize<T>(string path)
        {
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    return (T)new BinaryFormatter().Deserialize(stream);
                }
            }
            catch
            {
                return default(T);
            }
        }

        public static string GetLegalWinName(string name)
        {
            foreach (char c in "\\/:*?\"<>|")
            {
                name = name.Replace(c, '_');
            }
            return name;
        }

        /// <summary>The host's distribution channel, from the host's config (appSettings "channel").</summary>
        public static string GetJudgeChannelString()
        {
            return ConfigurationManager.AppSettings["channel"] ?? string.Empty;
        }

        /// <summary>The host's temp folder, ending in a separator.</summary>
        public static string GetPcSuiteTemp()
        {
            string folder = Path.Combine(Path.GetTempPath(), "PcSuite");
            Directory.CreateDirectory(folder);
            return folder + Path.DirectorySeparatorChar;
        }
    }

    public static class CustomVersion
    {
        public const string VERSION_LENOVO = "lenovo";
    }

    /// <summary>Stand-in for the host's usage counter.</summary>
    public class BinReader
    {
        private static readonly BinReader instance = new BinReader();
        private readonly Dictionary<int, int> counts = new Dictionary<int, int>();

        public static BinReader GetInstance()
        {
            return instance;
        }

        public void AddpCount(int function)
        {
            int count;
            counts.TryGetValue(function, out count);
            counts[function] = count + 1;
        }

        public int GetCount(int function)
        {
            int count;
            counts.TryGetValue(function, out count);
            return count;
        }
    }

    public static class FunctionMapping
    {
        public static readonly Dictionary<string, int> PCSuiteFunctionDic = new Dictionary<string, int>
        {
            { "WebBackup", 1 },
            { "WebRestore", 2 },
        };
    }

    /// <summary>
    /// Stand-in for the system cookie store that the portal's sign-in fills (one per process).
    /// </summary>
    public static class ResourceCookie
    {
        private static readonly Dictionary<string, string> cookies = new Dictionary<string, string>();

        public static bool InternetGetCookie(string url, string name, StringBuilder data, ref int size)
        {
            string value;
            if (!cookies.TryGetValue(url + "|" + name, out value) || value.Length >= size)
            {
                return false;
            }
            data.Length = 0;
            data.Append(value);
            size = value.Length;
            return true;
        }

        public static bool InternetSetCookie(string url, string name, string data)
        {
            if (data == null)
            {
                return cookies.Remove(url + "|" + name);
            }
            cookies[url + "|" + name] = data;
            return true;
        }
    }
}

namespace PriviZo.ndUtilityPlus
{
    public class ProgressEventArgs : EventArgs
    {
        public float Step { get; set; }
        public float Total { get; set; }
        public string Text { get; set; }
        public bool Cancel { get; set; }
    }

    public class CompletedEventArgs : EventArgs
    {
    }
}
