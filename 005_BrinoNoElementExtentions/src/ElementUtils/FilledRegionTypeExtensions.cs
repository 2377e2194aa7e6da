using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    /// <summary>
    /// A filled region type's background pattern and colour are its main fill; the foreground
    /// pattern is drawn over it.
    /// </summary>
    public static class FilledRegionTypeExtensions
    {
        public static void SetColor(this FilledRegionType type, Color color)
        {
            type.BackgroundPatternColor = color;
        }

        public static void SetForegroundColor(this FilledRegionType type, Color color)
        {
            type.ForegroundPatternColor = color;
        }

        public static void SetFillPatternId(this FilledRegionType type, ElementId patternId)
        {
            type.BackgroundPatternId = patternId;
        }

        public static void SetForegroundFillPatternId(this FilledRegionType type, ElementId patternId)
        {
            type.ForegroundPatternId = patternId;
        }
    }
}
