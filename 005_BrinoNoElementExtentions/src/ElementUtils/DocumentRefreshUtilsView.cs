using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static partial class DocumentRefreshUtils
    {
        /// <summary>
        /// Regenerates the model so the active view shows the latest changes.
        /// </summary>
        public static void RegenerateWithRefreshActiveView(Document document)
        {
            RegenerateDocument(document);
        }
    }
}
