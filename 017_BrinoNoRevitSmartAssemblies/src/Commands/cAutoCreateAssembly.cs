/*
 * Lets the user pick categories and then makes one assembly per element of those categories, using
 * the default configuration. Each assembly holds the element, the family instances hosted on it
 * and the rebar hosted by it. All elements are collected once, before Change, and that list serves
 * both to find hosts and to find their members. Every assembly is created inside the single
 * transaction that Change supplies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using RevitRebar = Autodesk.Revit.DB.Structure.Rebar;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Extentions.Common.Controls;

namespace BrinoNo.Revit.SmartAssemblies.Commands
{
    /// <summary>
    /// An assembly for each element of the categories the user chooses, with the elements it
    /// hosts, made by the default configuration.
    /// </summary>
    public class cAutoCreateAssembly : SmartAssembliesCommand
    {
        public override Result Start(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            var form = new SelectCategoryForm(doc, false);
            // A closed dialog or an empty choice ends the command before any configuration is
            // looked up.
            if (form.ShowDialog() != DialogResult.OK || !form.GetSelectedCategories().Any())
            {
                return Result.Cancelled;
            }
            var categoryIds = form.GetSelectedCategories().Values.Select(x => x.Id).ToList();
            var configuration = cCreateAssembly.GetDefaultConfiguration(doc);
            if (configuration == null)
            {
                // The user has already been told by GetDefaultConfiguration, so this only cancels.
                return Result.Cancelled;
            }
            // This list is scanned once for every host, so the work grows with hosts times
            // elements.
            var elements = new FilteredElementCollector(doc).WhereElementIsNotElementType().ToList();
            // Elements without a category can never be hosts.
            var hosts = elements.Where(x => x.Category != null && categoryIds.Contains(x.Category.Id)).ToList();
            return Change(doc, "AutoCreateAssemblies", transaction =>
            {
                foreach (var host in hosts)
                {
                    var members = new List<Element> { host };
                    // A wall hosting two windows and carrying one rebar yields four members, with
                    // the wall first. Elements that are neither a family instance nor rebar give
                    // null and never match.
                    members.AddRange(elements.Where(x => (x as FamilyInstance)?.Host?.Id == host.Id || (x as RevitRebar)?.GetHostId() == host.Id));
                    // The whole set is checked, and the host's category names the assembly.
                    // Invalid sets are skipped with no message.
                    if (AssemblyInstance.AreElementsValidForAssembly(doc, members.Select(x => x.Id).ToList(), host.Category.Id))
                    {
                        // The transaction is passed on so that the dimension callback works inside
                        // it.
                        cCreateAssembly.Create(doc, members, host.Category.Id, configuration, transaction);
                    }
                }
                return Result.Succeeded;
            });
        }
    }
}
