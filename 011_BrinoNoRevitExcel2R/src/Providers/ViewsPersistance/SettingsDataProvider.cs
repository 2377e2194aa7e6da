/*
 * Adapts SettingsData.GetExcel2RevitInfoFromElement to the provider interface, so it can be
 * injected into filters and pairing providers.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.Excel2R.Persistance;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Excel2R.Providers.ViewsPersistance
{
    public class SettingsDataProvider : IValueProvider<Element, SettingsData>
    {
        public SettingsData Provide(Element view)
        {
            return SettingsData.GetExcel2RevitInfoFromElement(view);
        }
    }
}
