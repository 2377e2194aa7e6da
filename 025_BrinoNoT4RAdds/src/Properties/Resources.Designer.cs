namespace BrinoNo.T4RAdds.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrinoNo.T4RAdds.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static System.Drawing.Bitmap BIM_Tree_logo_170x41 {
            get {
                object obj = ResourceManager.GetObject("BIM_Tree_logo_170x41", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Building_Energy_logo_170x41 {
            get {
                object obj = ResourceManager.GetObject("Building_Energy_logo_170x41", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Cut_Opening_Free_logo_170x40 {
            get {
                object obj = ResourceManager.GetObject("Cut_Opening_Free_logo_170x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Cut_Opening_logo_170x41 {
            get {
                object obj = ResourceManager.GetObject("Cut_Opening_logo_170x41", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Dynamic_Legend_logo_170x40 {
            get {
                object obj = ResourceManager.GetObject("Dynamic_Legend_logo_170x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Excel2R_logo_170x40 {
            get {
                object obj = ResourceManager.GetObject("Excel2R_logo_170x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Insert_Elements_logo_170x40 {
            get {
                object obj = ResourceManager.GetObject("Insert_Elements_logo_170x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Metal_Floor_logo_170x41 {
            get {
                object obj = ResourceManager.GetObject("Metal_Floor_logo_170x41", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Metal_Rafter_logo_170x40 {
            get {
                object obj = ResourceManager.GetObject("Metal_Rafter_logo_170x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Metal_Truss_170x41 {
            get {
                object obj = ResourceManager.GetObject("Metal_Truss_170x41", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Metal_Wall_170x40 {
            get {
                object obj = ResourceManager.GetObject("Metal_Wall_170x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Quick_Dimensions_logo_170x40 {
            get {
                object obj = ResourceManager.GetObject("Quick_Dimensions_logo_170x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap R_Heating_logo_170x41 {
            get {
                object obj = ResourceManager.GetObject("R_Heating_logo_170x41", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap RAS_Manager_logo_170x40 {
            get {
                object obj = ResourceManager.GetObject("RAS_Manager_logo_170x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Smart_Assemblies_logo_170x40 {
            get {
                object obj = ResourceManager.GetObject("Smart_Assemblies_logo_170x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Smart_Browser_Free_logo_170x40 {
            get {
                object obj = ResourceManager.GetObject("Smart_Browser_Free_logo_170x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Smart_Browser_Manage_logo_170x41 {
            get {
                object obj = ResourceManager.GetObject("Smart_Browser_Manage_logo_170x41", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Smart_Diffusers_logo_170x41 {
            get {
                object obj = ResourceManager.GetObject("Smart_Diffusers_logo_170x41", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Smart_Floors_logo_170x40 {
            get {
                object obj = ResourceManager.GetObject("Smart_Floors_logo_170x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Smart_Hangers_logo_170x41 {
            get {
                object obj = ResourceManager.GetObject("Smart_Hangers_logo_170x41", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Smart_Sheets_logo_170x40 {
            get {
                object obj = ResourceManager.GetObject("Smart_Sheets_logo_170x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Smart_Sprinklers_logo_170x41 {
            get {
                object obj = ResourceManager.GetObject("Smart_Sprinklers_logo_170x41", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Smart_Walls_logo_170x40 {
            get {
                object obj = ResourceManager.GetObject("Smart_Walls_logo_170x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap smartdetails17x41 {
            get {
                object obj = ResourceManager.GetObject("smartdetails17x41", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Sort_and_Cope_logo_170x40 {
            get {
                object obj = ResourceManager.GetObject("Sort_and_Cope_logo_170x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Sort_Mark_logo_170x40 {
            get {
                object obj = ResourceManager.GetObject("Sort_Mark_logo_170x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap U_Value_logo_170x40 {
            get {
                object obj = ResourceManager.GetObject("U_Value_logo_170x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Wood_Floor_logo_170x41 {
            get {
                object obj = ResourceManager.GetObject("Wood_Floor_logo_170x41", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Wood_Rafter_logo_170x41 {
            get {
                object obj = ResourceManager.GetObject("Wood_Rafter_logo_170x41", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Wood_Truss_RT_logo_170x41 {
            get {
                object obj = ResourceManager.GetObject("Wood_Truss_RT_logo_170x41", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Wood_Wall_logo_170x41 {
            get {
                object obj = ResourceManager.GetObject("Wood_Wall_logo_170x41", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
