using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Extentions.InsertElements
{
    /// <summary>
    /// The transaction a running tool keeps open for the tools it calls.
    /// </summary>
    public static class GlobalTransaction
    {
        public static Transaction Transaction { get; set; }
    }
}
