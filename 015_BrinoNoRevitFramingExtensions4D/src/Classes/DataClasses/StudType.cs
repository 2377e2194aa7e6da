using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB.Structure;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Mark
{
    /// <summary>
    /// The role of a framing member in its frame. TopStud and BottomStud are the top and bottom
    /// plates, TopCover and BottomPad the members laid over and under them.
    /// </summary>
    public enum StudType
    {
        INVALID,
        VerticalStud,
        WallEndStud,
        TopStud,
        BottomStud,
        TopCover,
        BottomPad,
        NoggingStud,
        VerticalNoggingStud,
        KingStud,
        TrimmerStud,
        TopTrimmerStud,
        BottomTrimmerStud,
        TopCrippleStud,
        BottomCripleStud,
        HeaderStud,
        TopSupportHeaderStud,
        SillStud,
        BracingStud,
        HorizontalAdditional
    }

    public static class StudTypeUtilities
    {
        /// <summary>
        /// The localized name of the member role, empty when the language has none.
        /// </summary>
        public static string GetEnumName(StudType studType, Config.ConfigurationType configurationType, StructuralMaterialType materialType, string tabTag)
        {
            return FramingLocalizationUtils.GetString("enumStudType" + studType, "");
        }

        public static bool IsTopOrBottomPlate(StudType studType)
        {
            return studType == StudType.TopStud || studType == StudType.BottomStud;
        }

        public static bool IsTopCoverOrBottomPad(this StudType studType)
        {
            return studType == StudType.TopCover || studType == StudType.BottomPad;
        }

        /// <summary>
        /// The plate a cover or pad lies on; other types as they are.
        /// </summary>
        public static StudType GetTopBottomPlateFromPadCover(StudType studType)
        {
            switch (studType)
            {
                case StudType.TopCover: return StudType.TopStud;
                case StudType.BottomPad: return StudType.BottomStud;
                default: return studType;
            }
        }
    }
}
