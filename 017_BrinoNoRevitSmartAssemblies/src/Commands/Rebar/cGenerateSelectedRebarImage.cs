/*
 * Generates rebar images only for selected bars. The type filter drops every other selected
 * element, and a selection with no bars cancels with a message.
 */
using System.Collections.Generic;
using Autodesk.Revit.UI;
using RevitRebar = Autodesk.Revit.DB.Structure.Rebar;

namespace BrinoNo.Revit.SmartAssemblies.Commands.Rebar
{
    /// <summary>
    /// Images of the shapes of the selected bars.
    /// </summary>
    public class cGenerateSelectedRebarImage : RebarImagesCommand
    {
        protected override string TransactionNameKey => "RebarImagesForSelected";

        protected override List<RevitRebar> GetRebars(UIDocument uiDoc)
        {
            return GetSelected<RevitRebar>(uiDoc, "messageSelectRebars");
        }
    }
}
