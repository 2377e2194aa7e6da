/*
 * The kinds of smart-details report entries; Error is the only one.
 */
namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLogItem
{
    public enum SDReportItemType
    {
        Error
    }
}
