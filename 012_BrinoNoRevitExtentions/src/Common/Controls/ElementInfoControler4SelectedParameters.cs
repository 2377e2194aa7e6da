using System.Collections.Generic;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Extentions.Common.Controls.DataSerializations;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The controller of a browser over given elements whose columns and grouping are kept in two
    /// application data files; with no grouping saved it groups by category, family and type.
    /// </summary>
    public class ElementInfoControler4SelectedParameters : ElementInfoControler
    {
        public ElementInfoControler4SelectedParameters(string parametersFileName, string groupingFileName, List<ElementInfoCS> elements)
        {
            ParametersFileName = parametersFileName;
            GroupingFileName = groupingFileName;
            Elements = elements ?? new List<ElementInfoCS>();
        }

        public string ParametersFileName { get; }

        public string GroupingFileName { get; }

        public List<ElementInfoCS> Elements { get; }

        public override void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            base.GetFilter(out filter, out filterSelected);
            if (ApplicationData.DeserializeXml(typeof(List<string>), GroupingFileName, true) is List<string> saved && saved.Count > 0)
                filterSelected = new ElementFilterSelected { Fields = saved };
        }
    }
}
