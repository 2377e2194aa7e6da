using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using BrinoNo.BimCore.Models.BimElement;

namespace BrinoNo.BimCore.Utils
{
    public static class BimElementUtils
    {
        /// <summary>
        /// The distinct categories of the elements, in order of first appearance; elements with no
        /// category are skipped.
        /// </summary>
        public static IEnumerable<Category> GetCategories(this IEnumerable<IBimElement> elements)
        {
            if (elements == null)
                return Enumerable.Empty<Category>();
            return elements
                .Select(x => x?.E?.Category)
                .Where(x => x != null)
                .GroupBy(x => x.Id.IntegerValue)
                .Select(g => g.First())
                .ToList();
        }
    }
}
