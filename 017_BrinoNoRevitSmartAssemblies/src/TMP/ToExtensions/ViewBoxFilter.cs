/*
 * Captures the ids of non-type elements found by a view-scoped collector, then lets Allow test
 * elements against that list.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.SmartAssemblies.TMP.ToExtensions
{
    public class ViewBoxFilter
    {
        readonly List<ElementId> _visibleIds;

        public ViewBoxFilter(View v)
        {
            try
            {
                // If collection throws, the list stays null.
                _visibleIds = new FilteredElementCollector(v.Document, v.Id)
                    .WhereElementIsNotElementType()
                    .ToElementIds()
                    .ToList();
            }
            catch
            {

            }
        }

        public bool Allow(Element element)
        {
            try
            {
                if (element != null)
                {
                    return _visibleIds.Contains(element.Id);
                }
            }
            catch
            {

            }

            // Null elements, and lookups that throw because the list is null, reach here and are
            // allowed.
            return true;
        }
    }
}
