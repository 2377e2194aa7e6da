using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Loads a family file into the active document inside the caller's transaction.
    /// </summary>
    public static class FamilyLoader
    {
        public enum LoadFamilyResult
        {
            Unknown,
            Loaded,
            AlreadyExistsOrRevitFailed,
        }

        /// <summary>
        /// A missing file leaves the result Unknown; a family Revit does not load (already there,
        /// or a failure) gives AlreadyExistsOrRevitFailed. showMessage reports a failure to the user.
        /// </summary>
        public static Family LoadFamily(UIApplication uiApp, string fullFileName, bool showMessage, ref LoadFamilyResult result)
        {
            result = LoadFamilyResult.Unknown;
            if (string.IsNullOrEmpty(fullFileName) || !System.IO.File.Exists(fullFileName))
            {
                if (showMessage)
                    MessageBoxUtilities.ShowText("The family file " + fullFileName + " does not exist.", System.Windows.Forms.MessageBoxIcon.Exclamation);
                return null;
            }
            try
            {
                Document document = uiApp.ActiveUIDocument.Document;
                if (document.LoadFamily(fullFileName, out Family family))
                {
                    result = LoadFamilyResult.Loaded;
                    return family;
                }
            }
            catch (Exception ex)
            {
                if (showMessage)
                    MessageBoxUtilities.ShowText(ex.Message, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            result = LoadFamilyResult.AlreadyExistsOrRevitFailed;
            return null;
        }
    }
}
