using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Forms;
using BrinoNo.Geometry.ReferencePlanesUtilities;
using BrinoNo.Revit.Extentions;
using BrinoNo.Revit.SmartDimensions.Common;
using BrinoNo.Revit.SmartDimensions.Forms;


namespace BrinoNo.Revit.SmartDimensions.ExternalCommands
{
    /// <summary>
    /// Entry point that opens the wall dimensioning dialog; its OK button runs the dimensioning.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]

    internal class InsertWallDimensioning
    {

        /// <summary>
        /// SUBJECT: Wall dimensioning entry point; shows the wall dimensioning dialog.
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        public static Result InsertWallDimesnion(UIApplication uiApp, ref string message, ElementSet elements)
        {
            using (var form = new Forms.WallDimensioning())
            {
                form.setCommandData(uiApp);
                form.ShowDialog();
            }
            return Result.Succeeded;
        }//end of execute method

    }//end of the class
}
