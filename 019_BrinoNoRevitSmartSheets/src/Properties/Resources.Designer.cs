namespace BrinoNo.Revit.SmartSheets.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrinoNo.Revit.SmartSheets.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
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
        
        internal static System.Drawing.Bitmap bg {
            get {
                object obj = ResourceManager.GetObject("bg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap bgBig {
            get {
                object obj = ResourceManager.GetObject("bgBig", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Bim_tree_manager {
            get {
                object obj = ResourceManager.GetObject("Bim_tree_manager", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Building_Cost_Estimation {
            get {
                object obj = ResourceManager.GetObject("Building_Cost_Estimation", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Building_Energy {
            get {
                object obj = ResourceManager.GetObject("Building_Energy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Building_Energy_Perf {
            get {
                object obj = ResourceManager.GetObject("Building_Energy_Perf", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Building_information_detailing {
            get {
                object obj = ResourceManager.GetObject("Building_information_detailing", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Cut_opening {
            get {
                object obj = ResourceManager.GetObject("Cut_opening", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Cut_opening_pro {
            get {
                object obj = ResourceManager.GetObject("Cut_opening_pro", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Dynamic_Legend {
            get {
                object obj = ResourceManager.GetObject("Dynamic_Legend", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_16x16_About {
            get {
                object obj = ResourceManager.GetObject("icon_16x16_About", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_16x16_about1 {
            get {
                object obj = ResourceManager.GetObject("icon_16x16_about1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_16x16_Help {
            get {
                object obj = ResourceManager.GetObject("icon_16x16_Help", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Insert_Elements {
            get {
                object obj = ResourceManager.GetObject("Insert_Elements", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Quick_dimentions {
            get {
                object obj = ResourceManager.GetObject("Quick_dimentions", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Quick_table {
            get {
                object obj = ResourceManager.GetObject("Quick_table", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap R_heating {
            get {
                object obj = ResourceManager.GetObject("R_heating", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Rafter_ {
            get {
                object obj = ResourceManager.GetObject("Rafter_", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ras_manager {
            get {
                object obj = ResourceManager.GetObject("Ras_manager", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap RecommendedUpdate {
            get {
                object obj = ResourceManager.GetObject("RecommendedUpdate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap RecommendedUpdate32 {
            get {
                object obj = ResourceManager.GetObject("RecommendedUpdate32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SBProPack {
            get {
                object obj = ResourceManager.GetObject("SBProPack", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Smart_Browser {
            get {
                object obj = ResourceManager.GetObject("Smart_Browser", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Smart_Browser_pro {
            get {
                object obj = ResourceManager.GetObject("Smart_Browser_pro", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Smart_diffusers {
            get {
                object obj = ResourceManager.GetObject("Smart_diffusers", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Smart_floors {
            get {
                object obj = ResourceManager.GetObject("Smart_floors", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Smart_sheets {
            get {
                object obj = ResourceManager.GetObject("Smart_sheets", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Smart_Sheets_16x16 {
            get {
                object obj = ResourceManager.GetObject("Smart_Sheets_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Smart_Sheets_32x32 {
            get {
                object obj = ResourceManager.GetObject("Smart_Sheets_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Smart_sprinkler {
            get {
                object obj = ResourceManager.GetObject("Smart_sprinkler", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Smart_walls {
            get {
                object obj = ResourceManager.GetObject("Smart_walls", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Sort_Cope {
            get {
                object obj = ResourceManager.GetObject("Sort_Cope", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Sort_mark {
            get {
                object obj = ResourceManager.GetObject("Sort_mark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Truss_ {
            get {
                object obj = ResourceManager.GetObject("Truss_", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap U_value {
            get {
                object obj = ResourceManager.GetObject("U_value", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Wall_ {
            get {
                object obj = ResourceManager.GetObject("Wall_", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
