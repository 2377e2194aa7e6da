namespace BrinoNo.Revit.Extentions.Common.CustomExceptions
{
    public static class CustomExceptions
    {
    }
}
