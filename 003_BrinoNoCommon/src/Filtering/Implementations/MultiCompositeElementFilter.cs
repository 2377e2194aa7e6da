using Autodesk.Revit.DB;
using BrinoNo.Common.Filtering.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Common.Filtering.Implementations
{
    /// <summary>
    /// Element filter made of alternative groups: an element belongs when any group lets it
    /// through. With no groups every element belongs.
    /// </summary>
    public class MultiCompositeElementFilter : IMultiCompositionFilter<Element>
    {
        public string Name { get; set; } = "Or";
        public string Guid { get; set; } = System.Guid.NewGuid().ToString();
        public List<ICompositionFilter<Element>> Filters { get; set; } = new List<ICompositionFilter<Element>>();

        public bool Belongs(Element item)
        {
            var groups = Filters?.Where(x => x != null).ToList();
            if (groups == null || groups.Count == 0)
            {
                return true;
            }
            return groups.Any(x => x.Belongs(item));
        }

        public void Reset()
        {
            Filters?.ForEach(x => x?.Reset());
        }
    }
}
