using System;
using System.Collections.Generic;
using PriviZo.Framework;

namespace PriviZo.Plugin
{
    public enum ActionType { Backup, Restore }

    public enum BackupType { Backup, Restore }

    /// <summary>
    /// One backup of a phone: what Restore.Info holds in the backup's folder.
    /// </summary>
    [Serializable]
    public class RestoreInfo
    {
        public RestoreInfo(string serial, string deviceName, string version, DateTime date, string folder)
        {
            this.Serial = serial;
            this.MobileName = deviceName;
            this.Version = version;
            this.BackupDate = date;
            this.BackupFolder = folder;
            this.RestoreItems = new List<RestoreItem>();
        }

        public string Serial { get; set; }
        public string MobileName { get; set; }
        public string Version { get; set; }
        public DateTime BackupDate { get; set; }
        public string BackupFolder { get; set; }
        public string Memo { get; set; }
        public List<RestoreItem> RestoreItems { get; private set; }
    }

    /// <summary>
    /// One item of a backup: a data plug-in's data, or custom phone folders (its ItemDetails).
    /// </summary>
    [Serializable]
    public class RestoreItem
    {
        private RestoreInfo restoreInfo;

        public RestoreItem(RestoreInfo restoreInfo)
        {
            this.restoreInfo = restoreInfo;
            this.ItemDetails = new List<ItemDetail>();
        }

        public RestoreItem(RestoreInfo restoreInfo, string name, string text, RestoreGroup group, RestoreKind kind)
            : this(restoreInfo)
        {
            this.Name = name;
            this.Text = text;
            this.Group = group;
            this.RestoreKind = kind;
        }

        public string Name { get; set; }
        public string Text { get; set; }
        public bool IsCheck { get; set; }
        public RestoreGroup Group { get; set; }
        public RestoreKind RestoreKind { get; set; }
        public int RestoreIndex { get; set; }
        public List<ItemDetail> ItemDetails { get; private set; }
        public bool ExcuSuccess { get; set; }
    }

    /// <summary>
    /// A phone path of a custom item; Name is the folder it is kept in within the item's folder.
    /// </summary>
    [Serializable]
    public class ItemDetail
    {
        private RestoreItem item;

        public ItemDetail(RestoreItem item, string name, string mobilePath)
        {
            this.item = item;
            this.Name = name;
            this.MobilePath = mobilePath;
        }

        public string Name { get; set; }
        public string MobilePath { get; set; }
    }
}
