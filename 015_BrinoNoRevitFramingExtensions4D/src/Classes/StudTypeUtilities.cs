using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB.Structure;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Mark
{
    public static class StudTypeUtilities
    {
        /// <summary>
        /// The localized name of the member role, empty when the language has none.
        /// </summary>
        public static string GetEnumName(StudType studType, Config.ConfigurationType configurationType, StructuralMaterialType materialType, string tabTag)
        {
            return FramingLocalizationUtils.GetString("enumStudType" + studType, "");
        }
    }
}
