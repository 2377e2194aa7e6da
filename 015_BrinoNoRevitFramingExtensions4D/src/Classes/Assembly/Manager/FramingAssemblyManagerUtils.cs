/*
 * Collects the assembly instances sharing an assembly type name, in ascending element id order.
 * From given instances it chooses the one owning the most views, with ties going to the lowest id.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.Manager
{
    public static class FramingAssemblyManagerUtils
    {
        public static List<AssemblyInstance> GetAllAssemblyInstancesOfType(Document doc, string assemblyTypeName)
        {
            // Ordering by id keeps the list in the same order between calls.
            return new FilteredElementCollector(doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>()
                .Where(x => x.AssemblyTypeName == assemblyTypeName).OrderBy(x => x.Id.IntegerValue).ToList();
        }

        public static List<AssemblyInstance> GetAllAssemblyInstancesOfSameType(AssemblyInstance assembly)
        {
            // A null assembly gives an empty list.
            return assembly == null ? new List<AssemblyInstance>() : GetAllAssemblyInstancesOfType(assembly.Document, assembly.AssemblyTypeName);
        }

        /// <summary>
        /// The instance that owns the most views, its own assembly views and the detail views made
        /// for it; the first one when none owns any.
        /// </summary>
        public static AssemblyInstance GetMainAssemblieByOwningViews(IEnumerable<AssemblyInstance> assemblies)
        {
            // Example: instances with 3, 5 and 5 views give the 5-view instance with the lower id.
            // An empty input gives null.
            return assemblies.Select(x => new { Assembly = x, Views = CollectorUtils.GetAllAssemblyViews(x).Count + DetailViewMakeshiftAssemblyUtils.GetHostViews(x).Count })
                .OrderByDescending(x => x.Views).ThenBy(x => x.Assembly.Id.IntegerValue).FirstOrDefault()?.Assembly;
        }
    }
}
