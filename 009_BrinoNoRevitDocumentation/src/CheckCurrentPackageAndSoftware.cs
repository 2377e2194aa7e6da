using System;
using System.IO;
using System.Windows.Forms;
using BrinoNo.Revit.Extentions.Utilities;

namespace BrinoNo.Revit.Documentation
{
    /// <summary>
    /// Checks the installation before the ribbon is built: the package definition beside the
    /// add-in must be readable and must name this component. A fault is shown to the user.
    /// </summary>
    public static class CheckCurrentPackageAndSoftware
    {
        public static bool Check()
        {
            try
            {
                if (!File.Exists(CurrentPackage.DefinitionFile))
                {
                    MessageBoxUtilities.ShowMessage1("Smart Documentation is not installed correctly: " + CurrentPackage.DefinitionFile + " is missing.", MessageBoxIcon.Hand);
                    return false;
                }
                if (CurrentComponent.Component == null)
                {
                    MessageBoxUtilities.ShowMessage1("Smart Documentation is not installed correctly: the package does not hold the component " + CurrentComponentId.Id + ".", MessageBoxIcon.Hand);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowMessage1("Smart Documentation is not installed correctly: " + ex.Message, MessageBoxIcon.Hand);
                return false;
            }
        }
    }
}
