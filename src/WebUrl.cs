using System;
using PriviZo.Plugin.Properties;

namespace PriviZo.Plugin
{
    /// <summary>
    /// The web portal's pages, beside the backup web service that the settings name.
    /// </summary>
    public static class WebUrl
    {
        private static string PortalRoot
        {
            get { return new Uri(new Uri(Settings.Default.DataRestore_webBackup_ResBackupService), "../").ToString(); }
        }

        /// <summary>The backup page: {0} IMEI, {1} platform, {2} ticks.</summary>
        public static string backupUrlKey
        {
            get { return PortalRoot + "Backup.aspx?imei={0}&platform={1}&t={2}"; }
        }

        /// <summary>The upload handler; callers append its query.</summary>
        public static string backupUrl
        {
            get { return PortalRoot + "Upload.ashx?"; }
        }
    }
}
