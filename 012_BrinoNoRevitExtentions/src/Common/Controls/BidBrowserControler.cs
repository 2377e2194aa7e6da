using System.Collections.Generic;
using System.Linq;
using BrinoNo.Revit.Extentions.Common.Controls.DataSerializations;

namespace BrinoNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Tells a BidBrowser which fields it may group by and which grouping is chosen.
    /// </summary>
    public class BidBrowserControler
    {
        public virtual void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            filter = new ElementFilter();
            filterSelected = new ElementFilterSelected();
        }

        /// <summary>
        /// The chosen grouping fields that the filter offers; filter comes back as the sort
        /// expression over them ("[Category], [Family], [Type]"), or empty when there are none.
        /// </summary>
        public string[] GetFilterSelectedFields(ref string filter)
        {
            GetFilter(out ElementFilter elementFilter, out ElementFilterSelected selected);
            List<string> fields = (selected?.Fields ?? new List<string>())
                .Where(f => !string.IsNullOrEmpty(f) && (elementFilter.Fields.Count == 0 || elementFilter.Fields.Any(x => x.Name == f)))
                .Distinct()
                .ToList();
            filter = string.Join(", ", fields.Select(f => "[" + f + "]"));
            return fields.ToArray();
        }
    }
}
