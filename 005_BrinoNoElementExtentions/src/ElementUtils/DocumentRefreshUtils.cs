using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BrinoNo.ElementUtils
{
    public static class DocumentRefreshUtils
    {
        /// <summary>
        /// Regenerates the model when it is open for changes; outside a transaction there is
        /// nothing to regenerate.
        /// </summary>
        public static void RegenerateDocument(this Document document)
        {
            if (document != null && document.IsModifiable) document.Regenerate();
        }

        public static void RegenerateDocument(UIApplication uiApp) => RegenerateDocument(uiApp?.ActiveUIDocument?.Document);

        /// <summary>
        /// Regenerates the model so the active view shows the latest changes.
        /// </summary>
        public static void RegenerateWithRefreshActiveView(Document document)
        {
            RegenerateDocument(document);
        }

        public static void RegenerateWithRefreshActiveView(this UIDocument uiDoc) => RegenerateWithRefreshActiveView(uiDoc?.Document);
    }
}
