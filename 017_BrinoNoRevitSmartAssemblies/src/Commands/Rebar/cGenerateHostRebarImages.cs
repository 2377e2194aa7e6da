/*
 * Generates rebar images for every bar hosted by a selected element; an empty selection cancels
 * after telling the user.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RevitRebar = Autodesk.Revit.DB.Structure.Rebar;

namespace BrinoNo.Revit.SmartAssemblies.Commands.Rebar
{
    /// <summary>
    /// Images of the shapes of the bars the selected elements host.
    /// </summary>
    public class cGenerateHostRebarImages : RebarImagesCommand
    {
        protected override string TransactionNameKey => "RebarImagesByHost";

        protected override List<RevitRebar> GetRebars(UIDocument uiDoc)
        {
            var hosts = GetSelected<Element>(uiDoc, "messageSelectRebarHosts")?.Select(x => x.Id).ToList();
            // A selection that hosts no bars gives an empty list, not null, so the run goes on and
            // reports zero set.
            return hosts == null ? null : new FilteredElementCollector(uiDoc.Document).OfClass(typeof(RevitRebar)).Cast<RevitRebar>()
                .Where(x => hosts.Contains(x.GetHostId())).ToList();
        }
    }
}
