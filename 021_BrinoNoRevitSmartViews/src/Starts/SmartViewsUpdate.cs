/*
 * Rebuilds the smart views of elements that already carry stored smart-view data. Start lets the
 * user pick elements whose stored configuration name is set. For each one it reads the stored view
 * and element ids, resolves a configuration, and deletes the views that no longer qualify. It then
 * reapplies crop, visibility, isolation and naming to the rest, recreates views through the
 * makeshift assembly updater, writes the ids back, and adds dimensions and tags. All of this runs
 * in one transaction group, with one transaction that is committed and restarted for each element.
 * A constructor flag switches every helper between single-element mode and stack mode.
 */
#region Namespaces
using Ac.Mui;
using Ac.ProgressBar;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using BrinoNo.CollectionExtensions;
using BrinoNo.CommonControls.UI.DialogService;
using BrinoNo.Common.ValueProviders.Implementations;

using BrinoNo.ElementUtils;
using BrinoNo.Geometry.UtilsAc;

using BrinoNo.Repository;

using BrinoNo.Utilities;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.FramingExtensions4D.Classes.Views.SmartViews;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Providers;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using BrinoNo.Revit.SmartTags;
using BrinoNo.Revit.FramingExtensions4D.Classes.Dimensions;
using BrinoNo.Revit.FramingExtensions4D.Enums;
using BrinoNo.Revit.FramingExtensions4D.Forms.Dialog;
using BrinoNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using BrinoNo.Revit.FramingExtensions4D.Forms.tests.CropShaper;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.FramingExtensions4D;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using BrinoNo.Revit.SmartViews.Mark;
using BrinoNo.Revit.FramingExtensions4D.Forms.Views;
using BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using BrinoNo.Revit.SmartViews.Properties;
using BrinoNo.Revit.SmartTags.Tag;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using BrinoNo.Revit.FramingDimensioning.DataAccess.Repositories;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using BrinoNo.Revit.FramingExtensions4D.Models;
using BrinoNo.Revit.FramingExtensions4D.Enums.Types;
using BrinoNo.Revit.FramingExtensions4D.Frame.Layers;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingDimensioning.Common.Factories;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Factories;
using BrinoNo.Utilities.AppDomainUtils;

#endregion

namespace BrinoNo.Revit.SmartViews.Starts
{
    /// <summary>
    /// Command entry whose Start method does the whole update; the nested filters decide what the
    /// user may pick.
    /// </summary>
    public class SmartViewsUpdate : ICommandStart
    {
        /// <summary>
        /// Fixed at construction and read by every helper, so a single instance never mixes
        /// single-element and stack behavior.
        /// </summary>
        private bool _useForStackElements = false;
        /// <summary>
        /// Picking filter that tests membership by element id in a list, or the inverse when built
        /// with inTheList set to false.
        /// </summary>
        public class SViewsStackMainVectorElementSelectionFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
        {
            /// <summary>
            /// The caller's list is kept by reference, not copied, so AddElement also grows the
            /// list the caller holds.
            /// </summary>
            private List<Element> availableElements;
            private bool _filterInTheList = true;
            public SViewsStackMainVectorElementSelectionFilter(List<Element> elements, bool inTheList = true)
            {
                availableElements = elements;
                _filterInTheList = inTheList;
            }

            public void AddElement(Element e)
            {
                availableElements.Add(e);
            }

            public bool AllowElement(Element elem)
            {
                var res = availableElements.Any(x => x.Id == elem.Id);
                // The & operator binds tighter than ||, so an element passes when "wanted in list"
                // equals "found in list". For example, with inTheList false, an element whose id
                // is in the list is rejected.
                if (_filterInTheList & res || (!_filterInTheList & !res))
                    return true;
                else
                    return false;
            }

            /// <summary>
            /// Returning false means no sub-element references such as faces or edges can be
            /// picked.
            /// </summary>
            public bool AllowReference(Reference reference, XYZ position)
            {
                return false;
            }
        }



        /// <summary>
        /// only for selection
        /// </summary>
        public class SmartViewsUpdateSelectionFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
        {
            /// <summary>
            /// Reads the smart-views configuration name stored on a candidate element; when null,
            /// the stored-data test is skipped.
            /// </summary>
            private SmartViewElementDataPerisistance _elementDataPerisistance;
            /// <summary>
            /// When true, the stored-name test is inverted to admit only elements that have no
            /// configuration yet.
            /// </summary>
            private bool useForCreation = false;

            public SmartViewsUpdateSelectionFilter(SmartViewElementDataPerisistance elementDataPerisistance, bool creation = false)
            {
                _elementDataPerisistance = elementDataPerisistance;
                useForCreation = creation;
            }

            public bool AllowElement(Element element)
            {
                if (element != null)
                {
                    if (element.Category == null)
                        return false;
                    // Elements in these four categories are rejected before any stored data is
                    // read.
                    if (element.Category.Id.IntegerValue == -2000279 ||
                        element.Category.Id.IntegerValue == -2000240 ||
                        element.Category.Id.IntegerValue == -2000267 ||
                        element.Category.Id.IntegerValue == -2000301)
                        return false;
                    // If reading the stored name throws, the catch falls through to the final
                    // return false, so such elements cannot be picked.
                    try
                    {
                        // Without a persistence object, every element with a category outside the
                        // excluded set is allowed.
                        if (_elementDataPerisistance == null)
                            return true;
                        // Creation admits elements with no stored name; update admits only those
                        // with one.
                        if (useForCreation)
                            return string.IsNullOrEmpty(_elementDataPerisistance.GetSmartViewsConfigName(element));
                        else
                            return !string.IsNullOrEmpty(_elementDataPerisistance.GetSmartViewsConfigName(element));
                    }
                    catch
                    {
                    }
                }

                return false;
            }


            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }


        public SmartViewsUpdate(bool useForStackElements = false)
        {
            _useForStackElements = useForStackElements;
        }

        /// <summary>
        /// Returns Cancelled when nothing is selected or a configuration pick is cancelled, and
        /// Succeeded otherwise; an exception is rethrown after everything is rolled back.
        /// </summary>
        public Result Start(UIApplication _uiApp)
        {
            var _result = Result.Succeeded;

            // Built with the stack flag, so the same object reads and writes either stack data or
            // single-element data.
            var elementDataPerisistance = new SmartViewElementDataPerisistance(_useForStackElements);

            // The default manager is the fallback configuration. The loop overwrites conf with
            // each element's stored configuration, and that value carries over to later elements
            // whose stored name is blank.
            var conf = SmartViewsSetupRepository.GetDefaultSmartViewsWorkShopmanager(_uiApp.ActiveUIDocument.Document);
            var svRepo = SmartViewsSetupRepository.GetRepository(_uiApp.ActiveUIDocument.Document);

            // An empty or null selection returns before the group is started, so there is nothing
            // to roll back.
            List<Element> selected = SmartViewsGenerate.SelectElementsForSmartViews(elementDataPerisistance, _uiApp.ActiveUIDocument);
            if (selected == null || selected.Count == 0)
                return Result.Cancelled;

            // The group is started before the transaction, so every per-element commit stays
            // inside it and a group rollback can still undo all of them.
            var tg = new TransactionGroup(_uiApp.ActiveUIDocument.Document);
            tg.Start();

            Transaction transaction = new Transaction(_uiApp.ActiveUIDocument.Document, Localization.GetString("cSmartViewsUpdate"));

            var createdSmartViewsText = "";
            var fs = new MessageDialogService();
            // Resolved once and reused for every element's dimension creation.
            var pathDimensionsFile = SmartViewsGenerate.GetSmartDimensionsAppSettingsPath(true);
            ImageSource msgImageSource = null;
            // Set only by the catch block and read in finally to choose between rollback and
            // commit.
            bool failed = false;
            try
            {
                // Reset here and again in finally, so neither a value left by earlier work nor one
                // left by an exception carries into or out of this run.
                GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.Undefined;

                var progress_messageFormat = Localization.GetString("MessageProgressBarUpdate");

                transaction.Start();

                // Declared outside the loop, so after the loop it holds the last element's views,
                // which the report lists when one element was selected.
                List<View> views = null;
                var taggingConfigs = TaggingRepository.GetTaggingConfigs();

                foreach (var el in selected)
                {
                    // The position shown is 1-based. For the third of five elements, the message
                    // is formatted with "3" and 5.
                    var progress = string.Format(progress_messageFormat, (selected.IndexOf(el) + 1).ToString(), selected.Count);
                    Ac.ProgressBar.Progress.SetStatus(progress);


                    // The order of the returned ids matters: SetElementsToDimension treats the
                    // last non-view id as the stack host.
                    var viewElementIds = elementDataPerisistance.RetrieveDataFromElement(el);
                    var elSmartViewConfigName = elementDataPerisistance.GetSmartViewsConfigName(el);
                    string stackViewName = null;
                    // In stack mode this splits a stored "stack\config" value into its two names;
                    // otherwise both values stay as they are.
                    SetStackViewAndConfigNames(ref elSmartViewConfigName, ref stackViewName);


                    // A blank name keeps whatever conf already holds, either the default or the
                    // previous element's configuration.
                    if (!string.IsNullOrWhiteSpace(elSmartViewConfigName))
                    {
                        //if is stored in element get it, if not get it from selection
                        var tmpConf = svRepo.GetConfiguration(elSmartViewConfigName);
                        if (tmpConf != null)
                        {
                            conf = tmpConf;
                        }
                        else
                        {
                            // The stored name is not in the repository, so the user picks a
                            // configuration, starting from the current one; null means the pick
                            // was cancelled.
                            conf = SmartViewsGenerate.PickConfiguration(conf, svRepo);
                            if (conf == null)
                                return Result.Cancelled;
                        }
                    }


                    var message = SetProgresBarTitle(el, stackViewName);

                    // Cancel is checked before the next element's progress is shown. The break
                    // leads to finally, which sees WasTerminatedByUser and rolls everything back.
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        break;
                    Progress.Show(message, false);
                    Progress.ShowCancelButton();


                    // A fresh list for each element, filled from the stored ids by
                    // SetElementsToDimension.
                    views = new List<View>();

                    FramingHost framingHostAndVectors = null;
                    var elementsToDimension = new List<Element>();

                    FramingHost framingHost = new FramingHost(el);
                    // Main vectors are set on the host before its elements and views are derived.
                    SmartViewsGenerate.SetSmartViewElementMainVectors(framingHost, _uiApp.ActiveUIDocument.Document);

                    // Single mode starts the list with the host element itself; stack mode starts
                    // it empty, and the stored ids fill it next.
                    elementsToDimension = SetupElementsToDimension(framingHost, viewElementIds);

                    // Views from the stored ids go into views and other elements into
                    // elementsToDimension; the returned host is the last stored non-view element,
                    // or null.
                    framingHostAndVectors = SetElementsToDimension(_uiApp, views, viewElementIds, framingHostAndVectors, elementsToDimension);

                    SmartViewsWorkShopmanager useConfig = conf;//default

                    #region CreateSmartViews
                    #region GetIds And Elements
                    var SmartViewsConfig = useConfig.SmartViewsConfig;

                    Dictionary<FrameLayerType, List<TotalFrame>> smartViewFrameFaces =
                        new Dictionary<FrameLayerType, List<TotalFrame>>();

                    // Walking backwards lets RemoveAt drop a view without shifting the indices
                    // still to be visited.
                    for (int i = views.Count - 1; i >= 0; i--)
                    {
                        // The persisted config comes from data stored on the view; vConfig is the
                        // configuration item matched to the same view.
                        SmartViewConfigItem persistedConfig = SmartViewInfo<SmartViewConfigItem>.GetPersisted(views[i])?
                            .SmartViewConfigItem;
                        SmartViewConfigItem vConfig = useConfig.SmartViewsConfig.AssemblyViewConfigItems.FirstOrDefault(x =>
                            UniqueComparer.IsEqual(x, views[i]));
                        // A view is kept only when it matches an item that creates a free view
                        // with the default rotation type, with sloped-element rotation off in both
                        // the item and the persisted data, and it is not a callout. Every other
                        // view is deleted from the document and dropped from the list.
                        if (!(vConfig != null && vConfig.CreateFreeView &&
                             vConfig.ViewSectionRotationType == default(ViewSectionRotation) &&
                             vConfig.RotateSlopedElements == false &&
                             persistedConfig.RotateSlopedElements == false) ||
                            views[i].IsViewCallout())
                        {
                            DocumentUtils.DeleteElement(views[i]);
                            views.RemoveAt(i);
                            continue;
                        }

                        // Existing dimension groups stored on the view are removed through a
                        // repository bound to that view and keyed by ID.
                        if (vConfig.DimensioningTemplate != null && vConfig.DimensioningTemplate.DimensioningGUID.GUID == "-1")
                        {
                            var dimGroupRepository =
                                new DimensionGroupEntityRepository(new QuickProvider<Element>(views[i]),
                                    new DimensionSchemaProvider(
                                        new SchemaFactory("DimensionRepository")),
                                    x => x.ID);
                            FramingAssemblyDimensionManager<View>.DeleteDimensions(views[i], dimGroupRepository);
                        }
                        if (vConfig.TagOtherCategories == false)
                        {
                            var taggingConfiguration = taggingConfigs.FirstOrDefault(x => x.ID.ToString() == vConfig.TaggingTemplate.TaggingGUID.GUID);
                            var toDeleteTags = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document, views[i].Id)
                            .OfCategory((BuiltInCategory)(-2005024)).Where(x => x is IndependentTag).Select(x => x.Id).ToList();
                        }
                    }

                    // The section-box size, position and rotation update runs only in
                    // single-element mode.
                    if (!_useForStackElements)
                        DetailViewMakeshiftAssemblyUpdater.UpdateSmartViewSectionBoxSizePositionAndRotation(views, conf, useConfig.SmartViewsConfig, framingHost);

                    // The whole foreach below is the body of this if.
                    if(SmartViewsConfig != null && framingHost!=null)
                    foreach (var v in views)
                    {
                        // Any failure in the visibility steps is swallowed, so naming and crop
                        // handling still run for this view.
                        try
                        {
                            var crpVisibleParam = v.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE);
                            var paramError = ParameterUtilsAc.SetParameterValue(crpVisibleParam, SmartViewsConfig.CropRegionVisible);

                            crpVisibleParam = v.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE);
                            paramError = ParameterUtilsAc.SetParameterValue(crpVisibleParam, SmartViewsConfig.CropRegionVisible);

                            //if it was hidden
                            var collector = new FilteredElementCollector(v.Document);
                            ElementMulticategoryFilter modelCategoriesMultiFilter = FilteredElementCollectorUtils.ModelCategoriesMultiFilter(v.Document);

                            // Every model-category element hidden in the view is unhidden, so
                            // isolation starts from a view with nothing hidden.
                            var collection = collector.WherePasses(modelCategoriesMultiFilter).Where(x => x.IsHidden(v));
                            if (collection != null && collection.Count() > 0)
                                v.UnhideElements(collection.Select(x => x.Id).ToArray());

                            IsolateElementLogic.DoIsolationLogic(v, SmartViewsConfig, elementsToDimension);
                        }
                        catch
                        {
                        }

                        if (v != null)
                        {
                            var viewType = AssemblyViewConfigItem.GetViewType(v);
                            // 3D section views skip renaming and crop copying.
                            if (viewType == RevitAssemblyViewType.Section3D)
                                continue;//section box socket

                            var viewConfig = SmartViewsConfig.GetViewConfigItem(v);
                            if (viewConfig != null)
                            {
                                // Detail views are renamed from the name settings, the host
                                // element and the stack name.
                                if (viewConfig.IsCreateViewOrCreateFreeView(WorkshopViewType.DetailView))
                                {
                                    var detailViewMakeshiftAssemblyUpdater = new DetailViewMakeshiftAssemblyUpdater(_uiApp.ActiveUIDocument, null, null);
                                    detailViewMakeshiftAssemblyUpdater.SetViewNameWithTryCounter(SmartViewsConfig.DetailViewNameSettings,
                                        framingHost.DirectFrameHost, viewConfig, v, stackViewName);

                                }

                                // The crop box is changed on a local object and then assigned
                                // back; the assignment is what applies the change to the view.
                                var cropBox = v.CropBox;
                                DetailViewMakeshiftAssemblyUpdater.CopyCropSettingsFrom(framingHost, viewConfig, cropBox);

                                v.CropBox = cropBox; // update the cropBox of the view
                            }
                        }
                    }
                    #endregion

                    // In stack mode there is one host per stack element, with vectors set on the
                    // stack host; in single mode the host itself is the only entry.
                    var framingHosts = SetViewElements(_uiApp, framingHost, framingHostAndVectors, elementsToDimension);

                    // Tags of the "SmartViewTags" group are deleted before the views are rebuilt,
                    // so tagging later starts without them.
                    foreach (var view in views)
                    {
                        var existingTags = ViewTags.GetViewTags(view, "SmartViewTags");
                        existingTags.DeleteTags(_uiApp.ActiveUIDocument.Document);
                    }


                    var detailViewMakeshiftAssemblyUpdater1 = new DetailViewMakeshiftAssemblyUpdater(_uiApp.ActiveUIDocument, null, null);
                    // The views are passed by ref, so the list used for dimensioning and tagging
                    // below is the one this call leaves behind.
                    detailViewMakeshiftAssemblyUpdater1
                       .CreateSmartViews(ref views, SmartViewsConfig,
                           framingHosts, smartViewFrameFaces, _useForStackElements, stackViewName,
                            framingHostAndVectors, transaction);

                    
                    // foreach evaluated the original selection once, so the loop continues over
                    // it. Later uses of selected, such as the report, see the distinct stack
                    // elements returned in stack mode.
                    selected = StoreViewsData(ref elementDataPerisistance, conf, selected, views, el, stackViewName, framingHostAndVectors, elementsToDimension);

                    // Makes view creation and the stored data permanent inside the group, then
                    // reopens the transaction for dimensioning, tagging and the next element; a
                    // group rollback still undoes both.
                    transaction.Commit();
                    transaction.Start();
                    #endregion



                    // skip is empty, so each Except(skip) keeps every view.
                    var skip = new List<View>();
                    var dimensionParameterProvider =
                        SmartDimensionsAvailableParametersProvider.Create(_uiApp.ActiveUIDocument.Document);
                    // conf.SmartViewsConfig is the same object as SmartViewsConfig here, because
                    // useConfig was taken from conf.
                    new FramingAssemblyDimensionManager<View>(_uiApp.ActiveUIDocument,
                       views.Except(skip).ToList(), elementsToDimension, conf.SmartViewsConfig, dimensionParameterProvider).CreateDimensions(pathDimensionsFile);


                    // Each isolated element is also dimensioned in each view; three views and two
                    // elements make six calls.
                    if (SmartViewsConfig.DimensionIsolatedElement)
                    {
                        foreach (var view in views.Except(skip))
                        {
                            foreach (var elementToDimension in elementsToDimension)
                            {
                                SmartViewsGenerate.DimensionElementStart(_uiApp, elementToDimension, view);
                            }
                        }
                    }

                    new SmartTagsCreator()
                        .InitializeCreation(views.Except(skip).ToList(), SmartViewsConfig, transaction, _uiApp.ActiveUIDocument);

                    // The image doubles as the flag for the report below; it is never reset, so
                    // the report appears once any element produced views.
                    if (views.Count > 0)
                    {
                        msgImageSource = ImageUtils.BitmapToImageSource(Resources.Done64);
                    }
                }

                if (msgImageSource != null)
                {
                    // Ids are joined with ", ", giving for example "101, 205", and placed into the
                    // localized report text.
                    createdSmartViewsText = string.Join(", ", selected.Select(x => x.Id));
                    createdSmartViewsText = string.Format(Localization.GetString("ViewsGenerateReport"),
                    createdSmartViewsText) + Environment.NewLine;

                    // View names are listed one per line only when exactly one element was
                    // selected.
                    if (views != null && selected.Count == 1)
                        createdSmartViewsText += string.Concat(views.Select(x => x.Name + Environment.NewLine));
                }
            }
            catch
            {
                // The flag makes finally roll back, and the rethrow passes the exception on to the
                // caller.
                failed = true;
                throw;
            }
            finally
            {
                GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.Undefined;

                // After a user cancel or an exception, both the open transaction and the whole
                // group are rolled back, and the report is cleared so no dialog is shown.
                // Otherwise everything is committed as a single undo step.
                if (failed || Progress.WasTerminatedByUser)
                {
                    // An exception can occur before transaction.Start, so the status is checked
                    // before each rollback.
                    if (transaction.GetStatus() == TransactionStatus.Started)
                        transaction.RollBack();
                    if (tg.GetStatus() == TransactionStatus.Started)
                        tg.RollBack();
                    createdSmartViewsText = null;
                }
                else
                {
                    // Commits the last element's transaction, which was restarted after its
                    // view-creation commit.
                    transaction.Commit();

                    tg.Commit();
                }
                // Hides the progress window on every path, including cancel and exception.
                if (Progress.IsShown) Progress.Hide(true);
            }

            if (!string.IsNullOrEmpty(createdSmartViewsText))
            {
                var title = Localization.GetString("ViewsGenerateReportTitle");

                BitmapImage isImage = null;
                // The dialog icon depends on which application domain is running.
                if (ConfigAppDomain.IsSmartDocumentation())
                {
                    isImage = new BitmapImage(new Uri("pack://application:,,,/BrinoNo.Revit.WPFStyles;component/Images/docx16.png", UriKind.RelativeOrAbsolute));
                }
                else
                {
                    isImage = ImageUtils.ToBitmapImage(Resources.SmartViews16);
                }
                fs.ShowOkDialogWithImage(title, createdSmartViewsText, MessageDialogResult.Selected, msgImageSource, isImage);
            }


            // _result is never changed, so reaching this line means Succeeded.
            return _result;
        }

        /// <summary>
        /// Builds the hosts handed to view creation; in stack mode it also sets main vectors on the
        /// stack host.
        /// </summary>
        private List<FramingHost> SetViewElements(UIApplication _uiApp, FramingHost framingHost, FramingHost framingHostAndVectors, List<Element> elementsToDimension)
        {
            List<FramingHost> framingHosts;
            if (_useForStackElements)
            {
                framingHosts = elementsToDimension.Select(x => new FramingHost(x)).ToList();
                SmartViewsGenerate.SetSmartViewElementMainVectors(framingHostAndVectors, _uiApp.ActiveUIDocument.Document);
            }
            else
                framingHosts = new List<FramingHost>() { framingHost };
            return framingHosts;
        }

        /// <summary>
        /// Example: for stored ids [v1, v2, e1, e2, h], views gets v1 and v2, elementsToDimension
        /// gets e1 and e2, and h becomes the returned host. Ids missing from the document are
        /// skipped. If the last id is a view, the passed-in host is returned unchanged. In single
        /// mode, extra elements are appended after the host element.
        /// </summary>
        private static FramingHost SetElementsToDimension(UIApplication _uiApp, List<View> views, IList<ElementId> viewElementIds, FramingHost stackViewHostFv, List<Element> elementsToDimension)
        {
            for (int i = 0; i < viewElementIds.Count; i++)
            {
                var id = viewElementIds[i];
                var element = _uiApp.ActiveUIDocument.Document.GetElement(id);
                var viewFound = element as View;
                if (viewFound != null)
                {
                    views.Add(viewFound);
                    continue;
                }

                if (element != null)
                {
                    if (i == viewElementIds.Count - 1)
                    {
                        stackViewHostFv = new FramingHost(element);
                    }
                    else
                        elementsToDimension.Add(element);
                }
            }

            return stackViewHostFv;
        }

        /// <summary>
        /// Stack mode returns an empty list sized for every stored id but one; for five ids the
        /// capacity is four.
        /// </summary>
        private List<Element> SetupElementsToDimension(FramingHost framingHost, IList<ElementId> viewElementIds)
        {
            List<Element> elementsToDimension = new List<Element> { framingHost.DirectFrameHost };
            if (_useForStackElements)
                elementsToDimension = new List<Element>(viewElementIds.Count - 1);
            return elementsToDimension;
        }



        private List<Element> StoreViewsData(ref SmartViewElementDataPerisistance elementDataPerisistance, SmartViewsWorkShopmanager conf,
            List<Element> selected, List<View> views, Element el, string stackViewName, FramingHost stackViewHostFv, List<Element> elementsToDimension)
        {
            if (_useForStackElements)
            {

                // Each stack element gets the full id list, the views followed by all stack
                // elements, together with the configuration name, the stack name and the stack
                // host's id. The selection is then replaced by those elements, with duplicate ids
                // removed.
                var viewIds = views.Select(x => x.Id).ToList();
                viewIds.AddRange(elementsToDimension.Select(x => x.Id));
                foreach (var e in elementsToDimension)
                    elementDataPerisistance.AddViewIdsSchemaToElement(e, viewIds, conf.ConfigurationName, stackViewName, stackViewHostFv.DirectFrameHost.Id);
                selected = elementsToDimension.DistinctByExt(x => x.Id).ToList();
            }
            else
            {
                // In single mode only the selected element gets its view ids and configuration
                // name.
                elementDataPerisistance.AddViewIdsSchemaToElement(el, views.Select(x => x.Id).ToList(), conf.ConfigurationName);
            }

            return selected;
        }

        /// <summary>
        /// The title shows the stack name in stack mode and the element's mark otherwise.
        /// </summary>
        private string SetProgresBarTitle(Element el, string stackViewName)
        {
            string message;
            if (_useForStackElements)
            {
                message = string.Format(Localization.GetString("StackViewsCreatingViewsMessageProgressBar"),
                    stackViewName);
            }
            else
                message = string.Format(Localization.GetString("MessageProgressBar"), ParameterUtilsAc.GetMark(el));

            return message;
        }

        /// <summary>
        /// Splits at the first backslash: "Stack A\Config1" gives stack "Stack A" and config
        /// "Config1", and "A\B\C" gives "A" and "B\C". Without a backslash the config name is kept
        /// and the stack name stays null.
        /// </summary>
        private void SetStackViewAndConfigNames(ref string elSmartViewConfigName, ref string stackViewName)
        {
            if (_useForStackElements)
            {
                if (elSmartViewConfigName.Contains('\\'))
                {
                    stackViewName = elSmartViewConfigName.Split(new char[] { '\\' }).FirstOrDefault();

                    elSmartViewConfigName = elSmartViewConfigName.Substring(elSmartViewConfigName.IndexOf('\\') + 1);
                }
            }
        }

        /// <summary>
        /// In stack mode the list is reduced to its first element, or to a single null entry if it
        /// was empty.
        /// </summary>
        private List<Element> SingleElemSelectionForStackViews(List<Element> selected)
        {
            if (_useForStackElements)
            {
                selected = new List<Element>() { selected.FirstOrDefault() };
            }

            return selected;
        }

    }
}
