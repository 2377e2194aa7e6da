/*
 * Removes smart tags from the active view in one transaction: it collects the view's elements in
 * the categories smart tags support, deletes them when any are found, then persists a new ViewTags
 * on the view under the key the smart tags view model uses, and commits.
 */
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.SmartTags.QuickMenu
{
    /// <summary>
    /// Deletes every tag of the categories smart tags place from the active view, and the view's
    /// record of the tags placed.
    /// </summary>
    public class DeleteTagsInView : ICommandStart
    {
        public Result Start(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            var view = uiApp.ActiveUIDocument.ActiveView;
            using (var tr = new Transaction(doc, Ac.Mui.Localization.GetString("DeleteTagsInView")))
            {
                tr.Start();
                // The view-scoped collector limits the result to elements visible in the active
                // view, not the whole document.
                var tagIds = new FilteredElementCollector(doc, view.Id)
                    .WherePasses(new ElementMulticategoryFilter(TaggingRule.SmartTagsSupportedCategories))
                    .ToElementIds();
                // Deletion is skipped when nothing matched.
                if (tagIds.Count > 0)
                    doc.Delete(tagIds);
                new ViewTags().Persist(view, SmartTagsAsyncMainViewVM.ViewTagsKey);
                tr.Commit();
            }
            return Result.Succeeded;
        }
    }
}
