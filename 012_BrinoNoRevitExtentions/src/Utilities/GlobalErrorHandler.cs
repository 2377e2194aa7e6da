using System;
using System.Linq;
using System.Windows.Forms;

namespace BrinoNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Checks, before a tool runs, for faults of the whole session that would make any tool
    /// misbehave.
    /// </summary>
    public static class GlobalErrorHandler
    {
        /// <summary>
        /// True, and the user is told, when one of the suite's assemblies is loaded twice in
        /// different versions (two installed add-ins shipping different builds).
        /// </summary>
        /// <summary>
        /// True when the project information can be read (a project, not a family); otherwise the
        /// user is told when showMessage is set.
        /// </summary>
        public static bool IsProjectInformationAccesibile(Autodesk.Revit.DB.Document document, bool showMessage = false)
        {
            bool accessible = document != null && document.IsValidObject && !document.IsFamilyDocument;
            if (!accessible && showMessage)
                MessageBoxUtilities.ShowMessage1(TranslationUtilities.GetMessageText("messageProjectInformationNotAccessible"), MessageBoxIcon.Exclamation);
            return accessible;
        }

        public static bool HaveGlobalErrors()
        {
            var clashes = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a.GetName().Name.StartsWith("BrinoNo.", StringComparison.Ordinal))
                .GroupBy(a => a.GetName().Name)
                .Where(g => g.Select(a => a.GetName().Version).Distinct().Count() > 1)
                .Select(g => g.Key)
                .ToList();
            if (clashes.Count == 0)
                return false;
            MessageBoxUtilities.ShowMessage1("These assemblies are loaded in more than one version: " + string.Join(", ", clashes) + ". Remove the older add-in and restart.", MessageBoxIcon.Error);
            return true;
        }
    }
}
