namespace PriviZo.Plugin
{
    using PriviZo.Framework;
    using PriviZo.Plugin;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using System.Web;
    using System.Windows.Forms;

    public class Util
    {
        public static bool CheckFolder(string path)
        {
            try
            {
                string[] strArray = path.Replace("/", @"\").Split(new char[] { '\\' });
                for (int i = 1; i <= strArray.Length; i++)
                {
                    string str = string.Join(@"\", strArray, 0, i);
                    if (str.Length > 0 && !Directory.Exists(str))
                    {
                        Directory.CreateDirectory(str);
                    }
                }
                return Directory.Exists(path);
            }
            catch
            {
                return false;
            }
        }

        public static int Token()
        {
            Random random = new Random();
            return random.Next(10);
        }

        public static string Key(int token)
        {
            string[] strArray = new string[] { "KEY_PH_0", "KEY_PH_1", "KEY_PH_2", "KEY_PH_3", "KEY_PH_4", "KEY_PH_5", "KEY_PH_6", "KEY_PH_7", "KEY_PH_8", "KEY_PH_9" };
            if ((token >= 0) && (token < strArray.Length))
            {
                return strArray[token];
            }
            return string.Empty;
        }

        private static string GetSession(WebBrowser webContainer)
        {
            if (webContainer.Document != null)
            {
                HtmlElement elementById = webContainer.Document.GetElementById("viewstate");
                if (elementById != null)
                {
                    return elementById.GetAttribute("value");
                }
            }
            return string.Empty;
        }

        public static string GetUserNameFromSessionID(string sessionID)
        {
            if (string.IsNullOrEmpty(sessionID))
            {
                return string.Empty;
            }
            sessionID = UrlDecrypt(sessionID);
            string src = GetValue(sessionID, "imei", '&');
            string str2 = GetValue(sessionID, "time", '&');
            string str3 = GetValue(sessionID, "name", '&');
            string str4 = GetValue(sessionID, "sign", '&');
            if (MD5Encrypt((src + "@!#" + str2 + "@!#") + str3) == str4)
            {
                return str3;
            }
            return string.Empty;
        }

        public static string GetSign(string userName, string imei)
        {
            return MD5Encrypt(userName + imei);
        }

        private static string GetValue(string src, string key, char spliter)
        {
            if (string.IsNullOrEmpty(src))
            {
                return string.Empty;
            }
            if (string.IsNullOrEmpty(key))
            {
                return src;
            }
            foreach (string str in src.Split(new char[] { spliter }))
            {
                if (str.Trim().StartsWith(key + "=", true, null) && (str.Trim().Length > (key.Length + 1)))
                {
                    return str.Trim().Substring(key.Length + 1);
                }
            }
            return string.Empty;
        }

        private static string GetQuery(string strUrl)
        {
            string str = string.Empty;
            int startIndex = -1;
            if (!string.IsNullOrEmpty(strUrl) && ((startIndex = strUrl.IndexOf("?")) != -1))
            {
                str = strUrl.Substring(startIndex);
            }
            return str;
        }

        private string GetBaseUrl(string strUrl)
        {
            string str = string.Empty;
            int num = -1;
            if (!string.IsNullOrEmpty(strUrl) && ((num = strUrl.IndexOf("?")) != -1))
            {
                str = strUrl.Substring(0, num + 1);
                if (!str.EndsWith("/"))
                {
                    str = str.Substring(0, str.LastIndexOf("/") + 1);
                }
            }
            return str;
        }

        public static string UrlIncrypt(string strUrl)
        {
            try
            {
                byte[] bytes = Encoding.Unicode.GetBytes(strUrl);
                string str = Convert.ToBase64String(bytes, Base64FormattingOptions.None);
                if (str.Length > 2)
                {
                    str = str.Substring(str.Length / 2) + str.Substring(0, str.Length / 2);
                }
                return str.Replace("+", "!").Replace("/", "@").Replace("=", "$");
            }
            catch
            {
                return "error";
            }
        }

        public static string UrlDecrypt(string strUrl)
        {
            try
            {
                strUrl = strUrl.Replace("!", "+").Replace("@", "/").Replace("$", "=");
                if (strUrl.Length > 2)
                {
                    strUrl = strUrl.Substring(strUrl.Length / 2) + strUrl.Substring(0, strUrl.Length / 2);
                }
                byte[] bytes = Convert.FromBase64String(strUrl);
                return Encoding.Unicode.GetString(bytes);
            }
            catch
            {
                return "error";
            }
        }

        public static string MD5Encrypt(string strpwd)
        {
            
            MD5 md = new MD5CryptoServiceProvider();
            byte[] buffer = Encoding.Default.GetBytes(strpwd);
            byte[] buffer2 = md.ComputeHash(buffer);
            string str = null;
            for (int i = 0; i < buffer2.Length; i++)
            {
                string str2 = buffer2[i].ToString("x");
                if (str2.Length == 1)
                {
                    str2 = "0" + str2;
                }
                str = str + str2;
            }
            return str;
        }

        public static string EncryptDES(string encryptString, string pKey, string iKey)
        {
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(pKey.PadRight(8).Substring(0, 8));
                byte[] rgbIV = Encoding.UTF8.GetBytes(iKey);
                byte[] buffer = Encoding.UTF8.GetBytes(encryptString);
                DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
                MemoryStream stream = new MemoryStream();
                CryptoStream stream2 = new CryptoStream(stream, provider.CreateEncryptor(bytes, rgbIV), CryptoStreamMode.Write);
                stream2.Write(buffer, 0, buffer.Length);
                stream2.FlushFinalBlock();
                return Convert.ToBase64String(stream.ToArray());
            }
            catch
            {
                return encryptString;
            }
        }

        public static string DecryptDES(string decryptString, string pKey, string iKey)
        {
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(pKey.PadRight(8).Substring(0, 8));
                byte[] rgbIV = Encoding.UTF8.GetBytes(iKey);
                byte[] buffer = Convert.FromBase64String(decryptString);
                DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
                MemoryStream stream = new MemoryStream();
                CryptoStream stream2 = new CryptoStream(stream, provider.CreateDecryptor(bytes, rgbIV), CryptoStreamMode.Write);
                stream2.Write(buffer, 0, buffer.Length);
                stream2.FlushFinalBlock();
                return Encoding.UTF8.GetString(stream.ToArray());
            }
            catch
            {
                return decryptString;
            }
        }

        public static T GetValue<T>(object DBData, object defaultValue)
        {
            try
            {
                if ((DBData == null) || (DBData is DBNull))
                {
                    return (T) Convert.ChangeType(defaultValue, typeof(T));
                }
                return (T) Convert.ChangeType(DBData, typeof(T));
            }
            catch
            {
                return (T) Convert.ChangeType(defaultValue, typeof(T));
            }
        }

        public static string SetAttributes(int version, string filelist, string att)
        {
            return SetAttributes(version, filelist, att, false);
        }

        public static string SetAttributes(int version, string filelist, string att, bool isRecursion)
        {
            List<string> list = new List<string>();
            list.Add(filelist);
            return SetAttributes(version, list, att, isRecursion);
        }

        public static string SetAttributes(int version, List<string> filelist, string att)
        {
            return SetAttributes(version, filelist, att, false);
        }

        public static string SetAttributes(int version, List<string> filelist, string att, bool isRecursion)
        {
            string str = string.Empty;
            string str2 = string.Empty;
            if (isRecursion)
            {
                att = att + "\t1";
            }
            if (version >= 0x71)
            {
                str2 = "501";
            }
            else
            {
                str2 = "0";
            }
            if ((filelist != null) && (filelist.Count > 0))
            {
                foreach (string str3 in filelist)
                {
                    str = str + str2 + "\t" + str3 + "\t" + att + "\n";
                }
            }
            return str;
        }
    }
}
