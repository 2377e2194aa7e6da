namespace BrinoNo.Revit.Excel2R.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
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
                    resourceMan = new global::System.Resources.ResourceManager("BrinoNo.Revit.Excel2R.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static System.Drawing.Bitmap E2R_32x32 {
            get {
                object obj = ResourceManager.GetObject("E2R_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap E2R_16x16 {
            get {
                object obj = ResourceManager.GetObject("E2R_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_16x16_help {
            get {
                object obj = ResourceManager.GetObject("icon_16x16_help", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_16x16_about11 {
            get {
                object obj = ResourceManager.GetObject("icon_16x16_about11", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap RecommendedUpdate {
            get {
                object obj = ResourceManager.GetObject("RecommendedUpdate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ApplicationData_ProductDOC2 {
            get {
                return ResourceManager.GetString("ApplicationData_ProductDOC2", resourceCulture);
            }
        }
        
        internal static string ApplicationData_SubProductDOC2 {
            get {
                return ResourceManager.GetString("ApplicationData_SubProductDOC2", resourceCulture);
            }
        }
    }
}
