using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;

namespace BrinoNo.Revit.SmartViews.SheetConfiguration.DataModels
{
    /// <summary>
    /// The views offered for the sheets, which of them are placed, which view types pass and in
    /// which order they go on the sheets. Views made by smart views are checked when they are
    /// first offered.
    /// </summary>
    public class SelectedViews
    {
        public const string SortByName = "Name";
        public const string SortByViewType = "ViewType";

        public List<SheetViewConfig> SheetViewConfigs { get; set; } = new List<SheetViewConfig>();

        /// <summary>
        /// The names of the view types that go on the sheets; null or empty (as read back from a
        /// file) before they are set, when every type goes.
        /// </summary>
        public List<string> SheetFilterParams { get; set; }

        public string SortBy { get; set; }

        public void InitDefaultSheetViewConfigs(Document doc)
        {
            SheetViewConfigs = new List<SheetViewConfig>();
            SetupViewConfigs(doc);
        }

        /// <summary>
        /// Offers the document's views: views no longer in it are dropped, new ones added.
        /// </summary>
        public void SetupViewConfigs(Document doc)
        {
            var views = GetPlaceableViews(doc);
            SheetViewConfigs.RemoveAll(x => views.All(v => v.UniqueId != x.ViewUniqueId));
            foreach (var view in views.Where(v => SheetViewConfigs.All(x => x.ViewUniqueId != v.UniqueId)))
            {
                SheetViewConfigs.Add(new SheetViewConfig
                {
                    ViewUniqueId = view.UniqueId,
                    ViewName = view.Name,
                    IsChecked = SmartViewInfo<SmartViewConfigItem>.GetPersisted(view) != null
                });
            }
            AttachDocViewsToConfig(doc, true, true);
        }

        public void SetSheetFilterByAvailableParams(Document doc)
        {
            SheetFilterParams = GetPlaceableViews(doc).Select(x => GetViewTypeName(x)).Distinct().ToList();
        }

        public void SetSortByAvailableParams(Document doc)
        {
            SortBy = SortBy ?? SortByName;
        }

        /// <summary>
        /// Joins each offered view to the document's view; with checkAvailability a view that is
        /// missing or already on a sheet is not available; with sort they are put in the order.
        /// </summary>
        public void AttachDocViewsToConfig(Document doc, bool checkAvailability, bool sort)
        {
            foreach (var config in SheetViewConfigs)
            {
                config.ViewInProject = doc.GetElement(config.ViewUniqueId) as View;
                if (config.ViewInProject != null)
                {
                    config.ViewName = config.ViewInProject.Name;
                }
                if (checkAvailability)
                {
                    config.IsAvailable = config.ViewInProject != null && !IsOnSheet(config.ViewInProject);
                }
            }
            if (sort)
            {
                SheetViewConfigs = SortBy == SortByViewType
                    ? SheetViewConfigs.OrderBy(x => x.ViewInProject?.ViewType.ToString()).ThenBy(x => x.ViewName).ToList()
                    : SheetViewConfigs.OrderBy(x => x.ViewName).ToList();
            }
        }

        public bool ViewFamilyTypePassesFilter(SheetViewConfig config)
        {
            return SheetFilterParams == null || SheetFilterParams.Count == 0
                || config.ViewInProject != null && SheetFilterParams.Contains(GetViewTypeName(config.ViewInProject));
        }

        /// <summary>
        /// The name of the view's type, or of its kind when it has no type.
        /// </summary>
        public static string GetViewTypeName(View view)
        {
            return view.Document.GetElement(view.GetTypeId())?.Name ?? view.ViewType.ToString();
        }

        private static List<View> GetPlaceableViews(Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>()
                .Where(x => !x.IsTemplate && !(x is ViewSheet) && !IsOnSheet(x)).ToList();
        }

        private static bool IsOnSheet(View view)
        {
            return new FilteredElementCollector(view.Document).OfClass(typeof(Viewport)).Cast<Viewport>().Any(x => x.ViewId == view.Id)
                || new FilteredElementCollector(view.Document).OfClass(typeof(ScheduleSheetInstance)).Cast<ScheduleSheetInstance>().Any(x => x.ScheduleId == view.Id);
        }
    }
}
