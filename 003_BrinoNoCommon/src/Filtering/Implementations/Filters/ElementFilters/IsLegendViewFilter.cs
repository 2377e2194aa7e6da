using Autodesk.Revit.DB;
using BrinoNo.Common.Filtering.Interfaces;

namespace BrinoNo.Common.Filtering.Implementations.Filters.ElementFilters
{
    /// <summary>
    /// Keeps legend views; view templates are left out.
    /// </summary>
    public class IsLegendViewFilter : IFilter<Element>
    {
        public string Name { get; set; } = "Is Legend View";
        public string Guid { get; set; } = "6F1C2A57-3D0B-4E8A-9B51-2C7E4A0D9F13";

        public bool Belongs(Element element)
        {
            return element is View view && view.ViewType == ViewType.Legend && !view.IsTemplate;
        }

        public void Reset()
        {
        }
    }
}
