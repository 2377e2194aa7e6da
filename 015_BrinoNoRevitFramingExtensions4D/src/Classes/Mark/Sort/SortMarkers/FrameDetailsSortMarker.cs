/*
 * Copies host parameters onto frame detail elements and stamps each detail with its host's sort
 * mark. It then sort-marks the hosted details using an XML configuration, with an optional
 * cancelable progress bar. SortMarkWithProgress wraps SortMark in the progress window, and
 * SortMark turns exceptions into success. SortMarkFramingElements runs both phases and checks for
 * user cancellation between steps. The detail list passed to the factory is shared, and every
 * detail without a valid host is removed from it. Host marks are cached by unique id.
 */
using Autodesk.Revit.UI;
using System;
using System.Linq;
using Autodesk.Revit.UI.Events;
using Document = Autodesk.Revit.DB.Document;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.ElementUtils;
using BrinoNo.ElementExtentions;
using System.Collections.Concurrent;
using System.IO;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Mark.Sort.SortMarkers
{
    public class FrameDetailsSortMarker
    {
        /// <summary>
        /// Localized status for the first phase; the second phase's status is looked up when that
        /// phase starts.
        /// </summary>
        private readonly string _progressStatusCaption;
        private readonly List<string> _xmlPaths = new List<string>();
        private readonly Document _doc;
        /// <summary>
        /// Used as the progress caption and as the first line of every status message.
        /// </summary>
        private readonly string _progressCaptionAndStatusPeffix;
        /// <summary>
        /// The list the caller passed in; SortMarkFramingElements removes entries from it.
        /// </summary>
        private readonly List<Element> _allDetailsInProject;
        private readonly List<BuiltInCategory> _frameHostValidCategories 
            = GLOBAL_STATE.GetBuiltinCategoriesOfTool(true);

        /// <summary>
        /// Leaves _doc, the detail list and the captions unset and _xmlPaths empty; the factory is
        /// the way that fills them.
        /// </summary>
        public FrameDetailsSortMarker() { }
        public static FrameDetailsSortMarker GetFrameDetailsSortMarker(
            Document doc, 
            List<Element> details, 
            string libraryPath, 
            string progressCaption)
        {
            return new FrameDetailsSortMarker(details, doc, libraryPath, progressCaption);
        }

        private FrameDetailsSortMarker(List<Element> details, Document doc, string libraryPath, string progressCaptionAndStatusPeffix)
        {
            this._allDetailsInProject = details;
            _doc = doc;
            _progressCaptionAndStatusPeffix = progressCaptionAndStatusPeffix;
            _progressStatusCaption = FramingLocalizationUtils.GetString("globalCaptionCollectingFrameDetails", "");
            // The only config file; just the library folder varies.
            _xmlPaths.Add(Path.Combine(libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark.xml"));
        }
        /// <summary>
        /// Returns Succeeded when anything throws. The finally block hides the window whether the
        /// run ends normally, is cancelled or throws.
        /// </summary>
        public Result SortMarkWithProgress()
        {
            try
            {
                Ac.ProgressBar.Progress.Show(_progressCaptionAndStatusPeffix, isCancelable: true);
                Ac.ProgressBar.Progress.ShowCancelButton();
                return SortMark();
            }
            catch
            {
                return Result.Succeeded;
            }
            finally
            {
                if (Ac.ProgressBar.Progress.IsShown)
                    Ac.ProgressBar.Progress.Hide(true);
            }

        }
        /// <summary>
        /// Cancelled is passed through; every other outcome, exceptions included, reports
        /// Succeeded.
        /// </summary>
        public Result SortMark()
        {
            try
            {
                if (SortMarkFramingElements() == Result.Cancelled)
                    return Result.Cancelled;
            }
            catch
            {
                return Result.Succeeded;
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Keyed by host UniqueId and held per instance, so when many details share one host, its
        /// mark parameter is read once.
        /// </summary>
        private readonly Dictionary<string, string> _frameHostUidToFrameHostMarkCache = new Dictionary<string, string>();
        public Result SortMarkFramingElements()
        {
            SetProgressStatus(_progressStatusCaption);
            var allDetailsWithHost = new List<Element>();
            // An exception anywhere in this block is swallowed, and the XML sort below still runs
            // over the details gathered so far.
            try
            {
                // Walking backwards lets RemoveAt drop the current item without shifting those not
                // yet visited; it also leaves allDetailsWithHost in reverse input order.
                for (int i = _allDetailsInProject.Count - 1; i >= 0; i--)
                {
                    var detail = _allDetailsInProject[i];
                    var detailHost = ElementInfoCS.GetHostElement(detail);

                    if (IsValidHost(detailHost))
                    {
                        ParameterCopier.CopyParametersFromConnectsToInsertedElement(
                            detailHost,
                            detail,
                            GroupTypeId.AdskModelProperties,
                            copyAll: true,
                            useParameterNameMapper: true);

                        string hostMark = GetFrameHostMarkFromDetailHost(detailHost);
                        FramingSortMarkUtils.SetHostMemberSortMark(hostMark, detail);
                        allDetailsWithHost.Add(detail);
                    }
                    else
                    {
                        _allDetailsInProject.RemoveAt(i);
                    }

                    // Checked after each detail; cancelling here returns before regeneration,
                    // commit and sorting.
                    if (Ac.ProgressBar.Progress.IsShown && Ac.ProgressBar.Progress.WasTerminatedByUser)
                        return Result.Cancelled;
                }

                DocumentRefreshUtils.RegenerateDocument(_doc);
                Revit.Extentions.InsertElements.GlobalTransaction.CommitTransactionWallPlus();

                if (Ac.ProgressBar.Progress.IsShown && Ac.ProgressBar.Progress.WasTerminatedByUser)
                    return Result.Cancelled;
            }
            catch
            {
            }

            SetProgressStatus(FramingLocalizationUtils.GetString("globalCaptionSortingFrameDetails", ""));
            // Runs even when the first phase threw; cancellation during sorting is reported only
            // after this call returns.
            SortMarkFramingElements(allDetailsWithHost);
            if (Ac.ProgressBar.Progress.IsShown && Ac.ProgressBar.Progress.WasTerminatedByUser)
                return Result.Cancelled;

            return Result.Succeeded;
        }

        private bool IsValidHost(Element detailHost)
        {
            // A null host is never valid. Structural framing and connection plates are accepted in
            // addition to the tool's own categories. The Result is only an intermediate that is
            // turned back into a bool.
            Result result = detailHost != null
                            && (CategoryUtils.IsElementOfCategory(detailHost, BuiltInCategory.OST_StructuralFraming)
                            || CategoryUtils.IsElementOfCategory(detailHost, BuiltInCategory.OST_StructConnectionPlates)
                            || _frameHostValidCategories.Any(validFrameHostCategory => CategoryUtils.IsElementOfCategory(detailHost, validFrameHostCategory)))
                        ? Result.Succeeded
                        : Result.Failed;

            return result == Result.Succeeded;
        }
        private string GetFrameHostMarkFromDetailHost(Element detailHost)
        {
            if (detailHost != null)
            {
                // A host seen before returns its stored mark without reading the parameter again.
                if (_frameHostUidToFrameHostMarkCache.ContainsKey(detailHost.UniqueId))
                    return _frameHostUidToFrameHostMarkCache[detailHost.UniqueId];

                var hostMark = FramingParameterUtils.GetParameterValueAsString(detailHost, "FM HostMemberSortMark");

                _frameHostUidToFrameHostMarkCache.Add(detailHost.UniqueId, hostMark);
                return hostMark;
            }

            // A null host maps to an empty mark and is not cached.
            return String.Empty;
        }
        private void SetProgressStatus(string status)
        {
            // Example: the prefix "Marking" and the status "Sorting" give two lines, Marking above
            // Sorting.
            Ac.ProgressBar.Progress.SetStatus(_progressCaptionAndStatusPeffix + Environment.NewLine + status);
        }

        protected virtual void SortMarkFramingElements(List<Element> allFrameElementsInProject)
        {
            // Passes a copy of the list with the document and config paths; subclasses can
            // override this to sort differently.
            SortMarkHellper.SortMarkByXml(_doc, _xmlPaths, allFrameElementsInProject.ToList());
        }
    }
}
