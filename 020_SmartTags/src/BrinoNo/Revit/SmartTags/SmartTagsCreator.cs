/*
 * Adds tags to the elements shown in a set of Revit views, following a tagging configuration
 * chosen for each view. For each view the configuration comes from the view-config item matched to
 * that view, from a dialog when no view config is given and several configurations exist, or from
 * the single stored configuration. The matching elements are then tagged by CreateSmartTags, which
 * places each tag and moves it away from its element and from earlier tags. The tags are recorded
 * in a list kept on the view under the key "SmartViewTags". When a UI document is given, the
 * transaction is committed around each view activation and restarted afterwards; at the end the
 * original active view is restored and views opened along the way are closed. The private fields
 * are per-view geometry state that InitalizeByView must fill before elements are classified.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TagOverlap;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using DataView = System.Data.DataView;
using View = Autodesk.Revit.DB.View;
using Transform = Autodesk.Revit.DB.Transform;
using Element = Autodesk.Revit.DB.Element;
using Document = Autodesk.Revit.DB.Document;
using RevitFamily = Autodesk.Revit.DB.Family;
using RevitApp = Autodesk.Revit.ApplicationServices.Application;
using XYZ = Autodesk.Revit.DB.XYZ;
using Line = Autodesk.Revit.DB.Line;
using BrinoNo.Geometry;
using BrinoNo.Geometry.Extensions;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Providers;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using BrinoNo.Revit.InsertExtensions.Common.EqualityComparers;
using System.Runtime.Remoting.Lifetime;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using BrinoNo.Revit.SmartTags.TaggingConfigs;
using BrinoNo.Repository.Common;
using BrinoNo.Revit.Extentions.InsertElements;

namespace BrinoNo.Revit.SmartTags
{
    /// <summary>
    /// Holds per-view state in instance fields, so a single instance tags views one after another;
    /// AddSmartTagsFromViewConfig creates a new instance for each call.
    /// </summary>
    public class SmartTagsCreator : ISmartTags
    {
        /// <summary>
        /// Static, so it is shared by every instance and remembered between runs. It is written
        /// only when the selection dialog is confirmed, and it is used to preselect that
        /// configuration the next time the dialog opens.
        /// </summary>
        public static Guid LastSelectedTaggingConfigGuid { get; set; }

        /// <summary>
        /// A null uiApp gives a null UIDocument, and the tagging then runs without switching or
        /// restoring views. No before-creation callback is passed.
        /// </summary>
        public void AddSmartTagsFromViewConfig(List<View> allViewsOfHost, IViewConfig viewConfig, Transaction tr, UIApplication uiApp = null, List<Element> elsToTag = null, List<Element> elsForParts = null)
        {
            new SmartTagsCreator().InitializeCreation(allViewsOfHost, viewConfig, tr, uiApp?.ActiveUIDocument, null, elsToTag, elsForParts);
        }

        /// <summary>
        /// Tag elements within all views using the tagging configuration of each view
        /// </summary>
        /// <param name="allViewsOfHost">Views to tag</param>
        /// <param name="viewConfig">View configuration holding the tagging templates; if null, the configuration is selected by the user when several exist</param>
        /// <param name="tr">Transaction used for tagging</param>
        /// <param name="uiDoc">UI document of the views</param>
        /// <param name="doBeforeTagsCreation">Action invoked before the tags of a view are created</param>
        public void InitializeCreation(List<View> allViewsOfHost, IViewConfig viewConfig, Transaction tr, 
            UIDocument uiDoc, Action doBeforeTagsCreation = null, List<Element> elsToTag = null, List<Element> elsForParts = null)
        {
            // The UI document's document takes priority. Without one, the first view's document is
            // used, and this is null when the view list is empty.
            var doc = uiDoc?.Document ?? allViewsOfHost.FirstOrDefault()?.Document;

            // Sets the repository path from the document before the configurations are read on the
            // next lines.
            TaggingRepository.SetTaggingConfigPath(doc);

            // Replaced for each tagged view by the list loaded from that view, so this empty
            // instance only matters if no view gets that far.
            var viewTagsFromElements = new ViewTags();

            // Storing configurations
            List<TaggingConfiguration> tggConfigs = TaggingRepository.GetTaggingConfigs();

            // The active view and open UI views are captured before any view is activated, so that
            // the final block can restore the active view and close only the views opened during
            // tagging.
            View previewActiveView = null;
            IList<UIView> previewActiveUIViews = null;
            if (uiDoc != null)
            {
                previewActiveView = uiDoc.ActiveView;
                previewActiveUIViews = uiDoc.GetOpenUIViews();
            }

            // Get the first config in the package, if multiple configs this gets changed later
            var taggingConfig = tggConfigs.FirstOrDefault();

            // Moving over a set of input views
            foreach (var view in allViewsOfHost)
            {
                // Checked before each view. When the user has cancelled the shown progress, the
                // loop ends, and views already tagged keep their tags and persisted lists.
                if (Ac.ProgressBar.Progress.IsShown && Ac.ProgressBar.Progress.WasTerminatedByUser) break;

                // Default used when no view config is given; it is passed on to CreateSmartTags as
                // the assembly view type.
                var assmbVType = RevitAssemblyViewType.Elevation;

                if (viewConfig != null)
                {
                    // Searching for matching parameters between viewConfig and view
                    var sviewItem = viewConfig.GetIViewParameters(view);

                    // Skips the view when no view-config item matches it or when its assembly view
                    // type is one that IsViewTypeForTagging rejects.
                    if ((sviewItem == null || sviewItem != null && !IsViewTypeForTagging(sviewItem)))
                        continue;

                    assmbVType = sviewItem.AssemblieViewType;

                    // Matches by comparing the configuration ID rendered as a string with the
                    // template's GUID string. This reassigns taggingConfig on every view, so a
                    // configuration found for an earlier view is never carried over to a view
                    // whose GUID has no match.
                    taggingConfig = tggConfigs.FirstOrDefault(x => x.ID.ToString() == sviewItem.TaggingTemplate.TaggingGUID.GUID);

                    if (taggingConfig == null)
                        continue;
                }
                else if (tggConfigs.Count > 1)
                {
                    // This branch runs inside the view loop, so without a view config the dialog
                    // is shown again for each view. A false or null dialog result returns from the
                    // whole method, skipping the remaining views and the final restore block.
                    bool? ret;
                    taggingConfig = ShowConfigSelectionWindow(tggConfigs, out ret);

                    if (ret.HasValue && ret.Value)
                        LastSelectedTaggingConfigGuid = taggingConfig.ID;
                    else
                        return;
                }
                else if (taggingConfig == null)
                    continue;

                // Runs once per view, after a configuration has been settled and before any
                // elements are collected or tags created.
                doBeforeTagsCreation?.Invoke();

                // Collect all member in view
                var allMembers = new FilteredElementCollector(view.Document, view.Id);

                // Desirable categories in parameters
                var configCategories = CollectTagConfigElementCategories(taggingConfig);

                // An empty list means no rule of the configuration has a usable template, so the
                // view is skipped before the view is activated or its tag list is loaded.
                if (configCategories.Count == 0)
                    continue;

                // Initialize filters
                var elemFilter = new ElementMulticategoryFilter(configCategories);

                // Sorting by each element's index in the category list tags elements in rule
                // order. For example, with categories [StructuralFraming, GenericModel,
                // StructConnections], framing members are tagged first and connections last.
                var allMembersToTag = allMembers.WherePasses(elemFilter).OrderBy(x => configCategories.IndexOf((BuiltInCategory)x.Category.Id.IntegerValue)).ToList();
                
                // Loads the tags recorded on this view by earlier runs and drops entries whose
                // elements no longer exist. CreateSmartTags then appends to this same list before
                // it is persisted again.
                viewTagsFromElements = ViewTags.GetViewTags(view, "SmartViewTags");
                viewTagsFromElements.DeleteMissingTags(view.Document);

                // Revit does not allow changing the active view while a transaction is open. So
                // the transaction is committed, the view is activated and refreshed, and the same
                // transaction is restarted in finally so that later edits still run inside it.
                // Failures while switching are ignored.
                if (uiDoc != null)
                    if (tr != null || GlobalTransaction.Transaction != null)
                    {
                        try
                        {
                            (tr ?? GlobalTransaction.Transaction).Commit();

                            uiDoc.ActiveView = view;
                            uiDoc.RefreshActiveView();
                        }
                        catch
                        {
                        }
                        finally
                        {
                            (tr ?? GlobalTransaction.Transaction).Start();
                        }
                    }

                // Reads a view parameter by a numeric built-in id and sets it to true only when
                // the view has that parameter.
                Parameter param = view.get_Parameter((BuiltInParameter)(-1005094));

                if (param != null)
                    param.SetParameterValue(true);
                
                // The caller's transaction takes priority over the global one. The returned list,
                // holding the loaded tags plus the new ones, replaces the loaded list.
                viewTagsFromElements = CreateSmartTags(view.Document, view,
                    assmbVType, taggingConfig, TagMode.TM_ADDBY_CATEGORY, allMembersToTag,
                    tr ?? GlobalTransaction.Transaction, viewTagsFromElements);

                // Writes the updated list back under the same key that was loaded above; the
                // returned flag is not used afterwards.
                bool viewTagsPersisted = viewTagsFromElements.Persist(view, "SmartViewTags");
            }

            // After all views are processed, the transaction is committed again so the original
            // active view can be restored. Every UI view whose id was not open at the start is
            // closed, and the transaction is restarted in finally. previewActiveUIViews is
            // non-null here because uiDoc is non-null.
            if (uiDoc != null)
                if (tr != null || GlobalTransaction.Transaction != null)
                {
                    try
                    {
                        (tr ?? GlobalTransaction.Transaction).Commit();

                        uiDoc.ActiveView = previewActiveView;
                        uiDoc.RefreshActiveView();

                        foreach (var ov in uiDoc.GetOpenUIViews())
                            if (!previewActiveUIViews.Any(x => x.ViewId == ov.ViewId))
                                ov.Close();
                    }
                    catch { }
                    finally
                    {
                        (tr ?? GlobalTransaction.Transaction).Start();
                    }
                }
        }
        

        /// <summary>
        /// A rule contributes categories only when at least one of its details has a template GUID
        /// other than "-1". An explicit category is used directly. A category of -1 is mapped
        /// through the rule's group: HorzFamily gives structural columns, four other groups give
        /// framing, generic models and connections, and an unlisted group adds nothing. Example: a
        /// SpecGroup rule plus a HorzFamily rule gives [StructuralFraming, GenericModel,
        /// StructConnections, StructuralColumns].
        /// </summary>
        private List<BuiltInCategory> CollectTagConfigElementCategories(TaggingConfiguration tagConfig)
        {
            List<BuiltInCategory> configCategories = new List<BuiltInCategory>();
            foreach (TaggingRule configRule in tagConfig.TaggingRules)
            {
                if (configRule.TaggingDetails.Any(x => x.TaggingTemplate.TaggingGUID.GUID != "-1"))
                {
                    if (configRule.Category != -1)
                    {
                        configCategories.Add((BuiltInCategory)configRule.Category);
                    }
                    else
                    {
                        switch ((TagGroupId)configRule.GroupId)
                        {
                            case TagGroupId.SpecGroup:
                                configCategories.AddRange(new BuiltInCategory[] { BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_GenericModel, BuiltInCategory.OST_StructConnections });
                                break;
                            case TagGroupId.HorzRev:
                                configCategories.AddRange(new BuiltInCategory[] { BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_GenericModel, BuiltInCategory.OST_StructConnections });
                                break;
                            case TagGroupId.HorzHostedOrientedElem:
                                configCategories.AddRange(new BuiltInCategory[] { BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_GenericModel, BuiltInCategory.OST_StructConnections });
                                break;
                            case TagGroupId.HorzFamily:
                                configCategories.Add(BuiltInCategory.OST_StructuralColumns);
                                break;
                            case TagGroupId.HorzWallCols:
                                configCategories.AddRange(new BuiltInCategory[] { BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_GenericModel, BuiltInCategory.OST_StructConnections });
                                break;
                        }
                    }
                }
            }

            // Distinct keeps the first occurrence of each category, so the order in which rules
            // appear still drives the tagging order set up in InitializeCreation.
            configCategories = configCategories.Distinct().ToList();

            return configCategories;
        }

        /// <summary>
        /// Wraps each configuration for the selection view model, shows the dialog modally, and
        /// returns the view model's current item. It returns that item whatever the dialog result
        /// was, so the caller decides by the out value whether to use it.
        /// </summary>
        private TaggingConfiguration ShowConfigSelectionWindow(List<TaggingConfiguration> taggingConfigurations, out bool? ret)
        {
            // Select config if multiple
            var configSelectionMainView = new CommonControls.UI.RepositoriesUI.RepositoryManager.Views.ConfigSelectionMainView();

            var tagDockMVVM = new CommonControls.UI.RepositoriesUI.RepositoryManager.Views.ConfigSelectionMainVM<DeserializedObjectFromFile<TaggingConfiguration>>(configSelectionMainView);

            var configList = new List<DeserializedObjectFromFile<TaggingConfiguration>>();

            foreach (var taggingConfig in taggingConfigurations)
                configList.Add(new DeserializedObjectFromFile<TaggingConfiguration>(taggingConfig, null));

            tagDockMVVM.AvailableConfigurations = configList;

            // Preselects the configuration chosen last time, or the first one when that ID is not
            // in the list, for example on the first run when the static GUID is still empty.
            tagDockMVVM.CurrentConfig = tagDockMVVM.AvailableConfigurations.FirstOrDefault(x => x.Item.ID == LastSelectedTaggingConfigGuid) ??
                tagDockMVVM.AvailableConfigurations.FirstOrDefault();

            configSelectionMainView.Title = Ac.Mui.Localization.GetString("SelectSmartTagsConfiguration");

            configSelectionMainView.DataContext = tagDockMVVM;

            // Bind default options for close triggering and more needed
            BrinoNo.Common.UI.ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(configSelectionMainView,
                "SmartTagsConfigSelectionMainView.xml", false);

            // ShowDialog blocks until the window closes and yields true, false or null; only true
            // is treated as a confirmed choice by the caller.
            ret = configSelectionMainView.ShowDialog();

            CommonControls.UI.RepositoriesUI.RepositoryManager.Views.ConfigSelectionMainVM<DeserializedObjectFromFile<TaggingConfiguration>> configSelVM
                = (configSelectionMainView.DataContext as CommonControls.UI.RepositoriesUI.RepositoryManager.Views.ConfigSelectionMainVM<DeserializedObjectFromFile<TaggingConfiguration>>);

            // Read back from the DataContext after the dialog closes, so the returned item is the
            // one selected in the window rather than the preselection.
            TaggingConfiguration selectedConfig = configSelVM.CurrentConfig.Item;

            return selectedConfig;
        }

        /// <summary>
        /// Supplies each element's direction, built with the view normal as its reference.
        /// </summary>
        private ElementDirectionProvider _directionProvider;
        /// <summary>
        /// Compares points to 3 digits of precision; it is used for the zero test on projected
        /// directions and inside the direction dictionary's comparer.
        /// </summary>
        private PointEqualityComparer _pointEqualityComparer;
        private Plane _viewPlane;
        /// <summary>
        /// Maps view axes to element view types through a custom comparer, so lookups do not depend
        /// on exact XYZ equality.
        /// </summary>
        private Dictionary<XYZ, ElementViewType> _elementViewTypeDirection;
        /// <summary>
        /// Must run before GetElementViewType or GetElementDirectionOnPlane is used, since it fills
        /// the fields they read. CreateSmartTags calls it once per view. The normal is Right × Up,
        /// and the plane spans Right and Up through the origin. The dictionary maps the normal to
        /// Plan, Right to Section and Up to Elevation.
        /// </summary>
        private void InitalizeByView(View view)
        {
            XYZ xAxisViewDirection = view.RightDirection;
            XYZ yAxisViewDirection = view.UpDirection;

            XYZ normalViewDirection = xAxisViewDirection.CrossProduct(yAxisViewDirection);

            _viewPlane = PlaneUtils.NewPlane(xAxisViewDirection, yAxisViewDirection, XYZ.Zero);

            _directionProvider = new ElementDirectionProvider(normalViewDirection);

            _pointEqualityComparer = new PointEqualityComparer(3);

            _elementViewTypeDirection = new Dictionary<XYZ, ElementViewType>(
                new ParallelVectorEqualityComparer(_pointEqualityComparer))
            {
                { normalViewDirection, ElementViewType.Plan },
                { xAxisViewDirection, ElementViewType.Section },
                { yAxisViewDirection, ElementViewType.Elevation }
            };
        }
        /// <summary>
        /// Only the second group of cases returns true. Elevation, list, page and schedule types
        /// return false, and so does any value not listed.
        /// </summary>
        private bool IsViewTypeForTagging(IViewConfigItem sviewItem)
        {
            switch (sviewItem.AssemblieViewType)
            {
                case RevitAssemblyViewType.FabricListContainer:
                case RevitAssemblyViewType.FabricListPage:
                case RevitAssemblyViewType.FabricReinforcmentListContainer:
                case RevitAssemblyViewType.FabricReinforcmentListPage:
                case RevitAssemblyViewType.Elevation:
                case RevitAssemblyViewType.PanelSchedule:
                case RevitAssemblyViewType.BBSchedule:
                    return false;

                case RevitAssemblyViewType.Section:
                case RevitAssemblyViewType.Section3D:
                case RevitAssemblyViewType.View3D:
                case RevitAssemblyViewType.Plan:
                case RevitAssemblyViewType.PlanGround:
                case RevitAssemblyViewType.PlanSlabs:
                case RevitAssemblyViewType.PlanReinforcement:
                case RevitAssemblyViewType.PlanFormwork:
                case RevitAssemblyViewType.PlanInserts:
                case RevitAssemblyViewType.PlanSleeves:
                case RevitAssemblyViewType.ElevationMesh:
                case RevitAssemblyViewType.Frame:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns a displacement that pushes the tag out of the element. Up or Down selects
        /// ±UpDirection, and Left or Right selects ±RightDirection; other values leave that axis at
        /// zero. When a HostedElemL position applies to an element that has a host, the host is
        /// measured instead and the result returns early. Generic models are moved by tag box size,
        /// while other elements are searched for a free spot. Otherwise the vertical and horizontal
        /// parts are added, so Up with Right gives vPoint + hPoint.
        /// </summary>
        private XYZ PrefferedPositionPushOutOfElement(Element tag,
            View view, TaggingDetails td, Element elementToTag, XYZ tagOutlineDelta = null)
        {
            // Prepare approx directions
            XYZ directionUpDwn = XYZ.Zero;
            XYZ directionRghtLeft = XYZ.Zero;

            if (td.PreferredPosition.TagginRulePositionVertical == TagginRulePositionVertical.Up)
                directionUpDwn = view.UpDirection;
            if (td.PreferredPosition.TagginRulePositionVertical == TagginRulePositionVertical.Down)
                directionUpDwn = -view.UpDirection;

            if (td.PreferredPosition.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Left)
                directionRghtLeft = -view.RightDirection;
            if (td.PreferredPosition.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Right)
                directionRghtLeft = view.RightDirection;

            // For hosted elements
            if (td.PreferredPosition.TagginRulePositionHorizontal == TagginRulePositionHorizontal.HostedElemL && BrinoNo.ElementUtils.HostUtils.GetHost(elementToTag) != null)
            {
                elementToTag = BrinoNo.ElementUtils.HostUtils.GetHost(elementToTag);

                if (elementToTag.Category.Id.IntegerValue == (int)BuiltInCategory.OST_GenericModel)
                {
                    var point = TagOverlapFixer.MoveToDesiredDirectioByTagBoxSize(tag, view, -view.RightDirection);
                    var point1 = TagOverlapFixer.MoveToDesiredDirectioByTagBoxSize(tag, view, view.RightDirection);

                    // Tries both sides and keeps the shorter move; on equal lengths the left move,
                    // along -RightDirection, wins.
                    return point.GetLength() <= point1.GetLength() ? point : point1;
                }
                else
                {
                    // For a non-generic host, only the RightDirection side is searched, with
                    // desirableDirection set.
                    var point = TagOverlapFixer.SearchForEmptyNoElmentPst(tag, view, view.RightDirection, elementToTag, true, tagOutlineDelta: tagOutlineDelta, desirableDirection: true);
                    return point;
                }
            }
            else if (td.PreferredPosition.TagginRulePositionVertical == TagginRulePositionVertical.HostedElemL && BrinoNo.ElementUtils.HostUtils.GetHost(elementToTag) != null)
            {
                elementToTag = BrinoNo.ElementUtils.HostUtils.GetHost(elementToTag);


                if (elementToTag.Category.Id.IntegerValue == (int)BuiltInCategory.OST_GenericModel)
                {
                    var point = TagOverlapFixer.MoveToDesiredDirectioByTagBoxSize(tag, view, -view.UpDirection);
                    var point1 = TagOverlapFixer.MoveToDesiredDirectioByTagBoxSize(tag, view, view.UpDirection);

                    return point.GetLength() <= point1.GetLength() ? point : point1;
                }
                else
                {
                    var point = TagOverlapFixer.SearchForEmptyNoElmentPst(tag, view, view.UpDirection, elementToTag, true, tagOutlineDelta: tagOutlineDelta, desirableDirection: true);
                    return point;
                }
            }

            // Both parts start at zero, so an axis set to a value that selects no direction adds
            // nothing, and a Center/Center position yields a zero vector.
            XYZ vPoint = XYZ.Zero;
            XYZ hPoint = XYZ.Zero;

            // Vertical
            if (!directionUpDwn.IsAlmostEqualTo(XYZ.Zero))
                if (elementToTag.Category.Id.IntegerValue == (int)BuiltInCategory.OST_GenericModel)
                {
                    vPoint = TagOverlapFixer.MoveToDesiredDirectioByTagBoxSize(tag, view, directionUpDwn);
                }
                else
                {
                    vPoint = TagOverlapFixer.SearchForEmptyNoElmentPst(tag, view, directionUpDwn, elementToTag, true, tagOutlineDelta: tagOutlineDelta);
                }

            // Horizontal
            if (!directionRghtLeft.IsAlmostEqualTo(XYZ.Zero))
                if (elementToTag.Category.Id.IntegerValue == (int)BuiltInCategory.OST_GenericModel)
                {
                    hPoint = TagOverlapFixer.MoveToDesiredDirectioByTagBoxSize(tag, view, directionRghtLeft);
                }
                else
                {
                    hPoint = TagOverlapFixer.SearchForEmptyNoElmentPst(tag, view, directionRghtLeft, elementToTag, true, tagOutlineDelta: tagOutlineDelta);
                }

            return vPoint + hPoint;
        }


        /// <summary>
        /// Returns null when the provider has no direction. A direction that projects to zero on
        /// the view plane, within the comparer's 3-digit precision, is one along the view normal;
        /// it is returned unprojected. Any other direction is returned as its normalized
        /// projection.
        /// </summary>
        private XYZ GetElementDirectionOnPlane(ElementOrLinkedElement element, Plane viewPlane)
        {
            var elementDirection = _directionProvider.Provide(element);
            if (elementDirection == null) return elementDirection;

            var eletementPoijectedOnPlane = viewPlane.Project(elementDirection);
            return _pointEqualityComparer.Equals(eletementPoijectedOnPlane, XYZ.Zero)
                ? elementDirection
                : eletementPoijectedOnPlane.Normalize();
        }
        /// <summary>
        /// An element without a direction is treated as Plan. Otherwise a unit line from the plane
        /// origin along the in-plane direction is projected, and its direction is looked up in the
        /// axis dictionary. Undefined is returned when no axis matches, and then only details
        /// accepted by the other clauses in GetTaggingDetails survive.
        /// </summary>
        private ElementViewType GetElementViewType(ElementOrLinkedElement e, Plane viewPlane, IDictionary<XYZ, ElementViewType> elementViewTypeDirection)
        {
            XYZ elementDirectionOnPlane = GetElementDirectionOnPlane(e, viewPlane);
            if (elementDirectionOnPlane == null) return ElementViewType.Plan;

            var plViewPoint = viewPlane.Origin;
            var plDirectionLine = Line.CreateBound(plViewPoint, plViewPoint + elementDirectionOnPlane);

            var projectedDirectionLine = viewPlane.Project(plDirectionLine, true);

            ElementViewType classifyElementByDirection = ElementViewType.Undefined;
            if (elementViewTypeDirection.ContainsKey(projectedDirectionLine.Direction))
            {
                classifyElementByDirection = elementViewTypeDirection[projectedDirectionLine.Direction];
            }

            return classifyElementByDirection;
        }
        /// <summary>
        /// Picks one rule set by the first test that matches, in order: line-based framing,
        /// generic-model or connection elements use HorzWallCols; then rules naming the element's
        /// own category; columns use HorzFamily; point-face-based details use SpecGroup; hosted
        /// point-based elements use HorzHostedOrientedElem; and other point-based elements use
        /// HorzRev. An element matching none of these gets an empty list.
        /// </summary>
        private List<TaggingDetails> GetTaggingDetails(int elCategoryId, ElementViewType vtype, Element element, TaggingConfiguration tggConfig)
        {
            IEnumerable<TaggingRule> tggRulesEnumerable = null;

            bool isLineBasedElement = (elCategoryId == (int)BuiltInCategory.OST_StructuralFraming ||
                        elCategoryId == (int)BuiltInCategory.OST_GenericModel ||
                        elCategoryId == (int)BuiltInCategory.OST_StructConnections) &&
                element.IsFamilyCurveBased() && element.IsLineBasedElement() && !element.IsPointFaceBasedDetail() &&
                (!element.IsHosted() || !element.IsPointBasedElement());

            if (isLineBasedElement)
            {
                tggRulesEnumerable = tggConfig.TaggingRules.Where(x => x.GroupId == (int)TagGroupId.HorzWallCols);
            }
            else if (tggConfig.TaggingRules.Any(x => x.Category == elCategoryId))
            {
                tggRulesEnumerable = tggConfig.TaggingRules.Where(x => x.Category == elCategoryId);
            }
            else if (element.IsColumn())
            {
                tggRulesEnumerable = tggConfig.TaggingRules.Where(x => x.GroupId == (int)TagGroupId.HorzFamily);
            }
            else if (element.IsPointFaceBasedDetail())
            {
                tggRulesEnumerable = tggConfig.TaggingRules.Where(x => x.GroupId == (int)TagGroupId.SpecGroup);
            }
            else if (element.IsHosted() && element.IsPointBasedElement())
            {
                tggRulesEnumerable = tggConfig.TaggingRules.Where(x => x.GroupId == (int)TagGroupId.HorzHostedOrientedElem);
            }
            else if (element.IsPointBasedElement())
            {
                tggRulesEnumerable = tggConfig.TaggingRules.Where(x => x.GroupId == (int)TagGroupId.HorzRev);
            }

            if (tggRulesEnumerable == null)
                return new List<TaggingDetails>();

            // Point-face-based details whose category id is -1 are looked up as structural
            // connections, so filter parameters are still found for them.
            elCategoryId = elCategoryId == -1 && element.IsPointFaceBasedDetail() ? (int)BuiltInCategory.OST_StructConnections : elCategoryId;

            var ptFilters = SmartTags.SmartTagsInitializer.TaggingAvailableFilterParametersProviderByCategory(elCategoryId);

            // Keeps only rules whose common filters, built with the category's filter parameters,
            // accept this element.
            tggRulesEnumerable = tggRulesEnumerable.Where(r => new CommonControls.Filtering.Implementations.Persistance.TypesFilterInstance(r.CommonSettings.Filters, ptFilters).AllowElement(element));

            // A detail survives when its template GUID is not "-1" and its view type equals the
            // element's. It also survives for columns, for Parts tagged by a Section detail in an
            // Elevation classification, and for unhosted point-based elements that are not
            // point-face-based details. Because && binds tighter than ||, the Parts condition and
            // the point-based condition are separate alternatives.
            return tggRulesEnumerable.SelectMany(x => x.TaggingDetails)
                .Where(x => (x.ViewType == vtype ||
                    element.IsColumn() ||
                    (element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Parts && x.ViewType == ElementViewType.Section && vtype == ElementViewType.Elevation ||
                    element.IsPointBasedElement() && !element.IsHosted() && !element.IsPointFaceBasedDetail())) &&
                    x.TaggingTemplate.TaggingGUID.GUID != "-1").ToList();
        }
        /// <summary>
        /// Finds tag types by category name. It first drops the last letter, so "Structural
        /// Columns" looks for "Structural Column Tags". For names ending in "ies" it tries the "y"
        /// form, so "Assemblies" becomes "Assemblys" and then looks for "Assembly Tags". Next it
        /// tries the name plus " Tags", using that rewritten name when the "ies" step ran. Only
        /// when all of these find nothing are the given tag categories matched by id.
        /// </summary>
        private List<FamilySymbol> GetTagCategoryForElement(Element element, BuiltInCategory[] tryCategory = null)
        {
            string cName = element.Category.Name;
            List<FamilySymbol> els = new FilteredElementCollector(element.Document)
                .OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().Where(f => f.Family.FamilyCategory.IsTagCategory
                    && f.Family.FamilyCategory.Name == cName.Remove(cName.Length - 1) + " Tags").ToList();

            if (els.Count == 0)
            {
                if (cName.EndsWith("ies"))
                {
                    cName = cName.Remove(cName.Length - 3) + "ys";

                    els = new FilteredElementCollector(element.Document)
                        .OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().Where(f => f.Family.FamilyCategory.IsTagCategory
                            && f.Family.FamilyCategory.Name == cName.Remove(cName.Length - 1) + " Tags").ToList();
                }
            }

            if (els.Count == 0)
            {
                els = new FilteredElementCollector(element.Document)
                    .OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().Where(f => f.Family.FamilyCategory.IsTagCategory
                        && f.Family.FamilyCategory.Name == cName + " Tags").ToList();
            }

            // The fallback categories add every tag type of each category, so the list can hold
            // types from several tag families.
            if (els.Count == 0 && tryCategory != null && tryCategory.Length != 0)
            {
                foreach (BuiltInCategory category in tryCategory)
                    els.AddRange(new FilteredElementCollector(element.Document)
                        .OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().Where(f => f.Family.FamilyCategory.IsTagCategory
                            && f.Family.FamilyCategory.Id.IntegerValue == (int)category).ToList());
            }

            return els;
        }

        /// <summary>
        /// Fills the list only when it is empty. CreateSmartTags adds each placed tag's outline, so
        /// after the first tag of a view the call does nothing. The outlines come from the tags
        /// persisted on the view that still exist and have a bounding box in it.
        /// </summary>
        private static void InitTagsOutlines(Document doc, View view, List<Outline> tagsOutlines)
        {
            if (tagsOutlines.Count == 0)
            {
                var viewTags = ViewTags.GetViewTags(view, "SmartViewTags");

                viewTags.DeleteMissingTags(doc);

                foreach (var item in viewTags.GetTagElements(doc))
                {
                    var boundingBoxOfTag = item.get_BoundingBox(view);

                    if (boundingBoxOfTag == null)
                        continue;

                    var outline = boundingBoxOfTag.GetOutline();

                    if (outline != null)
                        tagsOutlines.Add(outline);
                }
            }
        }
        /// <summary>
        /// Tags each visible element for every tagging detail that applies to it. Each tag is
        /// created at the element's preferred edge point and centred on that point. It is then
        /// pushed out of the element by half the computed distance, optionally shifted by the
        /// configured offsets, and moved away from earlier tags. Every placed tag's outline is
        /// added to the shared list and its element to the returned ViewTags. A failure on one
        /// element is ignored and the loop moves on; a failure outside the loop returns whatever
        /// list was built so far.
        /// </summary>
        private ViewTags CreateSmartTags(Document doc, View view,
            RevitAssemblyViewType vType,
            TaggingConfiguration taggingConfiguration, TagMode tagMode,
            List<Element> elements, Transaction tr, ViewTags currentViewsPersistedTags = null)
        {
            bool leaderVis = true;
            TagOrientation tOrient = TagOrientation.Horizontal;

            // Only non-type elements the view collector returns for this view count as visible, so
            // elements passed in but hidden in the view are skipped.
            ICollection<ElementId> visibleIds = new FilteredElementCollector(view.Document, view.Id)
                .WhereElementIsNotElementType().ToElementIds();

            var visibleMembersToTag
                = elements.Where(x => visibleIds.Contains(x.Id)).ToList();

            var viewTags = currentViewsPersistedTags ?? new ViewTags();

            try
            {

                // Refreshes the axis, plane and direction state for this view before any element
                // is classified.
                InitalizeByView(view);

                // Shared across all elements of the view, so each new tag avoids the outlines of
                // tags placed earlier in the same run.
                var tagsOutlines = new List<Outline>();
                
                foreach (var e in visibleMembersToTag)
                {
                    if (e.Category != null)
                        try
                        {
                            // An element whose "Visibility" parameter is present, has a value and
                            // is 0 is not tagged.
                            var param = e.GetParameter("Visibility");

                            if (param != null && param.HasValue && param.AsInteger() == 0)
                            {
                                continue;
                            }

                            var vtype = GetElementViewType(new ElementOrLinkedElement(e, doc), _viewPlane, _elementViewTypeDirection);

                            var tagDetailsList = GetTaggingDetails(e.Category.Id.IntegerValue, vtype, e, taggingConfiguration);

                            PlacePointInPrefferedElementEdgePosition placePointInPrefferedElementEdgePosition = null;

                            foreach (var tagD in tagDetailsList)
                            {
                                // correct the categories and possibilities to search tags
                                var tagCat = TaggingRule.GetCategoryTagFromCategory(e.Category.Id.IntegerValue);

                                // Recomputed for every detail even though it depends only on the
                                // element; an empty result skips this detail.
                                var els = GetTagCategoryForElement(e, tagCat);

                                if (els.Count == 0)
                                    continue;

                                ElementId tagFamilyElId = null;

                                int tagIdInt = -1;

                                // A numeric template GUID is read as an element id. If that id is
                                // not among the candidate tag types, the type is found by matching
                                // "Family : Type" against the template name, and when neither
                                // works the detail is skipped.
                                if (int.TryParse(tagD.TaggingTemplate.TaggingGUID.GUID, out tagIdInt))
                                    tagFamilyElId = new ElementId(tagIdInt);

                                if ((tagFamilyElId == null || !els.Any(x => x.Id.IntegerValue == tagFamilyElId.IntegerValue)))
                                {
                                    if (!els.Any(x => x.FamilyName + " : " + x.Name == tagD.TaggingTemplate.TaggingGUID.Name))
                                        continue;

                                    var tagfamilyInstance = els.FirstOrDefault(x => x.FamilyName + " : " + x.Name == tagD.TaggingTemplate.TaggingGUID.Name);

                                    tagFamilyElId = new ElementId(tagfamilyInstance.Id.IntegerValue);
                                }

                                // Created lazily, once per element, and reused by all of that
                                // element's details. It is also later used for the push-out
                                // measure and the intersection check.
                                if (placePointInPrefferedElementEdgePosition == null)
                                    placePointInPrefferedElementEdgePosition = new PlacePointInPrefferedElementEdgePosition(e, view);

                                leaderVis = tagD.LeaderConfig.TagWithLeader;
                                tOrient = tagD.TagOrientation;

                                var tagHeadPosition = placePointInPrefferedElementEdgePosition.GetPoint(tagD);

                                var famInst = e as FamilyInstance;

                                // For family instances a non-zero face offset moves the head along
                                // the facing orientation. For example, an offset of 0.2 with
                                // facing (0,1,0) adds (0,0.2,0).
                                if (famInst != null && tagD.PreferredPosition.VerticalOffsetByElementFace != 0)
                                    tagHeadPosition += famInst.FacingOrientation * tagD.PreferredPosition.VerticalOffsetByElementFace;

                                ITagElement iTagElement = null;

                                Room room;
                                if ((room = e as Room) != null)
                                {
                                    // Room tags take a UV point, so only X and Y of the head
                                    // position are used.
                                    var uvHeadPosition = new UV(tagHeadPosition.X, tagHeadPosition.Y);

                                    iTagElement = new TagRoom(doc.Create.NewRoomTag(new LinkElementId(room.Id), uvHeadPosition, view.Id));
                                }
                                else
                                {
                                    iTagElement = new TagIndependent(IndependentTagUtils.CreateTag(doc, view, e, false, tagMode, tOrient, tagHeadPosition));
                                }

                                if (iTagElement == null || iTagElement.GetElement() == null)
                                    continue;

                                // Delete if no BB, view dependent
                                if (iTagElement.get_BoundingBox(view) == null)
                                {
                                    doc.Delete(iTagElement.GetElement().Id);

                                    continue;
                                }

                                if (iTagElement != null && tagFamilyElId != null)
                                    iTagElement.ChangeTypeId(tagFamilyElId);

                                // When the detail wants a leader, the leader is switched off while
                                // the tag is positioned and switched back on after placement. When
                                // no leader is wanted, the leader is left as created.
                                if (leaderVis)
                                    if (iTagElement != null)
                                        iTagElement.HasLeader = false;

                                var tBBox = iTagElement.get_BoundingBox(view);

                                // Moves the head so that the bounding box centre lands where the
                                // head was. For example, a head at (0,0,0) with box centre
                                // (1,0.5,0) gives a delta of (-1,-0.5,0).
                                var cToolBoxTag = iTagElement.TagHeadPosition - (tBBox.Min + tBBox.Max) / 2;

                                iTagElement.TagHeadPosition += cToolBoxTag;
                                // move position from element

                                var offsetOutOfElementDelta = PrefferedPositionPushOutOfElement(iTagElement.GetElement(), view, tagD, placePointInPrefferedElementEdgePosition.GetElementForGeometryMeasure(), null);

                                // Only half of the computed push-out is applied to the tag.
                                offsetOutOfElementDelta *= 0.5;

                                // Room tags are moved through their location; other tags move by
                                // head position.
                                if (e is Room)
                                {
                                    (iTagElement.GetElement() as RoomTag).Location.Move(offsetOutOfElementDelta);
                                }

                                else
                                    iTagElement.TagHeadPosition += offsetOutOfElementDelta;

                                // Update tBBox
                                tBBox = iTagElement.get_BoundingBox(view);

                                // Create Outline of bounding box
                                var est = tBBox.GetOutline();
                                // The outline taken from the refreshed bounding box is shifted by
                                // the same push-out delta; this outline is what the overlap search
                                // and later tags use.
                                est.MinimumPoint += offsetOutOfElementDelta;
                                est.MaximumPoint += offsetOutOfElementDelta;


                                // Runs its load only while the shared list is still empty, so
                                // persisted tags enter the list before the first overlap check of
                                // the view.
                                InitTagsOutlines(doc, view, tagsOutlines);

                                // Apply influence parameters

                                var tagOffsetByInfluenceParameters = TagOffset(view, tagD, offsetOutOfElementDelta);

                                tBBox = iTagElement.get_BoundingBox(view);

                                var estTag = tBBox.GetOutline();
                                estTag.MinimumPoint += offsetOutOfElementDelta;
                                estTag.MaximumPoint += offsetOutOfElementDelta;

                                // The configured offsets are applied only when they change the
                                // outline and the shifted outline does not intersect the element.
                                // When both positions are Center, the intersection check is
                                // skipped and the offset is always applied.
                                if (!tagOffsetByInfluenceParameters.IsAlmostEqualTo(XYZ.Zero))
                                {
                                    estTag.MinimumPoint += tagOffsetByInfluenceParameters;
                                    estTag.MaximumPoint += tagOffsetByInfluenceParameters;

                                    // Корекция для Spec Group размерений верт/хор, чтобы не залезали на деталь
                                    bool checkIfTagAndElementIntersects = (tagD.PreferredPosition.TagginRulePositionHorizontal != TagginRulePositionHorizontal.Center ||
                                        tagD.PreferredPosition.TagginRulePositionVertical != TagginRulePositionVertical.Center) &&
                                        TagOverlapFixer.CheckIfTagAndElementIntersects(estTag, e, view, placePointInPrefferedElementEdgePosition);

                                    if (!checkIfTagAndElementIntersects)
                                    {
                                        est = estTag;

                                        iTagElement.TagHeadPosition += tagOffsetByInfluenceParameters;
                                    }
                                }

                                // The outline is used for the overlap search and then added to
                                // the list so later tags avoid this one.
                                var positionDelta = TagOverlapFixer.AvoidOverlapForTags(doc, view,
                                    tagsOutlines,
                                    e, tagD, iTagElement, est);

                                // Applies the delta returned by the overlap search to the tag,
                                // using the outline that was searched.
                                TagOverlapFixer.ApplyMoveAfterOverlap(e, iTagElement.GetElement(), positionDelta, est);

                                // Adding the outline after placement makes every later tag of this
                                // view avoid this one.
                                tagsOutlines.Add(est);

                                viewTags.TagInstances.Add(new ViewTagInstance(iTagElement.GetElement()));

                                if (leaderVis)
                                    if (iTagElement != null)
                                        iTagElement.HasLeader = true;

                                // The leader end condition is set for every placed tag, whether or
                                // not a leader was restored.
                                iTagElement.LeaderEndCondition = tagD.LeaderConfig.LeaderEndCondition;
                            }
                            // Cleared after all details of the element, so the next element gets
                            // its own placement helper.
                            placePointInPrefferedElementEdgePosition = null;
                        }
                        catch (Exception)
                        {

                        }

                    // Checked after each element, so a cancel stops tagging mid-view while keeping
                    // the tags already placed and recorded.
                    if (Ac.ProgressBar.Progress.IsShown && Ac.ProgressBar.Progress.WasTerminatedByUser) break;
                }
            }
            catch (Exception)
            {

            }

            return viewTags;
        }

        /// <summary>
        /// Builds the shift from the configured offsets. A horizontal offset runs along
        /// RightDirection and a vertical one along UpDirection. In HostedElemL mode with a non-zero
        /// push-out, each offset instead runs along the normalized push-out direction. Example:
        /// HorizontalOffset 0.5 and VerticalOffset 0 in Left mode give 0.5 × RightDirection.
        /// </summary>
        private static XYZ TagOffset(View view,
            TaggingDetails tagD,
            XYZ offsetOutOfElement)
        {
            XYZ doubHrzShift = XYZ.Zero;
            if (tagD.PreferredPosition.HorizontalOffset != 0)
            {
                if (tagD.PreferredPosition.TagginRulePositionHorizontal == TagginRulePositionHorizontal.HostedElemL && !offsetOutOfElement.IsAlmostEqualTo(XYZ.Zero))
                {
                    doubHrzShift = offsetOutOfElement.Normalize() * tagD.PreferredPosition.HorizontalOffset;
                }
                else
                {
                    doubHrzShift = view.RightDirection * tagD.PreferredPosition.HorizontalOffset;
                }
            }

            XYZ doubVrShift = XYZ.Zero;
            if (tagD.PreferredPosition.VerticalOffset != 0)
            {
                if (tagD.PreferredPosition.TagginRulePositionVertical == TagginRulePositionVertical.HostedElemL && !offsetOutOfElement.IsAlmostEqualTo(XYZ.Zero))
                {
                    doubVrShift = offsetOutOfElement.Normalize() * tagD.PreferredPosition.VerticalOffset;
                }
                else
                {
                    doubVrShift = view.UpDirection * tagD.PreferredPosition.VerticalOffset;
                }
            }

            // Both parts are added, so in HostedElemL mode on both axes the two offsets stack
            // along the same push-out direction.
            return doubHrzShift + doubVrShift;
        }

    }
}
