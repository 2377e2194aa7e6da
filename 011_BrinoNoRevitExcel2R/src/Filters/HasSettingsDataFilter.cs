/*
 * Filter over Revit elements that accepts an element when the injected provider yields
 * SettingsData for it; it keeps no state of its own, so Reset has nothing to clear.
 */
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.Excel2R.Persistance;
using Autodesk.Revit.DB;
using System;

namespace BrinoNo.Revit.Excel2R.Filters
{
    public class HasSettingsDataFilter : IFilter<Element>
    {
        public string Name { get; set; } = "View belongs to Excel2R";
        public string Guid { get; set; } = "0DD9CF30-7B34-4D82-9C89-D58BB698E5C8";
        public IValueProvider<Element, SettingsData> ViewSettingsProvider { get; set; }

        public HasSettingsDataFilter(IValueProvider<Element, SettingsData> viewSettingsProvider)
        {
            ViewSettingsProvider = viewSettingsProvider;
        }

        public bool Belongs(Element element)
        {
            // Any non-null result counts as a match, and the content of the settings is not
            // inspected.
            var result = ViewSettingsProvider.Provide(element);
            return result != null;
        }

        public void Reset()
        {
        }
    }
}
