using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// A rule that dimensions the elements of one category; INVALID where it names none.
    /// </summary>
    public class MeasureRule
    {
        public BuiltInCategory Category { get; set; } = BuiltInCategory.INVALID;
    }
}
