/*
 * Holds the shared parameter group name used when creating sort-mark parameters.
 */
namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses
{
    public static class SortMarkGlobalParameters
    {
        public static string SortMarkSharedParameterGroup = "SortMark";
    }
} 
