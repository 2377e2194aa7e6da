/*
 * Deletes the views that the smart-view process recorded on the selected host elements, using one
 * transaction per element, and then shows a report. Elements come from the current selection, or
 * from a single pick when the selection holds none the filter accepts. The persistence object
 * reads and rewrites the id lists stored on each host and on the non-view elements those lists
 * point to. A progress bar with a cancel button is polled by the loop, and the deletion image
 * doubles as the flag that views were deleted and committed.
 */
using BrinoNo.CollectionExtensions;
using BrinoNo.CommonControls.UI.DialogService;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Service;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using static BrinoNo.Revit.SmartViews.Starts.SmartViewsUpdate;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace BrinoNo.Revit.SmartViews.Starts
{
    public class SmartViewsDelete : ICommandStart
    {
        /// <summary>
        /// Forwarded to SmartViewElementDataPerisistance in Start; nothing else in this class reads
        /// it.
        /// </summary>
        private bool _useForStackElements = false;

        public SmartViewsDelete(bool useForStackElements = false)
        {
            _useForStackElements = useForStackElements;
        }
        public Result Start(UIApplication _uiApp)
        {
            Result res = Result.Succeeded;
            string message = FramingLocalizationUtils.GetString("messageSelectWallFrameForAssembly", "");

            SmartViewElementDataPerisistance smartViewElementData = new SmartViewElementDataPerisistance(_useForStackElements, true);

            SmartViewsUpdateSelectionFilter selectionFilter = new SmartViewsUpdateSelectionFilter(smartViewElementData, false);
            // The same filter governs both the preselection and the fallback pick, so only
            // elements it accepts reach the loop.
            List<Element> elements = SelectionUtils.GetElementsFromSelection(_uiApp.ActiveUIDocument, selectionFilter);
            if (elements.Count == 0)
            {
                Element el = new ElementPicker(_uiApp.ActiveUIDocument, selectionFilter).PickElement();
                if (el != null)
                {
                    elements.Add(el);

                }
            }
            if (elements.Count > 0)
            {
                // The bar is opened only when there is work; its cancel state is what the loop and
                // the finally block poll.
                Ac.ProgressBar.Progress.Show(Ac.Mui.Localization.GetString("MessageProgressBarDelete"), true);
                Ac.ProgressBar.Progress.ShowCancelButton();
            }
            SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);


            ImageSource imageDeletedViews = null;
            string reportMessage = "";
            // Reset to an empty string for each element, so after the loop it holds only the last
            // element's view names, which is why it is appended only when a single element was
            // processed.
            string reportMessageForDependents = null;

            foreach (Element element in elements)
            {
                if (Ac.ProgressBar.Progress.IsShown && Ac.ProgressBar.Progress.WasTerminatedByUser)
                {
                    break;
                }
                // A separate transaction per element means a cancel undoes only the element in
                // progress; earlier commits stay.
                Transaction transaction = new Transaction(element.Document, Ac.Mui.Localization.GetString("cDeleteViews"));
                reportMessageForDependents = "";
                try
                {
                    transaction.Start();
                    IList<ElementId> storedElements = smartViewElementData.RetrieveDataFromElement(element);
                    IList<ElementId> storedElementsToStay = smartViewElementData.RetrieveDataFromElement(element, true);
                    // Both stored lists are merged so that every recorded id is handled;
                    // duplicates are removed below.
                    storedElementsToStay.ForEachExt(x => storedElements.Add(x));
                    if (storedElements is null || storedElements.Count == 0)
                    {
                        smartViewElementData.StoreDataInElement(element, null);
                        // The continue still runs the finally block, so the cleared data is
                        // committed.
                        continue;
                    }
                    storedElements = storedElements.Distinct().ToList();
                    ElementId activeViewId = _uiApp.ActiveUIDocument.Document.ActiveView.Id;
                    List<ElementId> activeViewIdList = null;
                    // The active view is taken out of the deletion list and written back as the
                    // host's only stored id; if it was not stored, null is written. Example:
                    // stored [v1, active, b1] leaves [v1, b1] to process and keeps [active].
                    if (storedElements.Remove(activeViewId))
                    {
                        activeViewIdList = new List<ElementId> { activeViewId };
                    }
                    smartViewElementData.StoreDataInElement(element, activeViewIdList, null, null, null, false);
                    // The second slot is rewritten only when it held ids before.
                    if (storedElementsToStay.Count > 0)
                    {
                        smartViewElementData.StoreDataInElement(element, activeViewIdList, null, null, null, true);
                    }
                    List<ElementId> elementsViewsToDelete = new List<ElementId>();
                    foreach (ElementId id in storedElements)
                    {
                        Element el = _uiApp.ActiveUIDocument.Document.GetElement(id);
                        if (el is null)
                        {
                            continue;
                        }
                        // Views are queued for one batch delete and their names collected for the
                        // report.
                        if (el is View)
                        {
                            reportMessageForDependents += el.Name + System.Environment.NewLine;
                            elementsViewsToDelete.Add(id);
                        }
                        else
                        {

                            // For a non-view element, its own list is pruned of invalid ids and of
                            // every id stored on the current host, so it no longer refers to the
                            // views being deleted.
                            IList<ElementId> ids = smartViewElementData.RetrieveDataFromElement(el, true);
                            ids = ids.Distinct().ToList();
                            ids.Remove(ElementId.InvalidElementId);
                            foreach (var item in storedElements)
                            {
                                ids.Remove(item);
                            }
                            List<ElementId> lstIds = activeViewIdList;
                            string configName = null;
                            // Example: remaining [v9] with v9 a view keeps [v9] and its config
                            // name; remaining [b2] with no view writes null; nothing remaining
                            // writes activeViewIdList with no config name.
                            if (ids.Count > 0)
                            {
                                configName = smartViewElementData.GetSmartViewsConfigName(el);
                                lstIds = ids.ToList();
                                if (!lstIds.Any(x => _uiApp.ActiveUIDocument.Document.GetElement(x) is View))
                                {
                                    lstIds = null;
                                    configName = null;
                                }
                            }
                            smartViewElementData.StoreDataInElement(el, lstIds, configName, null, null, true);
                        }

                    }
                    // All queued views go in one call; the returned collection can also contain
                    // dependent elements Revit removed with them.
                    ICollection<ElementId> deleted = _uiApp.ActiveUIDocument.Document.Delete(elementsViewsToDelete);
                    if (deleted.Count > 0)
                    {
                        // The ?? loads the image only once.
                        imageDeletedViews = imageDeletedViews ?? Utilities.ImageUtils.BitmapToImageSource(BrinoNo.Revit.SmartViews.Properties.Resources.Delete64);
                    }
                }
                finally
                {
                    // A cancel rolls back the current element and clears the report text, but the
                    // report is rebuilt below if an earlier element already set the image.
                    if (Ac.ProgressBar.Progress.WasTerminatedByUser)
                    {
                        transaction.RollBack();
                        reportMessage = null;
                    }
                    else
                    {
                        TransactionStatus transactionStatus = transaction.Commit();
                        // A commit that ends rolled back clears the image, so no report is built
                        // unless a later element deletes views again.
                        if (transactionStatus == TransactionStatus.RolledBack)
                        {
                            imageDeletedViews = null;
                        }
                    }
                    // Runs in the finally of every iteration, whenever the bar is still shown.
                    if (Ac.ProgressBar.Progress.IsShown)
                    {
                        Ac.ProgressBar.Progress.Hide(true);
                    }
                }
            }
            if (imageDeletedViews is not null)
            {
                // The report lists the ids of all selected elements, including any skipped after a
                // cancel.
                reportMessage = string.Join(", ", elements.Select(x => x.Id));
                reportMessage = string.Format(Ac.Mui.Localization.GetString("ViewsDeletedReport"), reportMessage) + System.Environment.NewLine;
                if (reportMessageForDependents is not null && elements.Count == 1)
                {
                    reportMessage += reportMessageForDependents;
                }
            }

            if (!string.IsNullOrEmpty(reportMessage))
            {
                string messageTitle = Ac.Mui.Localization.GetString("ViewsGenerateReportTitle");
                System.Windows.Media.Imaging.BitmapImage icon = null;
                // The dialog icon depends on which application domain configuration is active.
                if (AppDomainUtils.ConfigAppDomain.IsSmartDocumentation())
                {
                    var resourceStringPath = new Uri($"pack://application:,,,/BrinoNo.Revit.WPFStyles;component/Images/docx16.png", UriKind.RelativeOrAbsolute);
                    icon = new System.Windows.Media.Imaging.BitmapImage(resourceStringPath);
                }
                else
                {
                    icon = ImageUtils.ToBitmapImage(BrinoNo.Revit.SmartViews.Properties.Resources.SmartViews16);
                }
                new MessageDialogService().ShowOkDialogWithImage(messageTitle, reportMessage, MessageDialogResult.Result02, imageDeletedViews, icon);
            }
            return res;
        }
    }
}
