/*
 * Static helpers for the web backup plugin. They cover nested folder creation, a random index into
 * a key table, a reversible text encoding used in URLs and session ids, lower-case hex MD5
 * digests, DES with Base64 output, conversion of database values and attribute-line formatting.
 * GetUserNameFromSessionID chains UrlDecrypt, GetValue and MD5Encrypt to check a signed session
 * string. Most helpers catch their own exceptions and return a fallback value instead of throwing.
 */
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
        /// <summary>
        /// Forward slashes become backslashes, and each prefix is then created in turn. For
        /// "C:/a/b" the prefixes are "C:", "C:\a" and "C:\a\b". Empty prefixes, as from a leading
        /// separator, are skipped. The result is the final Directory.Exists, and false if anything
        /// throws.
        /// </summary>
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

        /// <summary>
        /// Random.Next(10) yields 0 to 9, which is exactly the index range Key accepts. Each call
        /// seeds a new Random.
        /// </summary>
        public static int Token()
        {
            Random random = new Random();
            return random.Next(10);
        }

        /// <summary>
        /// Any token outside 0 to 9 gives string.Empty.
        /// </summary>
        public static string Key(int token)
        {
            string[] strArray = new string[] { "KEY_PH_0", "KEY_PH_1", "KEY_PH_2", "KEY_PH_3", "KEY_PH_4", "KEY_PH_5", "KEY_PH_6", "KEY_PH_7", "KEY_PH_8", "KEY_PH_9" };
            if ((token >= 0) && (token < strArray.Length))
            {
                return strArray[token];
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the value attribute of the element with id "viewstate", or empty when there is
        /// no document or no such element.
        /// </summary>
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

        /// <summary>
        /// The string is decoded with UrlDecrypt and its imei, time, name and sign fields are read.
        /// The name is returned only when the MD5 of imei, time and name joined by "@!#" equals
        /// sign. A string that fails to decode becomes "error" with no fields, and a 32-character
        /// digest never equals the empty sign, so the result is empty.
        /// </summary>
        public static string GetUserNameFromSessionID(string sessionID)
        {
            if (string.IsNullOrEmpty(sessionID))
            {
                return string.Empty;
            }
            sessionID = UrlDecrypt(sessionID);
            string imei = GetValue(sessionID, "imei", '&');
            string time = GetValue(sessionID, "time", '&');
            string nickname = GetValue(sessionID, "name", '&');
            string sign = GetValue(sessionID, "sign", '&');
            if (MD5Encrypt(imei + "@!#" + time + "@!#" + nickname) == sign)
            {
                return nickname;
            }
            return string.Empty;
        }

        public static string GetSign(string userName, string imei)
        {
            return MD5Encrypt(userName + imei);
        }

        /// <summary>
        /// The key match is case-insensitive, the first match wins and the value must not be empty.
        /// For "imei=12&amp;time=5" and key "time" the result is "5". A part reading "name=" is
        /// skipped.
        /// </summary>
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
            foreach (string param in src.Split(new char[] { spliter }))
            {
                if (param.Trim().StartsWith(key + "=", true, null) && (param.Trim().Length > (key.Length + 1)))
                {
                    return param.Trim().Substring(key.Length + 1);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The query keeps its '?': "p/x.aspx?a=1" gives "?a=1".
        /// </summary>
        private static string GetQuery(string strUrl)
        {
            string query = string.Empty;
            int index = -1;
            if (!string.IsNullOrEmpty(strUrl) && ((index = strUrl.IndexOf("?")) != -1))
            {
                query = strUrl.Substring(index);
            }
            return query;
        }

        private string GetBaseUrl(string strUrl)
        {
            string baseUrl = string.Empty;
            int index = -1;
            if (!string.IsNullOrEmpty(strUrl) && ((index = strUrl.IndexOf("?")) != -1))
            {
                baseUrl = strUrl.Substring(0, index + 1);
                if (!baseUrl.EndsWith("/"))
                {
                    baseUrl = baseUrl.Substring(0, baseUrl.LastIndexOf("/") + 1);
                }
            }
            return baseUrl;
        }

        /// <summary>
        /// The text is encoded as UTF-16 bytes and then as Base64. The two halves are swapped, and
        /// '+', '/' and '=' are replaced by '!', '@' and '$'. For example "ABCDEFGH" becomes
        /// "EFGHABCD". A Base64 length is always a multiple of four, so the swap is exactly undone
        /// by UrlDecrypt. A failure returns "error".
        /// </summary>
        public static string UrlIncrypt(string strUrl)
        {
            try
            {
                byte[] bytes = Encoding.Unicode.GetBytes(strUrl);
                string base64 = Convert.ToBase64String(bytes, Base64FormattingOptions.None);
                if (base64.Length > 2)
                {
                    base64 = base64.Substring(base64.Length / 2) + base64.Substring(0, base64.Length / 2);
                }
                return base64.Replace("+", "!").Replace("/", "@").Replace("=", "$");
            }
            catch
            {
                return "error";
            }
        }

        /// <summary>
        /// The character substitution is undone first, then the half swap, and then the bytes are
        /// decoded as UTF-16. Malformed input returns "error".
        /// </summary>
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

        /// <summary>
        /// The input is hashed from its system-default code page bytes. Each byte is written as two
        /// lower-case hex digits with a zero pad, giving 32 characters, so byte 0x0a becomes "0a".
        /// </summary>
        public static string MD5Encrypt(string strpwd)
        {
            
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] bytes = Encoding.Default.GetBytes(strpwd);
            byte[] hash = md5.ComputeHash(bytes);
            string result = null;
            for (int i = 0; i < hash.Length; i++)
            {
                string hex = hash[i].ToString("x");
                if (hex.Length == 1)
                {
                    hex = "0" + hex;
                }
                result = result + hex;
            }
            return result;
        }

        /// <summary>
        /// The key is space-padded or cut to 8 characters before UTF-8 encoding. The IV bytes come
        /// from iKey as given, and DES needs 8 of each. Any failure, such as a wrong IV length,
        /// returns the plaintext unchanged.
        /// </summary>
        public static string EncryptDES(string encryptString, string pKey, string iKey)
        {
            try
            {
                byte[] rgbKey = Encoding.UTF8.GetBytes(pKey.PadRight(8).Substring(0, 8));
                byte[] rgbIV = Encoding.UTF8.GetBytes(iKey);
                byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
                DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, provider.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                return Convert.ToBase64String(mStream.ToArray());
            }
            catch
            {
                return encryptString;
            }
        }

        /// <summary>
        /// This undoes EncryptDES with the same key rules. Bad Base64 or a wrong key or IV returns
        /// the input unchanged.
        /// </summary>
        public static string DecryptDES(string decryptString, string pKey, string iKey)
        {
            try
            {
                byte[] rgbKey = Encoding.UTF8.GetBytes(pKey.PadRight(8).Substring(0, 8));
                byte[] rgbIV = Encoding.UTF8.GetBytes(iKey);
                byte[] inputByteArray = Convert.FromBase64String(decryptString);
                DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, provider.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                return Encoding.UTF8.GetString(mStream.ToArray());
            }
            catch
            {
                return decryptString;
            }
        }

        /// <summary>
        /// Null and DBNull map to defaultValue, and so does a failed conversion. If defaultValue
        /// itself cannot convert to T, that exception escapes from the catch block.
        /// </summary>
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

        /// <summary>
        /// The other overloads end here. A version of 0x71 or above uses prefix "501", and any
        /// lower version uses "0". With version 120, files ["a"], att "x" and recursion on, the
        /// output is "501\ta\tx\t1\n". A null or empty list gives an empty string.
        /// </summary>
        public static string SetAttributes(int version, List<string> filelist, string att, bool isRecursion)
        {
            string result = string.Empty;
            string prefix = string.Empty;
            if (isRecursion)
            {
                att = att + "\t1";
            }
            if (version >= 0x71)
            {
                prefix = "501";
            }
            else
            {
                prefix = "0";
            }
            if ((filelist != null) && (filelist.Count > 0))
            {
                foreach (string file in filelist)
                {
                    result = result + prefix + "\t" + file + "\t" + att + "\n";
                }
            }
            return result;
        }
    }
}
