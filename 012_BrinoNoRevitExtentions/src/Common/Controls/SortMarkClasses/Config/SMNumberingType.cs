namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// How a category is numbered: plainly, with structural marks, with structural sub-numbers
    /// and marks, or with wall-function marks and sub-numbers.
    /// </summary>
    public enum SMNumberingType
    {
        Standard,
        StructuralMarking,
        StructuralSubnumberingAndMarking,
        WallSubnumberingAndMarking
    }
}
