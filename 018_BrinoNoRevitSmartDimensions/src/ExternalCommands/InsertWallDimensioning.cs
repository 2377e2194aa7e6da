using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Forms;
using BrinoNo.ElementExtentions.MethodExtentions;
using BrinoNo.Geometry.DimensionUtilities;
using BrinoNo.Geometry.PointObtainMethods;
using BrinoNo.Geometry.ReferencePlanesUtilities;
using BrinoNo.Revit.Extentions;
using BrinoNo.Revit.SmartDimensions.Common;
using BrinoNo.Revit.SmartDimensions.Forms;


namespace BrinoNo.Revit.SmartDimensions.ExternalCommands
{
    /// <summary>
    /// Entry point that returns Succeeded and changes nothing in the model.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]

    internal class InsertWallDimensioning
    {

        /// <summary>
        /// SUBJECT: Wall dimensioning entry point; completes without making any changes.
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        public static Result InsertWallDimesnion(UIApplication uiApp, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }//end of execute method

    }//end of the class
}
