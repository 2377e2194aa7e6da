/*
 * Pairs every view from the injected view provider with the settings that the settings provider
 * reads from that view. It keeps the views' order, one pair per view, and stores Settings even
 * when it is null.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.Excel2R.Models;
using BrinoNo.Revit.Excel2R.Persistance;
namespace BrinoNo.Revit.Excel2R.Providers.Views
{
    public class ViewsAndSettingsProvider :
        IValueProvider<Document, List<ViewAndSettings>>
    {
        /// <summary>
        /// Both providers have public setters, so they can be replaced after construction; Provide
        /// uses whatever is set at call time.
        /// </summary>
        public IValueProvider<Document, List<View>> ViewsProvider { get; set; }
        public IValueProvider<Element, SettingsData> ViewSettingsProvider { get; set; }

        public ViewsAndSettingsProvider(IValueProvider<Document, List<View>> viewsProvider, 
            IValueProvider<Element, SettingsData> viewSettingsProvider)
        {
            ViewsProvider = viewsProvider;
            ViewSettingsProvider = viewSettingsProvider;
        }

        public List<ViewAndSettings> Provide(Document item)
        {
            List<ViewAndSettings> viewsAndSettings = new List<ViewAndSettings>();
            // A null list from ViewsProvider makes the ForEach below throw, unlike the
            // null-tolerant callers upstream.
            var views = ViewsProvider.Provide(item);
            views.ForEach(v=> viewsAndSettings.Add(new ViewAndSettings(){V = v, Settings = ViewSettingsProvider.Provide(v)}));
            return viewsAndSettings;
        }
    }

}
