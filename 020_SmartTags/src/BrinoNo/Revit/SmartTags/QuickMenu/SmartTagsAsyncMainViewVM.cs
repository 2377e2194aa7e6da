/*
 * Supplies the quick menu's three actions on the active view: tag its elements, delete the tags
 * stored for it and tag again, and delete its tags. Both tagging actions go through TagActiveView,
 * which runs everything in one Revit transaction. The re-tag path first reads the tag list stored
 * on the view under ViewTagsKey, deletes those tags and writes the list back, then calls
 * SmartTagsCreator on the view. A static flag records whether the menu is disposed.
 */
using BrinoNo.Revit.FramingDimensioning.Common.Executors;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.WPFStyles.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace BrinoNo.Revit.SmartTags.QuickMenu
{
    /// <summary>
    /// The smart tags panel: tag the elements of the active view, tag them again after deleting
    /// the tags placed before, and delete the tags of the view.
    /// </summary>
    public class SmartTagsAsyncMainViewVM : IMovableMenuViewMainVM, IDisposable
    {
        /// <summary>
        /// The key under which the view's tag list is read and written back. Every read and write
        /// in TagActiveView uses this same key.
        /// </summary>
        public const string ViewTagsKey = "SmartViewTags";

        /// <summary>
        /// A single flag shared by all instances. It starts true, each constructor sets it to false
        /// and each Dispose sets it back to true, so it reflects whichever of those calls came
        /// last.
        /// </summary>
        private static bool _disposed = true;

        public static bool Disposed => _disposed;

        public string Title { get; set; }

        public SmartTagsAsyncMainViewVM(BitmapImage titleImg, bool modal, UIApplication uiApp)
        {
            Title = Ac.Mui.Localization.GetString("SmartTags");
            _disposed = false;
        }

        public void Dispose()
        {
            _disposed = true;
        }

        /// <summary>
        /// Yields the actions in menu order: tag, update, delete. The tooltip titles reuse the
        /// action captions.
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
        {
            yield return new TaskAction(TagElementsInView, Ac.Mui.Localization.GetString("TagElements"), "0",
                new CustomTooltip(Ac.Mui.Localization.GetString("TagElements"), Ac.Mui.Localization.GetString("TagElementsTooltip")));
            yield return new TaskAction(UpdateTagElementsInView, Ac.Mui.Localization.GetString("ChangeUpdateTagsinView"), "0",
                new CustomTooltip(Ac.Mui.Localization.GetString("ChangeUpdateTagsinView"), Ac.Mui.Localization.GetString("ChangeUpdateTagsinViewTooltip")));
            yield return new TaskAction(uiApp => new DeleteTagsInView().Start(uiApp), Ac.Mui.Localization.GetString("DeleteTagsInView"), "0",
                new CustomTooltip(Ac.Mui.Localization.GetString("DeleteTagsInView"), Ac.Mui.Localization.GetString("DeleteTagsInViewTooltip")));
        }

        public static void TagElementsInView(UIApplication uiApp)
        {
            TagActiveView(uiApp, false);
        }

        public static void UpdateTagElementsInView(UIApplication uiApp)
        {
            TagActiveView(uiApp, true);
        }

        private static void TagActiveView(UIApplication uiApp, bool deletePlacedTags)
        {
            var uiDoc = uiApp.ActiveUIDocument;
            var view = uiDoc.ActiveView;
            // The transaction name is the caption of the action that called this method. If
            // anything throws before Commit, disposing the started transaction rolls back all its
            // changes, including the tag deletions.
            using (var tr = new Transaction(uiDoc.Document, Ac.Mui.Localization.GetString(deletePlacedTags ? "ChangeUpdateTagsinView" : "TagElements")))
            {
                tr.Start();
                if (deletePlacedTags)
                {
                    // The deletion runs before tagging, so the update action does not stack new
                    // tags on the old ones. Persist writes the list back to the view under the
                    // same key.
                    var viewTags = ViewTags.GetViewTags(view, ViewTagsKey);
                    viewTags.DeleteTags(uiDoc.Document);
                    viewTags.Persist(view, ViewTagsKey);
                }

                // Only the active view is passed. The open transaction is handed in as well, so
                // the tags are created inside it and committed together with any deletions.
                new SmartTagsCreator().InitializeCreation(new List<View> { view }, null, tr, uiDoc);
                tr.Commit();
            }
        }
    }
}
