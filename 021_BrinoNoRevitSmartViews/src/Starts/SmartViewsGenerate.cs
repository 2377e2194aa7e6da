/*
 * Runs a Revit command that creates smart detail views, dimensions and tags for framing elements
 * the user selects, under a configuration the user picks. Start drives the flow: it gets the
 * selection, asks for a configuration, computes frame vectors for each host and, in stack mode,
 * gets a view name and a direction element. It then calls both creation methods, and each of them
 * acts only in its own mode, set once by the constructor flag. One transaction is committed and
 * restarted many times inside a transaction group, so a failure or a user cancel rolls back every
 * step before the result report is shown. The static stack view name survives between runs and is
 * used to suggest the next numbered name.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Ac.Mui;
using BrinoNo.CommonControls.UI.DialogService;
using BrinoNo.ElementUtils;
using BrinoNo.ElementUtils.GeometryUtils;
using BrinoNo.Utilities;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Profile;
using BrinoNo.Revit.FramingExtensions4D.Frame.Layers;
using BrinoNo.Revit.SmartViews.Mark;

namespace BrinoNo.Revit.SmartViews.Starts
{             
    /// <summary>
    /// Command entry. One instance serves either stack mode, where all selected elements share one
    /// set of views, or per element mode, where each element gets its own set.
    /// </summary>
    public class SmartViewsGenerate : BrinoNo.Revit.FramingDimensioning.Plugin.Starts.ICommandStart
    {
        /// <summary>
        /// Filters the current Revit selection first. The user is prompted only when that yields
        /// nothing: one element at a time when the persistence argument is null, otherwise a single
        /// pick. A cancelled pick leaves the list empty, which Start treats as a cancel.
        /// </summary>
        public static List<Element> SelectElementsForSmartViews(SmartViewElementDataPerisistance sViewsElDataPerisistance, UIDocument uiDoc, bool creation = false)
        {
            var ret = new List<Element>();

            var elFilter = new SmartViewsUpdate.SmartViewsUpdateSelectionFilter(sViewsElDataPerisistance, creation);
            ret = SelectionUtils.GetElementsFromSelection(uiDoc, elFilter);

            if (ret.Count == 0)
            {
                // Start passes null here in stack mode, so stack mode always gets the one-by-one
                // picker that can collect several elements.
                if (sViewsElDataPerisistance == null)
                {
                    // Built with the still-empty result list and false, while the direction pick
                    // later builds the same filter type from the selection and true.
                    var elFilterDir = new SmartViewsUpdate.SViewsStackMainVectorElementSelectionFilter(ret, false);

                    string statustMessage = Localization.GetString("StackViewsElementSelectionMsg");
                    var elementsFromPicked = new BrinoNo.Revit.FramingDimensioning.BusinessLogic.Service.ElementPicker(uiDoc, elFilterDir).SelectByOne();
                    if (elementsFromPicked != null && elementsFromPicked.Any())
                    {
                        ret = elementsFromPicked.ToList();
                    }

                }
                else
                {
                    var pickedEl = new BrinoNo.Revit.FramingDimensioning.BusinessLogic.Service.ElementPicker(uiDoc, elFilter).PickElement();
                    if (pickedEl != null) ret.Add(pickedEl);
                }
            }

            

            // Sorting by level and id fixes the order of the hosts, which NonStackViewCreation
            // follows for its progress numbering and IgnoreIdentical for its backward walk.
            if (ret.Count > 1)
                ret = BrinoNo.Revit.FramingExtensions4D.Classes.Selection.SortUtilities.SortByLevelAndId(ret);


            // The Revit selection is cleared on every path that reaches here, including when
            // nothing was picked.
            SelectionUtils.ClearSelection(uiDoc);

            return ret;
        }

        /// <summary>
        /// A path set explicitly in the app-domain config is used as it is. Otherwise the common
        /// tool folder, or the configured root when that is set, is joined with the configs folder
        /// name. With the flag on, the prefix constant is appended as one more path segment, giving
        /// Combine(base, CONF_PREFIX).
        /// </summary>
        public static string GetSmartDimensionsAppSettingsPath(bool addPrefixMetricImperial = true)
        {
            string path = AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_ConfigsSmartViewsDimensioningRulePath", "");
            if (string.IsNullOrWhiteSpace(path))
            {
                path = BrinoNo.Revit.FramingExtensions4D.Classes.Utils.ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder();
                // The computed common folder is passed as the fallback value, so the root setting
                // only replaces it when present.
                path = AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_ConfigsRootPath", path);
                path = System.IO.Path.Combine(path, BrinoNo.Revit.FramingExtensions4D.GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME);
            }

            if (addPrefixMetricImperial)
            {
                path = System.IO.Path.Combine(path, BrinoNo.Revit.FramingExtensions4D.GLOBAL_PARAMETERS.CONF_PREFIX);
            }

            return path;
        }

        /// <summary>
        /// Static, so it keeps its value across command runs in the same process. It is written
        /// only after the user confirms a stack view name and read to suggest the next one.
        /// </summary>
        internal static string _useForStackElementsViewName = "";
        /// <summary>
        /// Does nothing and returns Succeeded outside stack mode. In stack mode it asks for a view
        /// name and then one element whose frame vectors give the stack views their direction, and
        /// returns Cancelled if either prompt is cancelled. It replaces the caller's persistence
        /// object through ref.
        /// </summary>
        private Result StackViewsFvElementSelection(ref SmartViewElementDataPerisistance elementDataPerisistance, UIApplication uiApp, List<Element> selected, ref FramingHost stackViewHostFv)
        {
            if (_useForStackElements)
            {
                elementDataPerisistance = new SmartViewElementDataPerisistance(_useForStackElements, false);

                string name = ShowStackViewNamePickupWindow();
                if (!string.IsNullOrEmpty(name))
                {
                    _useForStackElementsViewName = name;
                }
                else
                {
                    return Result.Cancelled;
                }

                // Gets the already selected elements, so the picker can take them into account
                // when judging the direction element.
                var elFilterDir = new SmartViewsUpdate.SViewsStackMainVectorElementSelectionFilter(selected, true);

                string statustMessage = Localization.GetString("StackViewsDirectionElementSelectionMsg");
                var el = new BrinoNo.Revit.FramingDimensioning.BusinessLogic.Service.ElementPicker(uiApp.ActiveUIDocument, elFilterDir).PickElementWithStatusPromptMessage(statustMessage);
                if (el == null)
                {
                    return Result.Cancelled;
                }

                // The direction host goes through the same vector computation as the selected
                // hosts, so its Fv is ready for CreateSmartViews.
                stackViewHostFv = new FramingHost(el);
                SetSmartViewElementMainVectors(stackViewHostFv, uiApp.ActiveUIDocument.Document);

            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Fixed for the instance's lifetime and checked by every mode-dependent method.
        /// </summary>
        private bool _useForStackElements = false;
        public SmartViewsGenerate(bool useForStackElements = false)
        {
            _useForStackElements = useForStackElements;
        }

        /// <summary>
        /// Returns Cancelled when selection, configuration, name or direction prompts are
        /// cancelled, and Succeeded otherwise. Exceptions from the creation phase propagate after
        /// the rollback.
        /// </summary>
        public Result Start(UIApplication uiApp)
        {
            var ret = Result.Succeeded;

            // The (false, false) instance serves per element mode. Stack mode swaps it in
            // StackViewsFvElementSelection.
            var elementDataPerisistance = new SmartViewElementDataPerisistance(false, false);


            // The stored default configuration only serves as the preselected entry in the picker
            // dialog.
            var conf = SmartViewsSetupRepository.GetDefaultSmartViewsWorkShopmanager(uiApp.ActiveUIDocument.Document);

            var messageService = new MessageDialogService();

            // Computed once with the prefix and handed to both dimension managers.
            var smartDimensionsAppSettingsPath = GetSmartDimensionsAppSettingsPath();


            // The creation flag true is passed into the selection filter; in stack mode the null
            // persistence forces the multi-pick fallback.
            List<Element> selected =
                SelectElementsForSmartViews((_useForStackElements ? null : elementDataPerisistance), uiApp.ActiveUIDocument, true);
            // Leaves before any transaction exists, so a cancel here changes nothing in the
            // document.
            if (selected == null || selected.Count == 0)
            {
                return Result.Cancelled;
            }

            var _repo = SmartViewsSetupRepository.GetRepository(uiApp.ActiveUIDocument.Document);
            // The user's choice replaces the default; null means the dialog was cancelled or
            // failed.
            conf = PickConfiguration(conf, _repo);


            if (conf == null)
            {
                return Result.Cancelled;
            }

            // One host per selected element in the sorted order, with vectors computed before any
            // transaction is opened.
            var frameHosts =
                selected.Select(x => new FramingHost(x)).ToList();
            foreach (var host in frameHosts)
            {
                SetSmartViewElementMainVectors(host, uiApp.ActiveUIDocument.Document);
            }

            FramingHost stackViewHostFv = null;
            // Runs after the configuration choice so that cancelling the name or direction still
            // leaves the document untouched.
            ret = StackViewsFvElementSelection(ref elementDataPerisistance,uiApp, selected, ref stackViewHostFv);
            if (ret != Result.Succeeded)
            {
                return ret;
            }

            // The group wraps every commit made inside the creation methods, so rolling back the
            // group discards views that were already committed.
            var trGroup = new TransactionGroup(uiApp.ActiveUIDocument.Document);
            trGroup.Start();

            // The transaction carries the stack views caption in both modes.
            var tr = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("cSmartViewsForStackElements"));

            string message = "";
            ImageSource doneImg = null;
            bool failed = false;
            try
            {
                string progressBarContent = Localization.GetString("MessageProgressBarContent");
                tr.Start();

                // Set by whichever creation method runs. After per element creation it holds only
                // the views of the last processed host.
                List<View> allViewsOfHost = null;

                List<ElementId> elWithCreatedViewsForMessageDialog = new List<ElementId>();
                var sviewsConfig = conf.SmartViewsConfig;

                var fltFrames = new Dictionary<FrameLayerType, List<TotalFrame>>();

                // Both creation calls are made unconditionally; each returns at once unless the
                // mode flag matches it.
                StackViewsCreation(
                    uiApp,
                    elementDataPerisistance,
                    conf,
                    smartDimensionsAppSettingsPath,
                    selected,
                    frameHosts,
                    stackViewHostFv,
                    tr,
                    ref doneImg,
                    progressBarContent,
                    ref allViewsOfHost,
                    elWithCreatedViewsForMessageDialog,
                    sviewsConfig,
                    fltFrames);

            

                NonStackViewCreation(
                     uiApp,
                     elementDataPerisistance,
                     conf,
                     smartDimensionsAppSettingsPath,
                     frameHosts,
                     tr,
                     ref doneImg,
                     progressBarContent,
                     ref allViewsOfHost,
                     elWithCreatedViewsForMessageDialog,
                     sviewsConfig, fltFrames);


                // Example: views created for elements 101 and 205 give "101, 205" in the localized
                // report format, using the ids' string forms.
                if (elWithCreatedViewsForMessageDialog.Count > 0)
                {
                    message = string.Join(", ", elWithCreatedViewsForMessageDialog);
                    message = string.Format(Localization.GetString("ViewsGenerateReport"), message) + Environment.NewLine;
                    // View names are listed only when a single element received views, since only
                    // then does the list belong to exactly that element.
                    if (allViewsOfHost != null && elWithCreatedViewsForMessageDialog.Count == 1)
                    {
                        message +=string.Concat(allViewsOfHost.Select(x => x.Name+Environment.NewLine));
                    }
                }

                // Reached only when both creation steps finished without throwing. The chosen
                // configuration name becomes the repository default.
                var repo = SmartViewsSetupRepository.GetRepository(uiApp.ActiveUIDocument.Document);
                var repoDefault = repo.DefaultConfigInfo;
                repoDefault.ConfigurationName = conf.ConfigurationName;
                repoDefault.Persist();

            }
            catch
            {
                // The flag lets finally tell an exception from a normal exit; the exception itself
                // is rethrown unchanged.
                failed = true;
                throw;
            }
            finally
            {

                // A cancel through the progress bar or an exception discards everything and
                // suppresses the report.
                if (failed || Ac.ProgressBar.Progress.WasTerminatedByUser)
                {
                    // Statuses are checked because the creation methods commit and restart tr, so
                    // an exception can arrive while it is not started.
                    if (tr.GetStatus() == TransactionStatus.Started)
                        tr.RollBack();
                    if (trGroup.GetStatus() == TransactionStatus.Started)
                        trGroup.RollBack();

                    // Clearing the message suppresses the report after a cancel or failure.
                    message = null;
                }
                else
                {

                    // The inner transaction is committed before the group that contains it.
                    var status = tr.Commit();
                    status = trGroup.Commit();

                }
                // The progress bar is hidden on success, cancel and failure alike.
                if (Ac.ProgressBar.Progress.IsShown)
                {
                    Ac.ProgressBar.Progress.Hide(true);
                }


            }

            // Skipped after a rollback and when no element received views.
            if (!string.IsNullOrEmpty(message))
            {
                string msgTitle = Localization.GetString("ViewsGenerateReportTitle");
                BitmapImage imgPath = null;
                // The dialog icon depends on the app-domain setting; PickConfiguration and the
                // stack name dialog make the same choice.
                if (AppDomainUtils.ConfigAppDomain.IsSmartDocumentation())
                {
                    imgPath = new BitmapImage(new Uri("pack://application:,,,/BrinoNo.Revit.WPFStyles;component/Images/docx16.png", UriKind.RelativeOrAbsolute));
                }
                else
                {
                    imgPath = ImageUtils.ToBitmapImage(Properties.Resources.SmartViews16);
                }
                messageService.ShowOkDialogWithImage(msgTitle, message, MessageDialogResult.Success, doneImg, imgPath);
            }

            return ret;
        }

        /// <summary>
        /// Shows a modal list of the repository's configurations, preselecting the one whose name
        /// matches CurrentConfig. Returns the chosen item on OK, and null on cancel, on close or
        /// when any exception is thrown, because the catch swallows it. A null CurrentConfig with
        /// configurations present also ends in the catch.
        /// </summary>
        internal static SmartViewsWorkShopmanager PickConfiguration(SmartViewsWorkShopmanager CurrentConfig, SmartViewsSetupRepository smartViewsSetupRepository)
        {
            try
            {
                var view = new BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views.ConfigSelectionMainView();
             

                BitmapImage imgPath = null;
                if (AppDomainUtils.ConfigAppDomain.IsSmartDocumentation())
                {
                    imgPath = new BitmapImage(new Uri("pack://application:,,,/BrinoNo.Revit.WPFStyles;component/Images/docx16.png", UriKind.RelativeOrAbsolute));
                }
                else
                {
                    imgPath = ImageUtils.ToBitmapImage(BrinoNo.Revit.SmartViews.Properties.Resources.SmartViews16);
                }
                view.Icon = imgPath;
                var vm = new BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views.ConfigSelectionMainVM<Repository.Common.DeserializedObjectFromFile<SmartViewsWorkShopmanager>>(view);
                // With no name match the dialog opens with nothing preselected.
                vm.CurrentConfig = smartViewsSetupRepository.Configurations.FirstOrDefault(x=>x.Item.ConfigurationName == CurrentConfig.ConfigurationName);
                vm.AvailableConfigurations = smartViewsSetupRepository.Configurations;

                view.Title = Localization.GetString("SelectSmartViewsConfiguration");
                view.DataContext = vm;
                var res = view.ShowDialog();
                if (res.HasValue && res.Value)
                {
                    // The view model is read back from DataContext. The null-conditional chain
                    // returns null when OK was pressed with no configuration chosen.
                    var tempVM = view.DataContext as BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views.ConfigSelectionMainVM<Repository.Common.DeserializedObjectFromFile<SmartViewsWorkShopmanager>>;

                    return tempVM?.CurrentConfig?.Item;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Recomputes Fv only when ParentHost is null or the vectors or their normal are missing.
        /// The frame is built as (facing, axis, Z). When no branch below finds a direction, the
        /// frame is built from zero vectors.
        /// </summary>
        public static void SetSmartViewElementMainVectors(FramingHost framingHost, Document doc)
        {

            if (framingHost.ParentHost == null ||
                        framingHost.Fv == null ||
                        framingHost.Fv.Normal == null)
            {
                var el = framingHost.DirectFrameHost;

                var fv = XYZ.Zero;
                var axys = XYZ.Zero;

                // Reinforcement elements take their direction from their own normal, or else from
                // their host.
                if (el is Autodesk.Revit.DB.Structure.PathReinforcement ||
                    el is Autodesk.Revit.DB.Structure.AreaReinforcement ||
                    el is Autodesk.Revit.DB.Structure.FabricSheet ||
                    el is Autodesk.Revit.DB.Structure.Rebar||
                    el is Autodesk.Revit.DB.Structure.RebarInSystem)
                {

                    // Frame is (n, Z x n, Z). Example: n = (1,0,0) gives axis (0,1,0). A vertical
                    // normal is swapped for Y first, giving axis (-1,0,0).
                    var rebartInSystem = el as Autodesk.Revit.DB.Structure.RebarInSystem;
                    if (rebartInSystem != null)
                    {
                        var normal = rebartInSystem.Normal;
                        if (normal.IsAlmostEqualTo(XYZ.BasisZ) || normal.IsAlmostEqualTo(XYZ.BasisZ.Negate()))
                        {
                            normal = XYZ.BasisY;
                        }
                        framingHost.Fv = new FrameVectors(BrinoNo.GeometryAnalyzer.ValueObjects.FrameVectorBase.Create(normal, XYZ.BasisZ.CrossProduct(normal), XYZ.BasisZ));
                        return;
                    }

                    var rebart = el as Autodesk.Revit.DB.Structure.Rebar;
                    if (rebart != null)
                    {
                        // Same frame construction as for rebar in system, with the normal taken
                        // from the rebar geometry helper.
                        var normal = RebarUtils.GetRebarNormal(rebart);
                        // A rebar whose normal points straight up or down would make Z x normal zero. Y is
                        // used instead so the frame stays valid.
                        if (normal.IsAlmostEqualTo(XYZ.BasisZ) || normal.IsAlmostEqualTo(XYZ.BasisZ.Negate()))
                        {
                            normal = XYZ.BasisY;
                        }
                        var y = XYZ.BasisZ.CrossProduct(normal);

                        var fv1 = BrinoNo.GeometryAnalyzer.ValueObjects.FrameVectorBase.Create(normal, y, XYZ.BasisZ);
                        framingHost.Fv = new FrameVectors(fv1);
                        return;
                    }

                    // Path reinforcement, area reinforcement and fabric sheets reach here. A
                    // fabric sheet whose host is not found by the helper falls back to its own
                    // HostId.
                    var hostEl = CalculatedParams.GetHost(el);
                    if (hostEl == null)
                    {
                        var fsheet = el as Autodesk.Revit.DB.Structure.FabricSheet;
                        if (fsheet != null)
                        {
                            ElementId hostIdFs = fsheet.HostId;
                            if (hostIdFs != null)
                            {
                                Element e = doc.GetElement(hostIdFs);
                                hostEl = e;
                            }
                        }
                    }

                    if (hostEl != null)
                    {
                        // The host's own frame is reused when it has one; otherwise the host
                        // element itself goes through the generic branches below.
                        var fv1 = new FramingHost(hostEl);
                        if (fv1.Fv != null && fv1.Fv.Normal != null)
                        {
                            framingHost.Fv = fv1.Fv;
                            return;
                        }

                        el = hostEl;
                    }
                }

                // Axis = Z x facing. Example: facing (0,1,0) gives axis (-1,0,0), and axis x
                // facing is -Z, so the frame is kept. A tilted facing (0,0.6,0.8) gives axis
                // (-0.6,0,0) and axis x facing (0,0.48,-0.36), which is not ±Z, so the horizontal
                // part of the hand orientation is used instead.
                if (el is FamilyInstance fi)
                {
                    fv = (el as FamilyInstance).FacingOrientation;
                    axys = XYZ.BasisZ.CrossProduct(fv);

                    // A vertical facing makes Z x facing zero, so the hand orientation supplies
                    // the axis.
                    if (axys.IsAlmostEqualTo(XYZ.Zero, 1e-6))
                    {
                        axys = (el as FamilyInstance).HandOrientation;
                        fv = XYZ.BasisZ.CrossProduct(axys);
                    }


                    var zz1 = axys.CrossProduct(fv);

                    if (!zz1.IsAlmostEqualTo(XYZ.BasisZ) &&
                        !zz1.IsAlmostEqualTo(XYZ.BasisZ.Negate()))
                    {
                        var hf = fi.HandOrientation;
                        axys = BrinoNo.Geometry.VectorUtils.Get2DVector(hf);
                        fv = XYZ.BasisZ.CrossProduct(axys);
                    }

                }
                else if (el is Autodesk.Revit.DB.Architecture.Stairs)
                {
                    // The direction comes from the first path curve of each dependent stairs run
                    // that is a line; with several runs, the last one found wins.
                    var rbFilter = new Autodesk.Revit.DB.ElementClassFilter(typeof(Autodesk.Revit.DB.Architecture.StairsRun));
                    var rbIds = el.GetDependentElements(rbFilter);

                    foreach (var rebarId in rbIds)
                    {
                        Element e = doc.GetElement(rebarId);
                        if (e is Autodesk.Revit.DB.Architecture.StairsRun)
                        {
                            var stairsRun = e as Autodesk.Revit.DB.Architecture.StairsRun;
                            var curve = stairsRun.GetStairsPath().FirstOrDefault();
                            var line = curve as Line;
                            if (line != null)
                            {
                                fv = line.Direction;
                                axys = XYZ.BasisZ.CrossProduct(fv);
                            }
                        }
                    }

                }
                else if
                    (el is Autodesk.Revit.DB.Architecture.Railing ||
                     BrinoNo.Geometry.LocationUtils.GetVectorOfElementLocationLine(el).Normalize().IsZeroLength()
                    )
                {
                    // Used for railings and for elements without a usable location line. The first
                    // straight path curve of a dependent railing gives the direction, the last one
                    // found winning.
                    var rbFilter = new Autodesk.Revit.DB.ElementClassFilter(typeof(Autodesk.Revit.DB.Architecture.Railing));
                    var rbIds = el.GetDependentElements(rbFilter);

                    foreach (var rebarId in rbIds)
                    {
                        Element e = doc.GetElement(rebarId);
                        if (e is Autodesk.Revit.DB.Architecture.Railing)
                        {
                            var stairsRun = e as Autodesk.Revit.DB.Architecture.Railing;
                            var curve = stairsRun.GetPath().FirstOrDefault();
                            var line = curve as Line;
                            if (line != null)
                            {
                                fv = line.Direction;
                                axys = XYZ.BasisZ.CrossProduct(fv);
                            }
                        }
                    }

                }
                else if (!BrinoNo.Geometry.LocationUtils.GetVectorOfElementLocationLine(el).Normalize().IsZeroLength())
                {
                    // Example: location line along (1,0,0) gives fv = X x Z = (0,-1,0).
                    axys = BrinoNo.Geometry.LocationUtils.GetVectorOfElementLocationLine(el).Normalize();
                    fv = axys.CrossProduct(XYZ.BasisZ).Normalize();


                }

                framingHost.Fv = new FrameVectors(BrinoNo.GeometryAnalyzer.ValueObjects.FrameVectorBase.Create(fv, axys, XYZ.BasisZ));
                
            }
        }

        /// <summary>
        /// Works only in stack mode. All hosts get one shared set of views, named by the stored
        /// stack name and oriented by the direction host. Afterwards the views are dimensioned,
        /// tagged and recorded on every selected element.
        /// </summary>
        private void StackViewsCreation(UIApplication uiApp,
            SmartViewElementDataPerisistance elementDataPerisistance,
            SmartViewsWorkShopmanager conf,
            string smartDimensionsAppSettingsPath,
            List<Element> selected,
            List<FramingHost> frameHosts,
            FramingHost stackViewHostFv,


            Transaction tr, ref ImageSource doneImg,
            string prgrBarMsg, ref List<View> allViewsOfHost,
            List<ElementId> elWithCreatedViewsForMessageDialog,
           SmartViewConfig sviewsConfig,
            Dictionary<FrameLayerType, List<TotalFrame>> fltFrames)
        {

            if (_useForStackElements)
            {
                // The parameter is passed by value, so replacing it here leaves Start's variable
                // unchanged.
                elementDataPerisistance = new SmartViewElementDataPerisistance(true, false);

                string message = string.Format(Localization.GetString("StackViewsCreatingViewsMessageProgressBar"),
                    _useForStackElementsViewName);

                // The progress bar with its cancel button stays up until Start hides it; Start
                // checks its cancel flag when the work is done.
                Ac.ProgressBar.Progress.Show(message, false);
                Ac.ProgressBar.Progress.ShowCancelButton();

                allViewsOfHost = new List<View>();
                var updater = new
                    BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
                    .DetailViewMakeshiftAssemblyUpdater(uiApp.ActiveUIDocument, null, null);
                updater.CreateSmartViews(ref allViewsOfHost, sviewsConfig, frameHosts,
                    fltFrames, _useForStackElements, _useForStackElementsViewName, stackViewHostFv,
                    tr);

                List<Element> elForDimensions = frameHosts.Select(x => x.DirectFrameHost).ToList();

                // Commit and restart so that dimensioning runs on views already committed inside
                // the group.
                var status = tr.Commit();
                tr.Start();

                var availableTypeFilterBuilder =
                   BrinoNo.Revit.FramingDimensioning.DataAccess.Repositories.SmartDimensionsAvailableParametersProvider.Create(uiApp.ActiveUIDocument.Document);


                var dimManager = new
                    BrinoNo.Revit.FramingExtensions4D.Classes.Dimensions
                    .FramingAssemblyDimensionManager<View>(
                    uiApp.ActiveUIDocument, allViewsOfHost, elForDimensions,
                    sviewsConfig, availableTypeFilterBuilder);

                dimManager.CreateDimensions(smartDimensionsAppSettingsPath);


                // Optionally each element is also dimensioned on its own in every view; failures
                // there are swallowed by DimensionElementStart.
                if (sviewsConfig.DimensionIsolatedElement)
                {
                    foreach (var view in allViewsOfHost)
                        foreach (var el in elForDimensions)
                        {
                            DimensionElementStart(uiApp, el, view);
                        }
                }
                
                foreach (var el in selected)
                {
                    // Each element records the ids of all stack views followed by the ids of all
                    // selected elements, the configuration name, the stack name and the direction
                    // host id.
                    var views = allViewsOfHost.Select(x => x.Id).ToList();
                    views.AddRange(selected.Select(x => x.Id));
                    // stackViewHostFv is set here, because StackViewsFvElementSelection returns
                    // Succeeded in stack mode only after assigning it.
                    elementDataPerisistance.AddViewIdsSchemaToElement(el, views, conf.ConfigurationName, _useForStackElementsViewName, stackViewHostFv.DirectFrameHost.Id);
                }

                
                // A second commit and restart before tag creation.
                tr.Commit();
                tr.Start();
                new SmartTagsCreator().InitializeCreation(allViewsOfHost, sviewsConfig, tr, uiApp.ActiveUIDocument, null, null, null);


                // Every host element is reported, since they all share the created views.
                if (allViewsOfHost.Count > 0)
                {
                    doneImg = ImageUtils.BitmapToImageSource(BrinoNo.Revit.SmartViews.Properties.Resources.Done64);
                    elWithCreatedViewsForMessageDialog.AddRange(elForDimensions.Select(x => x.Id));
                }

            }

        }

        /// <summary>
        /// Works only in per element mode. After IgnoreIdentical has dropped duplicate shapes from
        /// frameHosts in place, each remaining host gets its own views, persistence record,
        /// dimensions and tags.
        /// </summary>
        private void NonStackViewCreation(UIApplication uiApp,
            SmartViewElementDataPerisistance elementDataPerisistance,
            SmartViewsWorkShopmanager conf,
            string smartDimensionsAppSettingsPath,
            List<FramingHost> frameHosts,
            Transaction tr, ref ImageSource doneImg,
            string prgrBarMsg, ref List<View> allViewsOfHost,
            List<ElementId> elWithCreatedViewsForMessageDialog,
            SmartViewConfig sviewsConfig,
            Dictionary<FrameLayerType, List<TotalFrame>> fltFrames)
        {
            if (_useForStackElements) { }
            else
            {
                var customHostNames = new Dictionary<FramingHost, string>();
                IgnoreIdentical(uiApp, frameHosts, sviewsConfig, customHostNames);

                foreach (var currentFrame in frameHosts)
                {
                    // Example: the third of five hosts puts 3 and 5 into the localized progress
                    // format.
                    string message = string.Format(prgrBarMsg, frameHosts.IndexOf(currentFrame) + 1, frameHosts.Count);
                    Ac.ProgressBar.Progress.SetStatus(message);


                    var markName = ElementUtils.ParameterUtilsAc.GetMark(currentFrame.DirectFrameHost);
                    // A name chosen in the identical-elements dialog replaces the element's mark.
                    if (customHostNames.ContainsKey(currentFrame))
                    {
                        markName = customHostNames[currentFrame];
                    }

                    string message2 = string.Format(Localization.GetString("MessageProgressBar"), markName);

                    // A cancel stops before the next host. Start then rolls back everything,
                    // including hosts already finished.
                    if (Ac.ProgressBar.Progress.IsShown)
                    {
                        if (Ac.ProgressBar.Progress.WasTerminatedByUser)
                        {
                            break;
                        }
                    }

                    Ac.ProgressBar.Progress.Show(message2, false);
                    Ac.ProgressBar.Progress.ShowCancelButton();

                    allViewsOfHost = new List<View>();
                    var updater = new
                        BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
                        .DetailViewMakeshiftAssemblyUpdater(uiApp.ActiveUIDocument, null, null);
                    // Views are created for this host alone, named by its mark, and there is no
                    // stack direction host.
                    updater.CreateSmartViews(ref allViewsOfHost, sviewsConfig, new List<FramingHost> { currentFrame } ,
                        fltFrames, _useForStackElements, markName, null, tr);



                    // The per element record has no stack name and no direction host.
                    elementDataPerisistance.AddViewIdsSchemaToElement( 
                        currentFrame.DirectFrameHost,
                        allViewsOfHost.Select(x => x.Id).ToList(), conf.ConfigurationName,
                        null, null);

                    // Commit and restart so that dimensioning sees this host's committed views.
                    var status = tr.Commit();
                    tr.Start();

                    List<Element> elForDimensions = new List<Element>() { currentFrame.DirectFrameHost  };
                    List<View> viewsForDimensions = new List<View>();
                    var availableTypeFilterBuilder =

                        BrinoNo.Revit.FramingDimensioning.DataAccess.Repositories.SmartDimensionsAvailableParametersProvider.Create(uiApp.ActiveUIDocument.Document);

                    var dimManager = new
                        BrinoNo.Revit.FramingExtensions4D.Classes.Dimensions
                        .FramingAssemblyDimensionManager<View>(
                        uiApp.ActiveUIDocument, allViewsOfHost.Except(viewsForDimensions).ToList(), elForDimensions,
                        sviewsConfig, availableTypeFilterBuilder);

                    dimManager.CreateDimensions(smartDimensionsAppSettingsPath);

                    if (sviewsConfig.DimensionIsolatedElement)
                    {
                        foreach (var view in allViewsOfHost.Except(viewsForDimensions))
                        {
                            DimensionElementStart(uiApp, currentFrame.DirectFrameHost, view);
                        }
                    }


                    new SmartTagsCreator().InitializeCreation(allViewsOfHost.Except(viewsForDimensions).ToList(), sviewsConfig, tr, uiApp.ActiveUIDocument, null, null, null);

                    // Only hosts that actually received views are reported.
                    if (allViewsOfHost.Count > 0)
                    {
                        doneImg = ImageUtils.BitmapToImageSource(BrinoNo.Revit.SmartViews.Properties.Resources.Done64);
                        elWithCreatedViewsForMessageDialog.Add(currentFrame.DirectFrameHost.Id);
                    }
                }

            }
        }

        /// <summary>
        /// Dimensions one element in one view using the first rule from the settings file, or a
        /// default rule. Returns Failed for 3D views and Cancelled when the element or its category
        /// is null. Otherwise it returns Succeeded even when measuring or saving throws, because
        /// the catch swallows the exception.
        /// </summary>
        public static Result DimensionElementStart(UIApplication uiApp, Element element, View view)
        {
            if (view.ViewType == ViewType.ThreeD)
            {
                return Result.Failed;
            }
            var category = element?.Category;
            if (category == null)
                return Result.Cancelled;


            // The settings path and rule file are read again on each call, which happens once per
            // view and element in the loops above.
            var smartDimensionsAppSettingsPath =
                GetSmartDimensionsAppSettingsPath();


            var conf =
                new     BrinoNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories
                        .ConfigurationFileRepository<
                            BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
                            .ElementMeasureRule>(smartDimensionsAppSettingsPath);
                

            var res = conf.Get();


            BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.ElementMeasureRule rule;
            if (res != null && res.Count > 0)
            {
                rule = res.FirstOrDefault();
            }
            else
            {
                rule = new BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.ElementMeasureRule();
            }

            // Rules loaded without cut settings get an empty one before the measurer uses them.
            if (rule != null && rule.CutsSettings == null)
            {
                rule.CutsSettings = new BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.CutsSettings();
            }

            try
            {

                // The measurer is chosen by the element's built-in category together with the rule
                // and the view.
                var measurer = new
                    BrinoNo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers.Providers
                    .ElementMeasurerProviderByBuiltInCategoryAndRules(new BrinoNo.ElementExtentions.DocumentContainer(uiApp), rule, view)
                    .Provide(element);
                    


                // Dimensions are saved only when the measurer returns at least one.
                var dimensions = measurer.Measure(element);

                if (dimensions != null && dimensions.Any())
                {
                    var dimensionRepository =
                        new BrinoNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories
                        .DimensionGroupEntityRepositoryProvider(uiApp, view).Provide();
                    // The persister gets an empty Guid and the name "none".
                    var dimensionPersister =
                        new BrinoNo.Revit.FramingDimensioning.BusinessLogic.Manager
                        .DimensionPersister(Guid.Empty, "none", dimensionRepository);
                    var acdimIds = dimensionPersister.SaveDimensions(dimensions);
                }


            }

            catch (Exception)
            {
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Builds a shape signature: every pairwise distance between distinct edge points, sorted
        /// ascending. n points give n(n-1)/2 values. Example: the corners of a 2 by 1 rectangle
        /// give [1, 1, 2, 2, 2.236, 2.236], whatever the rectangle's position or rotation.
        /// </summary>
        private static List<double> CreateLineLengths(Element element)
        {
            var points = new List<XYZ>();
            var curves = EdgeExtensionUtils.GetEdgesAsCurves(element, true);
            curves.ForEach(x =>
            {
                // Arcs add no end points here; their connection points are added below.
                var arc = x as Arc;
                if (arc != null)
                {

                    return;
                }
                var p1 = Geometry.CurveUtils.GetEndPoint(x, 0);
                var p2 = Geometry.CurveUtils.GetEndPoint(x, 1);

                // Points that almost equal one already collected are not added again, so shared
                // corners count once.
                if (!points.Any(y => y.IsAlmostEqualTo(p1)))
                {
                    points.Add(p1);
                }
                if (!points.Any(y => y.IsAlmostEqualTo(p2)))
                {
                    points.Add(p2);
                }

            });

            // Connection points between arcs are found with a 0.0001 tolerance and are then
            // deduplicated like the other points.
            var homoArcs = Geometry.CurveUtils.GetConnectionPoints(curves.Where(x => x as Arc != null).ToList(), 0.0001);
            foreach (var item in homoArcs)
                if (!points.Any(y => y.IsAlmostEqualTo(item)))
                {
                    points.Add(item);
                }
            List<double> lines = new List<double>();
            for (int i = 0; i < points.Count - 1; i++)
                for (int j = i + 1; j < points.Count; j++)
                {


                    lines.Add(points[i].DistanceTo(points[j]));
                }

            lines = lines.OrderBy(x => x).ToList();
            return lines;
        }

        /// <summary>
        /// Runs only when the configuration enables it and there is more than one host. It walks
        /// the hosts from the end, finds others with the same profile, keeps the current one and
        /// removes the earlier matches. When marks in a group differ, the user names the shared
        /// views, or cancels, which drops the current host.
        /// </summary>
        private void IgnoreIdentical(UIApplication _uiApp, List<FramingHost> frameHosts, SmartViewConfig sviewsConfig,
            Dictionary<FramingHost, string> customHostNames)
        {
            if (sviewsConfig.IgnoreIdentical && frameHosts.Count > 1)
            {
                var dims = new Dictionary<ElementId, List<double>>();
                for (int i = 0; i < frameHosts.Count; i++)
                {
                    // Distance signatures are computed once up front and passed to the profile
                    // finder in a dictionary keyed by element id.
                    var lines = CreateLineLengths(frameHosts[i].DirectFrameHost);
                    dims.Add(frameHosts[i].DirectFrameHost.Id, lines);
                }

                for (int i = frameHosts.Count - 1; i >= 0; i--)
                {
                    var allElements = frameHosts.Select(x => x.DirectFrameHost).ToList();
                    var hostFv = frameHosts[i].DirectFrameHost.Id;
                    var res = BrinoNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.FrameHostSameProfileFinder.SViewsFindWithSameProfile(_uiApp.ActiveUIDocument, hostFv, allElements, dims);
                    // A result of one means the host matched only itself.
                    if (res.Count > 1)
                    {
                        // The dialog appears only when a match's mark differs from the current
                        // host's. With equal marks the host keeps its own mark.
                        if (res.Any(x => (ElementUtils.ParameterUtilsAc.GetMark(x) != ElementUtils.ParameterUtilsAc.GetMark( frameHosts[i].DirectFrameHost))))
                        {
                            string name = ShowIgnoreIdenticalElementsViewNamePickupWindow(res);
                            if (string.IsNullOrEmpty(name))
                            {
                                dims.Remove(frameHosts[i].DirectFrameHost.Id);
                                frameHosts.RemoveAt(i);
                            }
                            else
                            {
                                customHostNames.Add(frameHosts[i], name);
                            }
                        }

                        // Example: hosts [A,B,C] where C matches A. At i = 2, A is removed at j =
                        // 0, so C alone gets views.
                        for (int j = i - 1; j >= 0; j--)
                        {
                            if (res.Any(x => (x.Id.IntegerValue == frameHosts[j].DirectFrameHost.Id.IntegerValue)))
                            {
                                dims.Remove(frameHosts[j].DirectFrameHost.Id);
                                frameHosts.RemoveAt(j);
                                // Each removal below i shifts the current host down by one place,
                                // so i is decremented to keep pointing at it.
                                i--;
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Does nothing unless at least one view is a callout. Then each non-callout view whose
        /// first matching config item has CreateFreeView set and a rotation other than NoRotate is
        /// added to viewsToExcept.
        /// </summary>
        public static void FindParentViewsForCallouts(
            SmartViewsWorkShopmanager conf, List<View> allViewsOfHost, List<View> viewsToExcept)
        {
            if (allViewsOfHost.Any( x => ViewUtils.IsViewCallout(x)))
            {
                foreach (var view in allViewsOfHost)
                {
                    var temp = conf.SmartViewsConfig.AssemblyViewConfigItems
                        .Where(x => UniqueComparer.IsEqual(x, view)).FirstOrDefault(x => x.CreateFreeView);
                    if (temp != null &&
                        temp.ViewSectionRotationType != BrinoNo.Revit.FramingExtensions4D.Classes
                            .WorkShop.ViewManagement.Rotate.ViewSectionRotation.NoRotate)
                    {
                        if (!ViewUtils.IsViewCallout(view))
                        {
                            viewsToExcept.Add(view);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the entered name on OK when it is not empty, and null otherwise. The dialog
        /// lists the marks of all identical elements and proposes the first one's mark.
        /// </summary>
        private string ShowIgnoreIdenticalElementsViewNamePickupWindow(List<Element> identicalElems)
        {
            var view = new BrinoNo.CommonControls.UI.GetValueViews.GetValue(true);
            // The caption's line breaks are replaced by spaces so it fits on one header line.
            var header = Localization.GetString("cSmartViewsForStackElements").Replace('\n', ' ');
            var valueHeader = Localization.GetString("IdenticalelementsHasDifferentMarkValues");
            var usedName = ElementUtils.ParameterUtilsAc.GetMark(identicalElems.FirstOrDefault());
            valueHeader += String.Join(", ", identicalElems.Select(x =>ElementUtils.ParameterUtilsAc.GetMark(x) ))+Environment.NewLine;
            valueHeader +=  Localization.GetString("IdentElementsWhatShouldBeViewName");
            view.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            string okContent = Localization.GetString("OkIdenticalElements");
            string okTooltip = Localization.GetString("IdenticalElementsSetViewMarkName");
            var DialogResult = 
                view.ShowDialog(header, valueHeader, usedName, okContent, okTooltip, true);
            if (DialogResult.HasValue && DialogResult.Value && !string.IsNullOrEmpty(view.UserValue))
            {
                return (view.UserValue);
            }
            return null;
        }

        /// <summary>
        /// Asks for the stack views name and proposes the previous name with its trailing number
        /// raised by one. Returns the entered name on OK when it is not empty, and null otherwise.
        /// </summary>
        private string ShowStackViewNamePickupWindow()
        {
            var view = new BrinoNo.CommonControls.UI.GetValueViews.GetValue(true);
            var header = Localization.GetString("cSmartViewsForStackElements").Replace('\n', ' ');
            var valueHeader = Localization.GetString("cSmartViewsNameForStackElements");
            var usedName = "";
            view.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;



            BitmapImage imgPath;
            if (AppDomainUtils.ConfigAppDomain.IsSmartDocumentation())
            {
                imgPath = new BitmapImage(new Uri("pack://application:,,,/BrinoNo.Revit.WPFStyles;component/Images/docx16.png", UriKind.RelativeOrAbsolute));
            }
            else
            {
                imgPath = new BitmapImage(new Uri("pack://application:,,,/BrinoNo.Revit.SmartViews;component/Resources/SmartViews16.png", UriKind.RelativeOrAbsolute));
            }
            view.Icon = imgPath;


            try
            {
                if (!string.IsNullOrEmpty(_useForStackElementsViewName))
                {
                    int oldNameNumber = 0;
                    int currentWordCharCount = 0;
                    // Reads trailing digits from the end. Example: "Stack12" gives 2 x 1 + 1 x 10
                    // = 12 and stops at 'k'.
                    foreach (char elem in _useForStackElementsViewName.Reverse())
                    {
                        if (char.IsDigit(elem))
                        {
                            oldNameNumber = ((elem - '0') * (int)Math.Pow(10.0, (double)currentWordCharCount++)) + oldNameNumber;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // Example: "Stack12" becomes "Stack13" and "A007" becomes "A008". A name
                    // without trailing digits gets the pattern "0$", which does not match, so it
                    // is proposed unchanged.
                    usedName = System.Text.RegularExpressions.Regex.Replace(_useForStackElementsViewName, string.Format("{0}$", oldNameNumber), string.Format("{0}", (++oldNameNumber)));
                }
            }
            catch
            {
                // If building the suggestion throws, the dialog opens with an empty field.
                usedName = "";
            }
            string okContent = Localization.GetString("StackViewNameBtnOkText");
            string okTooltip = Localization.GetString("StackViewNameBtnOkTextTooltip");
            var DialogResult =view.ShowDialog(header, valueHeader, usedName, okContent, okTooltip, true);

            if (DialogResult.HasValue && DialogResult.Value && !string.IsNullOrEmpty(view.UserValue))
            {
                return (view.UserValue);
            }
            return null;
        }
    }
}
