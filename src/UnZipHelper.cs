using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using PriviZo.ndUtilityPlus;

namespace PriviZo.Plugin
{
    /// <summary>
    /// Zips a folder's contents and unzips them again, with or without a password.
    /// </summary>
    public static class UnZipHelper
    {
        public static void PackFiles(string zipFile, string folder)
        {
            PackFiles(zipFile, folder, null);
        }

        public static void PackFiles(string zipFile, string folder, string password)
        {
            string root = Path.GetFullPath(folder);
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipFile)))
            {
                zip.Password = string.IsNullOrEmpty(password) ? null : password;
                foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                {
                    zip.PutNextEntry(new ZipEntry(ZipEntry.CleanName(file.Substring(root.Length).TrimStart('/', '\\'))));
                    using (FileStream stream = File.OpenRead(file))
                    {
                        stream.CopyTo(zip);
                    }
                }
            }
        }

        public static void unzip(string zipFile, string folder)
        {
            unzip(zipFile, "", folder, null, null, null);
        }

        /// <summary>
        /// Unzips the entries that match fileFilter (all when empty) into folder: 1 when done, -1
        /// when the password is wrong or missing, 0 on any other failure. No caller follows the
        /// progress, so the two handlers are not raised.
        /// </summary>
        public static int unzip(string zipFile, string fileFilter, string folder, string password,
            EventHandler<ProgressEventArgs> progress, EventHandler<CompletedEventArgs> completed)
        {
            try
            {
                FastZip fastZip = new FastZip();
                fastZip.Password = string.IsNullOrEmpty(password) ? null : password;
                fastZip.ExtractZip(zipFile, Path.GetFullPath(folder), fileFilter);
                return 1;
            }
            catch (ZipException ex)
            {
                return ex.Message.Contains("password") ? -1 : 0;
            }
            catch
            {
                return 0;
            }
        }
    }
}
