/*
 * Records a type's family name, name, UID, width and depth, copied from a CommonTypeInfoBase, a
 * SerializedType or raw values, and matches it against either source by identity alone.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class OriginalTypeInfoNotFoundInCurrentProject
    {
        public string TypeName { get; set; }
        /// <summary>
        /// Get-only, so the family name is fixed once a constructor has run, unlike the other
        /// settable properties.
        /// </summary>
        public string TypeFamilyName { get; }
         
        public string TypeUID { get; set; }
        public double Width { get; set; }
        public double Depth { get; set; }
        public OriginalTypeInfoNotFoundInCurrentProject(CommonTypeInfoBase commonTypeInfo)
        {
            TypeName = commonTypeInfo.TypeName;
            TypeFamilyName = commonTypeInfo.TypeFamilyName;
            TypeUID = commonTypeInfo.TypeUID;
            Width = commonTypeInfo.Width;
            Depth = commonTypeInfo.Depth;
        }
        public OriginalTypeInfoNotFoundInCurrentProject(SerializedType commonTypeInfo)
        {
            TypeName = commonTypeInfo.TypeName;
            TypeFamilyName = commonTypeInfo.TypeFamilyName;
            TypeUID = commonTypeInfo.TypeUID;
            Width = commonTypeInfo.Width;
            Depth = commonTypeInfo.Depth;
        }
        /// <summary>
        /// Family name comes before type name here, the reverse of the property order.
        /// </summary>
        public OriginalTypeInfoNotFoundInCurrentProject(string typeFamilyName,string typeName, string typeUid, double width, double depth)
        {
            TypeFamilyName = typeFamilyName;
            TypeName = typeName;
            TypeUID = typeUid;
            Width = width;
            Depth = depth;
        }
        /// <summary>
        /// Matches on type name, family name and UID only, so records differing just in Width or
        /// Depth still count as equal; null returns false.
        /// </summary>
        public bool IsEqaulTo(CommonTypeInfoBase commonTypeInfo)
        {
            if (commonTypeInfo != null)
                return commonTypeInfo.TypeName == TypeName && commonTypeInfo.TypeFamilyName == TypeFamilyName && commonTypeInfo.TypeUID == TypeUID;
            else
                return false;
        }
        public bool IsEqaulTo(SerializedType commonTypeInfo)
        {
            // Casting to object makes this a plain reference null check that skips any == or !=
            // operator SerializedType may define.
            if ((object)commonTypeInfo != null)
                return commonTypeInfo.TypeName == TypeName && commonTypeInfo.TypeFamilyName == TypeFamilyName && commonTypeInfo.TypeUID == TypeUID;
            else
                return false;
        }
    }
}
