using System;
using System.IO;
using System.Windows.Forms;

namespace BrinoNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Checks an add-in's installation before its ribbon is built: the package definition beside
    /// the add-in must be readable and must name the add-in's component. A fault is shown to the user.
    /// </summary>
    public static class PackageCheckUtilities
    {
        public static bool Check(string toolName, Func<string> definitionFile, Func<bool> hasComponent, Func<string> componentId)
        {
            try
            {
                if (!File.Exists(definitionFile()))
                {
                    MessageBoxUtilities.ShowMessage1(toolName + " is not installed correctly: " + definitionFile() + " is missing.", MessageBoxIcon.Hand);
                    return false;
                }
                if (!hasComponent())
                {
                    MessageBoxUtilities.ShowMessage1(toolName + " is not installed correctly: the package does not hold the component " + componentId() + ".", MessageBoxIcon.Hand);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowMessage1(toolName + " is not installed correctly: " + ex.Message, MessageBoxIcon.Hand);
                return false;
            }
        }
    }
}
