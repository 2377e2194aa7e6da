namespace BrinoNo.Revit.Extentions.PipeRoutingUtilities
{
    public static class PipeRoutingUtils
    {
    }
}
