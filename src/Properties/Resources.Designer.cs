namespace PrilaLio.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("PrilaLio.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap bckgrnd {
            get {
                object obj = ResourceManager.GetObject("bckgrnd", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap buttonBlue {
            get {
                object obj = ResourceManager.GetObject("buttonBlue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Meters_AC_vertical {
            get {
                object obj = ResourceManager.GetObject("Meters_AC_vertical", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Meters_Voice_vertical {
            get {
                object obj = ResourceManager.GetObject("Meters_Voice_vertical", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Meters_Pkt_blue {
            get {
                object obj = ResourceManager.GetObject("Meters_Pkt_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Meters_Prfrd {
            get {
                object obj = ResourceManager.GetObject("Meters_Prfrd", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
