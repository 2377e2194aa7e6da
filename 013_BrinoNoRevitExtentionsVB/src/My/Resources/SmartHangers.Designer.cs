namespace BrinoNo.Revit.Extentions.VB.My.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class SmartHangers {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal SmartHangers() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("BrinoNo.Revit.Extentions.VB.My.Resources.SmartHangers", typeof(SmartHangers).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap IntersectionCategory {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("IntersectionCategory", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap Layout {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Layout", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap SideOffset {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("SideOffset", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap SEExtension {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("SEExtension", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap StartEnd {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("StartEnd", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap ConnectionType {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ConnectionType", resourceCulture)));
            }
        }
    }
}
