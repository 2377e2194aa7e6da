/*
 * Turns a configuration's filter lines into one element test. Both factory methods build the same
 * private composition filter; the one taking a configuration reads its lines and void setting,
 * treating a null configuration as no lines with voids kept. Belongs then checks nullness and
 * voids, folds the active lines left to right, and finally requires every extra filter in Filters.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.Filtering.Model;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMark.Controllers
{
    /// <summary>
    /// Builds the element filter of a configuration: its active filter lines joined left to
    /// right by their And/Or operations, optionally leaving out void elements (those without a
    /// category).
    /// </summary>
    public static class FilterSortMarkElements
    {
        public static ICompositionFilter<Element> ConstructCompositionFilter(List<SMFilter> filters, bool excludeVoidElements)
        {
            return new SMCompositionFilter(filters, excludeVoidElements);
        }

        public static ICompositionFilter<Element> ConstructCompositionFilter(List<Element> elements, SMConfig config)
        {
            return new SMCompositionFilter(config?.ElementsFilter, config?.ExcludeVoidElements == true);
        }

        private class SMCompositionFilter : ICompositionFilter<Element>
        {
            private readonly List<SMFilter> _lines;
            private readonly bool _excludeVoids;

            public SMCompositionFilter(List<SMFilter> lines, bool excludeVoids)
            {
                // Copies the list and drops null lines, so later changes to the configuration's
                // list do not reach this filter.
                _lines = (lines ?? new List<SMFilter>()).Where(x => x != null).ToList();
                _excludeVoids = excludeVoids;
            }

            public string Name { get; set; } = "SortMark";

            public string Guid { get; set; } = "SortMark";

            public List<IFilter<Element>> Filters { get; set; } = new List<IFilter<Element>>();

            public bool Belongs(Element item)
            {
                if (item == null)
                    return false;
                if (_excludeVoids && IsVoid(item))
                    return false;
                // Each line's join operation applies to the line after it, with no precedence:
                // lines L1 (Or), L2 (And), L3 give (L1 || L2) && L3. The last line's join is never
                // used, and inactive lines are skipped without breaking the chain.
                bool? result = null;
                FilterBooleanOperation join = FilterBooleanOperation.And;
                foreach (SMFilter line in _lines.Where(x => x.IsActive))
                {
                    bool belongs = line.Belongs(item);
                    result = result == null ? belongs : join == FilterBooleanOperation.And ? result.Value && belongs : result.Value || belongs;
                    join = line.NextFilterJoinOperation;
                }
                // With no active line the result is true, so everything not excluded as void
                // passes unless a filter in Filters rejects it.
                return (result ?? true) && Filters.All(f => f.Belongs(item));
            }

            public void Reset()
            {
            }

            private static bool IsVoid(Element element)
            {
                return element.Category == null;
            }
        }
    }
}
