// Stand-in for the host program's plug-in framework (PriviZo.Framework): only the members the plug-in calls.
using System.Drawing;
using PriviZo.Devices;

namespace PriviZo.Framework
{
    public interface IApplication
    {
        object MainView { get; }
        T GetService<T>();
    }

    public interface ILanguageService
    {
        string GetString(string key);
    }

    public interface IResource
    {
        Icon GetIcon(string name);
        T GetResource<T>(string name);
        object GetResource(string name);
    }

    public interface IDeviceService
    {
        object CurrentDevice { get; }
    }

    public interface IPluginService
    {
        IPlugin[] GetAllPlugin();
    }

    public interface IPlugin
    {
    }

    public abstract class PluginBase : IPlugin
    {
        public virtual bool SupportPlatform(Platform platform)
        {
            return platform == Platform.Android;
        }
    }

    public enum RestoreGroup { System, Third, Other, Custom, File, Pulgin }

    [System.Flags]
    public enum RestoreKind { Micro = 0, CrossPlatform = 1, CrossVersion = 2 }

    /// <summary>A data plug-in of the host that can back up and restore its data of the phone.</summary>
    public interface IRestore
    {
        string RestoreName { get; }
        string RestoreText { get; }
        RestoreGroup RestoreType { get; }
        RestoreKind RestoreKind { get; }
        int RestoreIndex { get; }
        bool Backup(string folder);
        bool Restore(string folder);
    }
}
