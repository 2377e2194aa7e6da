/*
 * Gathers every rebar in the project, selected or not, for the base command, which then sets the
 * shape images in one transaction and reports how many it set.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RevitRebar = Autodesk.Revit.DB.Structure.Rebar;

namespace BrinoNo.Revit.SmartAssemblies.Commands.Rebar
{
    /// <summary>
    /// Images of the shapes of all bars of the project.
    /// </summary>
    public class cGenerateProjectRebarImages : RebarImagesCommand
    {
        protected override string TransactionNameKey => "CreateRebarImages";

        protected override List<RevitRebar> GetRebars(UIDocument uiDoc)
        {
            // This never returns null, so the command is not cancelled for an empty selection; a
            // project with no bars gives an empty list.
            return new FilteredElementCollector(uiDoc.Document).OfClass(typeof(RevitRebar)).Cast<RevitRebar>().ToList();
        }
    }
}
