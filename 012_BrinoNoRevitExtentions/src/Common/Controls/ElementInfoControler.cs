using System.Collections.Generic;
using System.Linq;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Extentions.Common.Controls.DataSerializations;

namespace BrinoNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The controller of element browsers: groups by the element's category, family and type
    /// unless the user chose otherwise.
    /// </summary>
    public class ElementInfoControler : BidBrowserControler
    {
        public override void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            filter = new ElementFilter();
            filter.Fields = new List<Field>
            {
                new Field { Name = "Category", mlCode = "globalCaptionCategory" },
                new Field { Name = "Family", mlCode = "globalCaptionFamily" },
                new Field { Name = "Type", mlCode = "globalCaptionType" },
            };
            filterSelected = new ElementFilterSelected { Fields = new List<string> { "Category", "Family", "Type" } };
        }

        /// <summary>
        /// The chosen grouping fields that are no longer among the given parameters.
        /// </summary>
        public List<string> CheckFilterSelected4Delete(List<ParameterInfo> parameters)
        {
            string filter = string.Empty;
            return GetFilterSelectedFields(ref filter)
                .Where(f => parameters == null || !parameters.Any(p => p.Name == f))
                .ToList();
        }
    }
}
