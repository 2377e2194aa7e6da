using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Mark.Sort.SortMarkers
{
    /// <summary>
    /// The details of a project: the family instances placed in or on another element, other than
    /// framing members.
    /// </summary>
    public class ProjectDetailsCollector
    {
        public IEnumerable<Element> GetAllProjectDetails(Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(x => x.Host != null && !x.IsElementOfCategory(BuiltInCategory.OST_StructuralFraming));
        }
    }
}
