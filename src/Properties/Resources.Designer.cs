namespace PriviZo.Plugin.Properties {
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("PriviZo.Plugin.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static global::System.Drawing.Bitmap BottomPanel_Background {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("BottomPanel_Background", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap SelectAll {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("SelectAll", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap SelectNone {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("SelectNone", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap SelectInv {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("SelectInv", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap device_to_ie {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("device_to_ie", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ie_to_device {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ie_to_device", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap connected {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("connected", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap icon_Restore {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("icon_Restore", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap StatusBar_Background2 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("StatusBar_Background2", resourceCulture))); }
        }
    }
}
