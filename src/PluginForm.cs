using System.Drawing;
using System.Windows.Forms;
using PriviZo.Framework;

namespace PriviZo.Plugin
{
    /// <summary>
    /// Base of the plug-in's windows: the host's skin and the language switch.
    /// </summary>
    public class PluginForm : Form
    {
        protected virtual void DoChangeLanguage()
        {
        }

        protected void SetSkin(IResource resource)
        {
            this.BackgroundImage = resource.GetResource<Image>("form_background");
            this.BackgroundImageLayout = ImageLayout.Stretch;
        }
    }
}
