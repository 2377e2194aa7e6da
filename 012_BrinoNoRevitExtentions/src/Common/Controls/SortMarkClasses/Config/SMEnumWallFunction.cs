using System;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// The marks of the wall function (the wall type's Function parameter), with a letter for
    /// each function by default.
    /// </summary>
    [Serializable]
    public class SMEnumWallFunction : SMEnum
    {
        public SMEnumWallFunction() : base(BuiltInParameter.FUNCTION_PARAM.ToString())
        {
        }

        public static SMEnumWallFunction CreateDefault()
        {
            var result = new SMEnumWallFunction();
            result.AddIfNotContains(0, "Interior", "I");
            result.AddIfNotContains(1, "Exterior", "E");
            result.AddIfNotContains(2, "Foundation", "F");
            result.AddIfNotContains(3, "Retaining", "R");
            result.AddIfNotContains(4, "Soffit", "S");
            result.AddIfNotContains(5, "Core-shaft", "C");
            return result;
        }
    }
}
