/*
 * Finds detail section views grouped under the unique id of a host element and deletes them,
 * either for groups whose host no longer exists, for one given host, or for every group. Each
 * routine splits the candidate views into those open in the Revit UI and those not open. Closed
 * views are deleted at once. Open ones are closed and deleted in a later batch, and only when at
 * least one other open view would remain. The instance routines share the document and a cached
 * grouping, and they coordinate with an application-wide progress bar that the user can cancel.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Castle.Core.Internal;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    public class DetailViewMakeshiftAssemblyPurger
    {
        /// <summary>
        /// Document whose views are grouped, checked for hosts and deleted by the instance methods.
        /// </summary>
        private Document _doc;

        /// <summary>
        /// Keys are host unique ids. The grouping is rebuilt by each instance entry point before
        /// use, and the view lists inside it are pruned in place by the purge loops.
        /// </summary>
        Dictionary<string, List<ViewSection>> freeDetailsViewsGroupedByHost;


        public DetailViewMakeshiftAssemblyPurger(Document doc)
        {
            _doc = doc;
        }


        /// <summary>
        /// Regroups the document's views, then runs the full purge with its message and progress
        /// bar.
        /// </summary>
        public Result PurgeViewsWithNoHost()
        {
            freeDetailsViewsGroupedByHost = DetailViewMakeshiftAssemblyUtils.GroupMakeshiftViewsByHost(_doc);

            return PurgeViewsWithNoHost(freeDetailsViewsGroupedByHost);
        }


        /// <summary>
        /// Deletes every group whose key no longer resolves to an element. When a caller already
        /// has the progress bar up, this method leaves that bar and its message to the caller.
        /// Errors are swallowed, so Succeeded is returned even after a failed deletion; Cancelled
        /// is returned only on user cancellation.
        /// </summary>
        public Result PurgeViewsWithNoHost(Dictionary<string, List<ViewSection>> detailViewsGroupedByHost, bool showMessage = true, bool showProgress = true)
        {
            var progressWasInitiallyShown = false;

            if (Ac.ProgressBar.Progress.IsShown)
                progressWasInitiallyShown = true;

            try
            {
                if (!progressWasInitiallyShown && showProgress)
                {
                    Ac.ProgressBar.Progress.Show(BrinoNo.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString("messagePurgingDetailViews"), true);
                    Ac.ProgressBar.Progress.ShowCancelButton();
                }

                // The cancel check only works while a bar is shown, so a call with showProgress
                // false and no outer bar cannot be cancelled.
                if (Ac.ProgressBar.Progress.IsShown && Ac.ProgressBar.Progress.WasTerminatedByUser)
                    return Result.Cancelled;

                // Snapshot of the open views, taken once and used to tell open views apart from
                // closed ones in every group.
                IList<UIView> openViews = new UIDocument(_doc).GetOpenUIViews();

                List<Element> openedFreeViewSections = new List<Element>();

                int purgedViewsNr = 0;
                foreach (KeyValuePair<string, List<ViewSection>> pair in detailViewsGroupedByHost)
                {
                    if (Ac.ProgressBar.Progress.IsShown && Ac.ProgressBar.Progress.WasTerminatedByUser)
                        return Result.Cancelled;

                    string hostUniqueId = pair.Key;
                    Element rightHost = BrinoNo.ElementUtils.CollectorUtils.GetElement(_doc, hostUniqueId);
                    if (rightHost == null)
                    {
                        List<ViewSection> views = pair.Value;

                        List<ViewSection> openInRevit = views.FindAll(x => openViews.Any(openView => openView.ViewId == x.Id));
                        openedFreeViewSections.AddRange(openInRevit);

                        // Removes the open views from the group's own list, so the dictionary
                        // passed in is changed and afterwards holds only the views deleted here.
                        views.RemoveAll(x => openInRevit.Any(y => y.Id == x.Id));

                        // Counted before deletion, so views whose deletion fails are still
                        // included in the total.
                        purgedViewsNr += views.Count;

                        BrinoNo.ElementUtils.DocumentUtils.Delete(views, _doc);
                    }
                }

                // The batch is a subset of the open views, so a smaller count means some open view
                // survives. Example: 3 open views, 2 of them orphaned, gives 2 < 3, so both are
                // closed, deleted and counted. If all 3 were orphaned, 3 < 3 is false, and they
                // stay undeleted and uncounted.
                if (openedFreeViewSections.Any())
                    if (openedFreeViewSections.Count < openViews.Count)
                    {
                        // Views must be closed before they can be deleted, which is why the open
                        // ones are handled after the loop.
                        openViews.Where(openView => openedFreeViewSections.Any(x => x.Id == openView.ViewId)).ForEach(x => x.Close());
                        BrinoNo.ElementUtils.DocumentUtils.Delete(openedFreeViewSections, _doc);

                        purgedViewsNr += openedFreeViewSections.Count;
                    }

                // The bar is hidden before the message box so the box is not shown beneath it.
                if (!progressWasInitiallyShown && showMessage)
                {
                    if (Ac.ProgressBar.Progress.IsShown)
                    {
                        Ac.ProgressBar.Progress.Hide(true);
                    }

                    BrinoNo.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1(string.Format(Ac.Mui.Localization.GetString("globalMessageXViewsPurged"), purgedViewsNr), System.Windows.Forms.MessageBoxIcon.Information, true, false);
                }
            }
            catch
            {
            }
            finally
            {
                // Also runs on the Cancelled returns, so a bar this method opened is hidden on
                // every exit path.
                if (!progressWasInitiallyShown)
                {
                    if (Ac.ProgressBar.Progress.IsShown)
                    {
                        Ac.ProgressBar.Progress.Hide(true);
                    }
                }
            }

            return Result.Succeeded;
        }


        /// <summary>
        /// Same closed-then-open deletion for one host's views, using the host's own document, so
        /// it needs no instance. No count or progress is kept, and failures are swallowed.
        /// </summary>
        public static void PurgeFreeViewsOfHost(Element host)
        {
            try
            {
                IList<UIView> openViews = new UIDocument(host.Document).GetOpenUIViews();

                List<Element> openedFreeViewSections = new List<Element>();
                List<View> views = DetailViewMakeshiftAssemblyUtils.GetHostViews(host);

                List<View> openInRevit = views.FindAll(x => openViews.Any(openView => openView.ViewId == x.Id));
                openedFreeViewSections.AddRange(openInRevit);

                views.RemoveAll(x => openInRevit.Any(y => y.Id == x.Id));

                BrinoNo.ElementUtils.DocumentUtils.Delete(views, host.Document);

                if (openedFreeViewSections.Any())
                    if (openedFreeViewSections.Count < openViews.Count)
                    {
                        openViews.Where(openView => openedFreeViewSections.Any(x => x.Id == openView.ViewId)).ForEach(x => x.Close());
                        BrinoNo.ElementUtils.DocumentUtils.Delete(openedFreeViewSections, host.Document);
                    }
            }
            catch
            {
            }
        }


        /// <summary>
        /// First deletes the given host's views, taken from a freshly rebuilt grouping. It then
        /// purges the groups whose hosts are missing from that same grouping, without a message or
        /// a progress bar.
        /// </summary>
        public void PurgeFreeViewsOfHostAndOtherViewsWithoutHost(Element host)
        {
            try
            {
                freeDetailsViewsGroupedByHost = DetailViewMakeshiftAssemblyUtils.GroupMakeshiftViewsByHost(_doc);

                IList<UIView> openViews = new UIDocument(host.Document).GetOpenUIViews();

                List<Element> openedFreeViewSections = new List<Element>();
                List<View> views = DetailViewMakeshiftAssemblyUtils.GetHostViews(freeDetailsViewsGroupedByHost, host);

                List<View> openInRevit = views.FindAll(x => openViews.Any(openView => openView.ViewId == x.Id));
                openedFreeViewSections.AddRange(openInRevit);

                views.RemoveAll(x => openInRevit.Any(y => y.Id == x.Id));

                BrinoNo.ElementUtils.DocumentUtils.Delete(views, host.Document);

                if (openedFreeViewSections.Any())
                    if (openedFreeViewSections.Count < openViews.Count)
                    {
                        openViews.Where(openView => openedFreeViewSections.Any(x => x.Id == openView.ViewId)).ForEach(x => x.Close());
                        BrinoNo.ElementUtils.DocumentUtils.Delete(openedFreeViewSections, host.Document);
                    }

                // Reuses the cached grouping instead of regrouping, so this pass works on the
                // lists as they stood before this method's own deletions.
                PurgeViewsWithNoHost(freeDetailsViewsGroupedByHost, false, false);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Deletes every grouped view whether or not its host exists, with the same open-view rule
        /// and cancellation as the purge. The progress bar and the result message appear only when
        /// no bar was already shown.
        /// </summary>
        public Result DeleteAllDetailViews()
        {
            var progressWasInitiallyShown = false;

            if (Ac.ProgressBar.Progress.IsShown)
                progressWasInitiallyShown = true;

            try
            {
                freeDetailsViewsGroupedByHost = DetailViewMakeshiftAssemblyUtils.GroupMakeshiftViewsByHost(_doc);

                if (!progressWasInitiallyShown)
                {
                    Ac.ProgressBar.Progress.Show(BrinoNo.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString("messageDeletingDetailViews"), true);
                    Ac.ProgressBar.Progress.ShowCancelButton();
                }

                if (Ac.ProgressBar.Progress.IsShown && Ac.ProgressBar.Progress.WasTerminatedByUser)
                    return Result.Cancelled;

                IList<UIView> openViews = new UIDocument(_doc).GetOpenUIViews();

                List<Element> openedFreeViewSections = new List<Element>();

                int deletedViewsNo = 0;
                // No host lookup here, unlike the purge loop, so every group is processed.
                foreach (KeyValuePair<string, List<ViewSection>> pair in freeDetailsViewsGroupedByHost)
                {
                    if (Ac.ProgressBar.Progress.IsShown && Ac.ProgressBar.Progress.WasTerminatedByUser)
                        return Result.Cancelled;

                    List<ViewSection> views = pair.Value;

                    List<ViewSection> openInRevit = views.FindAll(x => openViews.Any(openView => openView.ViewId == x.Id));
                    openedFreeViewSections.AddRange(openInRevit);

                    views.RemoveAll(x => openInRevit.Any(y => y.Id == x.Id));

                    // Only views deleted right away are counted here; open ones are added after
                    // the loop if they are actually deleted.
                    deletedViewsNo += views.Count;

                    BrinoNo.ElementUtils.DocumentUtils.Delete(views, _doc);
                }

                if (openedFreeViewSections.Any())
                    if (openedFreeViewSections.Count < openViews.Count)
                    {
                        openViews.Where(openView => openedFreeViewSections.Any(x => x.Id == openView.ViewId)).ForEach(x => x.Close());
                        BrinoNo.ElementUtils.DocumentUtils.Delete(openedFreeViewSections, _doc);

                        deletedViewsNo += openedFreeViewSections.Count;
                    }

                if (!progressWasInitiallyShown)
                {
                    if (Ac.ProgressBar.Progress.IsShown)
                    {
                        Ac.ProgressBar.Progress.Hide(true);
                    }

                    BrinoNo.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1(string.Format(Ac.Mui.Localization.GetString("globalMessageXViewsDeleted"), deletedViewsNo), System.Windows.Forms.MessageBoxIcon.Asterisk, true, false);
                }
            }
            catch
            {
            }
            finally
            {
                // Hides the bar this method opened, including after a cancellation or a swallowed
                // error.
                if (!progressWasInitiallyShown)
                {
                    if (Ac.ProgressBar.Progress.IsShown)
                    {
                        Ac.ProgressBar.Progress.Hide(true);
                    }
                }
            }

            return Result.Succeeded;
        }
    }
}
