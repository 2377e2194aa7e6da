using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils.PersistanceUtils;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    /// <summary>
    /// The detail views made for an element outside a real assembly know their element: the view
    /// keeps the element's unique id in extensible storage.
    /// </summary>
    public static class DetailViewMakeshiftAssemblyUtils
    {
        private static readonly GeneralElementSchema<MakeshiftViewHost> Schema = new GeneralElementSchema<MakeshiftViewHost>(
            new Guid("C3A81F5D-2E47-4B90-8D16-7F0B4E9A2C35"), "MakeshiftAssemblyView", "The element a detail view was made for.", "MakeshiftAssemblyView");

        /// <summary>
        /// Needs an open transaction.
        /// </summary>
        public static void LinkViewToHost(View view, Element host)
        {
            Schema.SaveInfo(view, new MakeshiftViewHost { HostUniqueId = host.UniqueId });
        }

        /// <summary>
        /// The unique id of the element the view was made for; null for another view.
        /// </summary>
        public static string GetHostUniqueId(View view)
        {
            return Schema.GetInfo(view)?.HostUniqueId;
        }

        /// <summary>
        /// The detail (section) views made for elements, by the unique id of their element, whether
        /// or not it still exists.
        /// </summary>
        public static Dictionary<string, List<ViewSection>> GroupMakeshiftViewsByHost(Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(ViewSection)).Cast<ViewSection>()
                .Select(x => new { View = x, Host = GetHostUniqueId(x) }).Where(x => x.Host != null)
                .GroupBy(x => x.Host).ToDictionary(x => x.Key, x => x.Select(y => y.View).ToList());
        }

        public static List<View> GetHostViews(Element host)
        {
            return new FilteredElementCollector(host.Document).OfClass(typeof(View)).Cast<View>()
                .Where(x => GetHostUniqueId(x) == host.UniqueId).ToList();
        }

        public static List<View> GetHostViews(Dictionary<string, List<ViewSection>> viewsGroupedByHost, Element host)
        {
            return viewsGroupedByHost.TryGetValue(host.UniqueId, out var views) ? views.Cast<View>().ToList() : new List<View>();
        }
    }

    public class MakeshiftViewHost
    {
        public string HostUniqueId { get; set; }
    }
}
