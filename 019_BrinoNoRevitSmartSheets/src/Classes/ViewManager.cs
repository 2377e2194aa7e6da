/*
 * Gathers the active Revit document's views and schedules into sorted dictionaries keyed by each
 * ViewInfo's DisplayName. It maps views to and from the viewports or schedule sheet instances that
 * place them on sheets, and duplicates views under generated numbered names. An instance captures
 * the active UI document and a views-category collector when it is built. GetViewsAll and
 * GetSchedules fill their caches on the first call and return the same dictionary after that.
 * DuplicateView works inside a SubTransaction, so the caller must already hold an open
 * transaction; it names the copy through GetNewViewName1, which fills the views cache through
 * GetViews(true) before the copy is added to that cache. The static lookups need no instance, but
 * when no dictionary is passed, GetView builds one from a new ViewManager.
 */
using Ac;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Revit.Extentions.Common;
using BrinoNo.Revit.Menu.AcGui;
using BrinoNo.Revit.SmartSheets.Forms;
using BrinoNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using uA = Autodesk.Revit.UI;
using BrinoNo.Revit.Setting.ProjectManagment;
using static BrinoNo.GlobalConstants.PathConstants;

namespace BrinoNo.Revit.SmartSheets.Classes
{
    /// <summary>
    /// Holds per-instance caches, so a long-lived instance keeps returning the view lists it read
    /// first and only sees later changes that DuplicateView writes into them.
    /// </summary>
    public class ViewManager
    {



        /// <summary>
        /// Cache filled by GetViewsAll and keyed by ViewInfo.DisplayName; it stays null until that
        /// first call, and DuplicateView adds or replaces entries in it.
        /// </summary>
        SortedDictionary<string, ViewInfo> views;
        /// <summary>
        /// Cache filled once by GetSchedules; later calls return it unchanged even if schedules are
        /// added to the model.
        /// </summary>
        SortedDictionary<string, ViewInfo> schedules;
        /// <summary>
        /// Captured from the active UI document at construction and used only to seed the category
        /// collector.
        /// </summary>
        uA::UIDocument m_Document = null;
        /// <summary>
        /// Narrowed to the views category in the constructor and shared by GetSchedules and
        /// GetViewsAll; filters applied to a FilteredElementCollector stay on it, so the class
        /// filter added in GetSchedules remains for later enumerations.
        /// </summary>
        FilteredElementCollector m_categoryCollector = null;
        FilteredElementCollector m_scheduleCollector = null;



        /// <summary>
        /// Needs an active UI document when constructed; the collector is set up here but not
        /// enumerated until a Get method runs.
        /// </summary>
        public ViewManager()
        {


            m_Document = CommonUiApplication.Application.ActiveUIDocument;
            m_categoryCollector = new FilteredElementCollector(m_Document.Document);
            m_categoryCollector.OfCategory(BuiltInCategory.OST_Views);
        }

        /// <summary>
        /// Keeps only non-template schedule views whose names do not contain the revision-schedule
        /// caption and that expose a sheet-number parameter. Because Add is used here, a second
        /// schedule with the same display name raises ArgumentException instead of being skipped as
        /// in GetViewsAll.
        /// </summary>
        public SortedDictionary<string, ViewInfo> GetSchedules()
        {
            if (schedules == null)
            {
                schedules = new SortedDictionary<string, ViewInfo>();

                var classFilter = new ElementClassFilter(typeof(View));

                foreach (Element view in m_categoryCollector.WherePasses(classFilter))
                {

                    if (view is View _view && !_view.IsTemplate && _view.ViewType == ViewType.Schedule && !_view.Name.Contains(GlobalConstantsSS.Caption_Revision_Schedule))
                    {
                        Parameter param = view.GetParameter(BuiltInParameter.VIEWPORT_SHEET_NUMBER);



                        // The parameter's value is not read; a parameter that is present acts only
                        // as a filter, and views without it are left out.
                        if (param != null)
                        {

                            var vi = GetInfo(_view);

                            if (vi != null)
                            {
                                string displayName = vi.DisplayName;
                                schedules.Add(displayName, vi);
                            }


                        }
                    }

                }

            }


            return schedules;
        }

        /// <summary>
        /// Builds a new ViewInfo snapshot from one view on every call. Missing sheet-number,
        /// description and level parameters leave those fields as empty strings, and the
        /// sheet-number value is stored in the Type field.
        /// </summary>
        public static ViewInfo GetInfo(View view)
        {
            Parameter param = view.GetParameter(BuiltInParameter.VIEWPORT_SHEET_NUMBER);
            string associatedSheetName = "";
            string titleOnSheet = "";
            string level = "";
            AssemblyInstance ai = null;
            // An invalid assembly id leaves ai null, which GetViewsInVieportsAssembly later uses
            // to tell non-assembly views apart.
            if (view.AssociatedAssemblyInstanceId == ElementId.InvalidElementId) { }
            else
            {
                var element = CollectorUtils.GetElement(view.Document, view.AssociatedAssemblyInstanceId);
                // The id can point to an element that is not an assembly instance; in that case ai
                // also stays null.
                if (element != null && element is AssemblyInstance)
                {
                    ai = element as AssemblyInstance;
                }
            }

            if (param != null) { associatedSheetName = param.AsString(); }

            // The null-conditional and the ?? give an empty title when the description parameter
            // is missing or has no string value.
            titleOnSheet = view.GetParameter(BuiltInParameter.VIEW_DESCRIPTION)?.AsString() ?? "";
            param = view.GetParameter(BuiltInParameter.VIEW_ASSOCIATED_LEVEL_NAME);
            if (param != null)
            {
                level = param.AsString();
            }
            var objectTypeName = "";

            // The view's element type name is used; a view whose type is not an ElementType keeps
            // an empty ObjectTypeName.
            var type = view.GetObjectTypeAsElement() as ElementType;
            if (type != null)
            {
                objectTypeName = type.Name;
            }

            return new ViewInfo()
            {
                Name = view.Name,
                Type = associatedSheetName,
                Id = view.Id.IntegerValue,
                CropActive = view.CropBoxActive,
                CropVisible = view.CropBoxVisible,
                Scale = view.Scale,
                TitleOnSheet = titleOnSheet,
                AsociatedLevel = level,
                ViewType = view.ViewType,
                View = view,
                AssemblyInstance = ai,
                ObjectTypeName = objectTypeName,
                isMainView = ElementBrowserSS.IsMainView(view)
            };





        }

        /// <summary>
        /// Scans only elements owned by the sheet and returns the first viewport whose sheet-number
        /// parameter equals the view's own sheet-number value and whose view name equals view.Name;
        /// it returns null when none matches.
        /// </summary>
        public static Element GetViewport(View view, ViewSheet sheet)
        {
            Element viewport = null;
            FilteredElementCollector fec = new FilteredElementCollector(sheet.Document, sheet.Id);
            fec.OwnedByView(sheet.Id);



            IList<Element> elements = fec.ToElements();

            var paramViewName = view.GetParameter(BuiltInParameter.VIEWPORT_SHEET_NUMBER);

            foreach (Element e in elements)
            {
                // Other elements owned by the sheet, such as annotations, are passed over by
                // category before their parameters are read.
                if (e.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Viewports)
                {
                    var pv = e.GetParameter(BuiltInParameter.VIEW_NAME);
                    var ps = e.GetParameter(BuiltInParameter.VIEWPORT_SHEET_NUMBER);
                    if (paramViewName.AsString() == ps.AsString() && pv.AsString() == view.Name)
                    {
                        viewport = e;
                        break;
                    }
                }
            }





            return viewport;
        }

        /// <summary>
        /// Passes no dictionary, so each call builds a new ViewManager and view list inside the
        /// three-argument overload, with assembly sheets included.
        /// </summary>
        public static View GetView(Element viewPort)
        {
            return GetView(viewPort, null, true);


        }

        /// <summary>
        /// Resolves by the stored integer Id in the currently active document, not in view's own
        /// document; returns null when that element is not a View.
        /// </summary>
        [Obsolete]
        public static View GetView(ViewInfo viewInfo)
        {

            ElementId wantedId = new ElementId(viewInfo.Id);
            return CollectorUtils.GetElement(CommonUiApplication.Application.ActiveUIDocument.Document, wantedId) as View;



        }


        /// <summary>
        /// The original name is only a starting point; GetNewViewName1 turns it into a numbered
        /// variant, for example "Plan" into "Plan(1)" when no numbered copies exist.
        /// </summary>
        public View DuplicateView(View original)
        {
            return DuplicateView(original, original.Name);

        }

        /// <summary>
        /// Copies every writable parameter value from one element to the same-definition parameter
        /// on another, skipping view name, detail number and sheet number. The view-name lookup has
        /// no null check, so from must have a view-name parameter. Each Set runs in its own try, so
        /// one rejected value does not stop the rest, and parameters with storage type None are
        /// left alone.
        /// </summary>
        internal static void CopyElementProperties(Element from, Element to)
        {

            var values = from.ParametersSet();
            foreach (Parameter p in values)
            {

                // The detail- and sheet-number lookups use ?., so when from lacks one of them the
                // comparison is against null and excludes nothing.
                if (!p.IsReadOnly && p.Definition.Name != from.GetParameter(BuiltInParameter.VIEW_NAME).Definition.Name
                    && p.Definition.Name != from.GetParameter(BuiltInParameter.VIEWER_DETAIL_NUMBER)?.Definition.Name

                    && p.Definition.Name != from.GetParameter(BuiltInParameter.VIEWER_SHEET_NUMBER)?.Definition.Name
                    )
                {

                    // Matching is by Definition, so only parameters that the destination also
                    // carries are written; others are silently passed over.
                    var destinationParam = to.GetParameter(p.Definition);

                    if (destinationParam != null)
                    {
                        try
                        {
                            switch (p.StorageType)
                            {
                                case StorageType.Double:
                                    destinationParam.Set(p.AsDouble());

                                    break;
                                case StorageType.ElementId:
                                    var val = p.AsElementId();

                                    destinationParam.Set(val);

                                    break;
                                case StorageType.Integer:
                                    destinationParam.Set((p.AsInteger()));
                                    break;
                                case StorageType.String:
                                    destinationParam.Set(p.AsString());


                                    break;
                                default:
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recreates room tags and detail curves owned by from inside to, then hides in to the
        /// elements that are hidden in from. Each source element is handled in its own try, so one
        /// failed creation does not stop the others.
        /// </summary>
        static void CopyViewElements(View from, View to, ref SubTransaction subTransaction)
        {


            int theScale = to.Scale;

            FilteredElementCollector fec = new FilteredElementCollector(from.Document);
            fec.OwnedByView(from.Id);


            IList<Element> eOwnedelements = fec.ToElements();


            foreach (Element e in eOwnedelements)
            {
                try
                {
                    // The list of elements owned by the target view is rebuilt for every source
                    // element, so elements created on earlier passes are included in the Contains
                    // check.
                    FilteredElementCollector fecSchedule = new FilteredElementCollector(to.Document);
                    fecSchedule.OwnedByView(to.Id);


                    IList<Element> eOwned = fecSchedule.ToElements();

                    if (!eOwned.Contains(e))
                    {
                        if (e is RoomTag)
                        {
                            RoomTag tag = e as RoomTag;

                            // The new tag is placed at the XY center of the old tag's bounding box
                            // in the source view, and CorrectPosition then adjusts it inside the
                            // target view.
                            var pt = GetCenterPoint(tag.get_BoundingBox(from));

                            var newTag = CommonUiApplication.Application.ActiveUIDocument.Document.Create.NewRoomTag(null, pt, to.Id);

                            SheetManager.CorrectPosition(pt, newTag, to);
                        }
                        else if (e is DetailCurve)
                        {
                            try
                            {

                                DetailCurve dc = e as DetailCurve;

                                // The copy reuses the source curve's geometry unchanged and is
                                // created through the active document's creation object in the
                                // target view.
                                DetailCurve newDC = CommonUiApplication.Application.ActiveUIDocument.Document.Create.NewDetailCurve(to, dc.GeometryCurve);
                            }
                            catch { }
                        }

                    }



                }

                catch (Exception)
                {

                }

            }
            try
            {
                List<ElementId> hiddenIds = new List<ElementId>();

                // Collects the view-independent elements visible in the target view, the only
                // candidates for the hiding step below.
                FilteredElementCollector fecScheduleViewSpecyfic = new FilteredElementCollector(to.Document, to.Id);
                fecScheduleViewSpecyfic.WhereElementIsViewIndependent();

                IList<Element> eViewSpecyfic = fecScheduleViewSpecyfic.ToElements();

                // With nothing to hide or compare, the caller's subtransaction, passed by ref, is
                // rolled back here and the method returns early.
                if (eViewSpecyfic.Count == 0)
                {
                    try
                    {
                        subTransaction.RollBack();
                        return;
                    }
                    catch { }
                }
                foreach (Element e in eViewSpecyfic)
                {
                    // An element is hidden in the copy only when it is hidden in the source and
                    // the target view allows hiding it; all such ids are hidden in one call.
                    if (e.IsHidden(from))
                    {
                        if (e.CanBeHidden(to))
                        {
                            hiddenIds.Add(e.Id);

                        }
                    }
                }
                if (!CollectionUtils.IsNullOrEmptyIList(hiddenIds))
                {
                    ViewUtils.HideElements(to, hiddenIds);

                }


            }
            catch { }

        }

        /// <summary>
        /// Returns the midpoint of the box in X and Y and drops Z; for Min (2, 4) and Max (6, 10)
        /// it gives ((6-2)/2+2, (10-4)/2+4) = (4, 7).
        /// </summary>
        public static UV GetCenterPoint(BoundingBoxXYZ box)
        {
            double x = (box.Max.X - box.Min.X) / 2 + box.Min.X;
            double y = (box.Max.Y - box.Min.Y) / 2 + box.Min.Y;

            return new UV(x, y);
        }

        /// <summary>
        /// Loads the full sheet list from SheetManager on every call; callers checking many views
        /// can pass a list they loaded once to the three-argument overload.
        /// </summary>
        public static bool IsPlaced(View view)
        {
            SortedDictionary<string, SheetInfo> sheets = SheetManager.GetSheets();
            return IsPlaced(sheets, view);
        }

        /// <summary>
        /// Creates a model line from p1 to p2 on a new sketch plane through p1 spanned by the X and
        /// Y axes, which gives a horizontal plane at p1's elevation.
        /// </summary>
        static ModelCurve DrawLine(View view, XYZ p1, XYZ p2)
        {
            Autodesk.Revit.Creation.Document doc = view.Document.Create;
            Autodesk.Revit.Creation.Application app = view.Document.Application.Create;
            Plane plane = PlaneUtils.NewPlane(new XYZ(1.0, 0.0, 0.0), new XYZ(0.0, 1.0, 0.0), p1);
            SketchPlane sketch_plane = PlaneUtils.NewSketchPlane(view.Document, plane);



            Line line = LineUtils.NewLine(p1, p2, true);

            return doc.NewModelCurve(line, sketch_plane);



        }
        /// <summary>
        /// Deletes each element in garbage through DocumentUtils, each from the document it belongs
        /// to.
        /// </summary>
        public static void ShrinkView(View view, IEnumerable<Element> garbage)
        {
            foreach (Element e in garbage)
            {
                DocumentUtils.DeleteElement(e.Document, e);
            }
        }

        /// <summary>
        /// Walks every viewport instance in the active document, resolves its view through GetView
        /// with the given dictionary, and keys the result by DisplayName, keeping the first entry
        /// for a repeated name. Schedule sheet instances are not of this category, so they are not
        /// collected here. Passing null views makes each GetView call build its own ViewManager.
        /// </summary>
        public static SortedDictionary<string, ViewInfo> GetViewsInVieports(SortedDictionary<string, ViewInfo> views, bool includeAssemblySheets)
        {
            SortedDictionary<string, ViewInfo> viewsInViewPorts = new SortedDictionary<string, ViewInfo>();

            FilteredElementCollector collector = new FilteredElementCollector(CommonUiApplication.Application.ActiveUIDocument.Document);
            collector.OfCategory(BuiltInCategory.OST_Viewports).WhereElementIsNotElementType();

            foreach (Element e in collector)
            {
                // Only view-specific elements are resolved; GetView would throw for any element
                // outside the viewport and schedule-graphics categories.
                if (e.ViewSpecific)
                {
                    View view = GetView(e, views, includeAssemblySheets);
                    if (view != null)
                    {
                        ViewInfo viewInfo = GetInfo(view);
                        if (viewInfo != null)
                        {
                            if (!viewsInViewPorts.ContainsKey(viewInfo.DisplayName))
                            {
                                viewsInViewPorts.Add(viewInfo.DisplayName, viewInfo);
                            }
                        }
                    }
                }
            }

            return viewsInViewPorts;
        }


        /// <summary>
        /// Keeps only the placed views whose ViewInfo has an assembly instance, which GetInfo sets
        /// from the view's associated assembly id.
        /// </summary>
        [Obsolete]
        public static SortedDictionary<string, ViewInfo> GetViewsInVieportsAssembly(SortedDictionary<string, ViewInfo> views)
        {
            var viewsInViewPorts = new SortedDictionary<string, ViewInfo>();
            SortedDictionary<string, ViewInfo> viewsInViewPortsAll = GetViewsInVieports(views, true);
            IEnumerable<ViewInfo> viewInViewPortsAssembly = (from item in viewsInViewPortsAll where item.Value.AssemblyInstance != null select item.Value);
            foreach (var item in viewInViewPortsAssembly)
            {
                // The source keys are already unique, so Add cannot meet a duplicate here.
                viewsInViewPorts.Add(item.DisplayName, item);

            }


            return viewsInViewPorts;
        }

        /// <summary>
        /// Duplicates a view inside its own SubTransaction, copies template, crop, scale and
        /// parameters, and records the copy in the views cache. It returns null, with the
        /// subtransaction rolled back, when no name can be built, when duplication fails or when
        /// any step throws.
        /// </summary>
        public View DuplicateView(View original, string duplicateName)
        {

            SubTransaction shrinkTransaction = new SubTransaction(original.Document);
            shrinkTransaction.Start();


            View viewDup = null;

            try
            {


                // Braces are stripped and a bracketed counter is set; a null result means the
                // wanted name had a ')' before its '(' or no ')' after it.
                duplicateName = GetNewViewName1(duplicateName, original.ViewType);

                if (duplicateName == null)
                {
                    // This return still runs the finally block, which rolls back the started
                    // subtransaction.
                    return null;
                }
                viewDup = DuplicateView1(original, duplicateName);

                if (viewDup != null)
                {

                    // Template and crop settings are assigned directly after duplication, because
                    // DuplicateView1 returns the bare copy.
                    viewDup.ViewTemplateId = original.ViewTemplateId;
                    viewDup.CropBoxActive = original.CropBoxActive;
                    viewDup.CropBoxVisible = original.CropBoxVisible;
                    // Schedules keep their own scale. Precedence makes the next test read as "not
                    // a 3D view, or an orthographic 3D view whose original scale is nonzero", so
                    // non-3D views always get the original scale.
                    if (viewDup is ViewSchedule)
                    {

                    }
                    else if (viewDup is View3D == false || (viewDup as View3D).IsPerspective == false && original.Scale != 0)
                    {

                        viewDup.Scale = original.Scale;
                    }


                    CopyElementProperties(original, viewDup);
                    // If copying parameters left the subtransaction in any state other than
                    // Started, the method gives up with null, and the finally block has nothing
                    // left to roll back.
                    if (shrinkTransaction.GetStatus() != TransactionStatus.Started)
                    {
                        return null;
                    }

                    // For detail, section and elevation copies, the phase filter and phase
                    // parameters are set separately inside their own try, so a failure here keeps
                    // the copy.
                    if (viewDup.ViewType == ViewType.Detail || viewDup.ViewType == ViewType.Section || viewDup.ViewType == ViewType.Elevation)
                    {
                        try
                        {
                            var paramVPD = viewDup.GetParameter(BuiltInParameter.VIEW_PHASE_FILTER);
                            double vpdOrigin = 0;
                            if (paramVPD != null)
                            {
                                paramVPD.Set(vpdOrigin);
                            }

                            paramVPD = viewDup.GetParameter(BuiltInParameter.VIEW_PHASE);
                            var paramVPdNew = original.GetParameter(BuiltInParameter.VIEW_PHASE);
                            if (paramVPD != null && paramVPdNew != null)
                            {
                                paramVPD.Set(paramVPdNew.AsDouble());
                            }
                        }
                        catch { }
                    }
                    // The views cache was filled by GetNewViewName1 through GetViews(true), so it
                    // is not null here; an existing entry with the same display name is replaced
                    // by the copy.
                    var viewDupInfo = GetInfo(viewDup);
                    if (viewDupInfo != null)
                    {
                        var viewDupName = viewDupInfo.DisplayName;
                        if (views.ContainsKey(viewDupName))
                        {
                            views.Remove(viewDupName);
                        }
                        views.Add(viewDupName, viewDupInfo);
                    }
                }
                // Commit is the last step in the try; any exception before it sets viewDup to
                // null, and the finally rolls back the still-started subtransaction so the
                // half-made copy is discarded.
                shrinkTransaction.Commit();
            }
            catch { viewDup = null; }
            finally
            {
                if (shrinkTransaction != null && shrinkTransaction.GetStatus() == TransactionStatus.Started) { shrinkTransaction.RollBack(); }
            }






            return viewDup;
        }



        private static View DuplicateView1(View view, string newName)
        {
            // source starts as the view itself and changes only for dependent views, whose copy
            // comes from their primary view.
            ViewDuplicateOption duplicateType;
            View source = view;
            try
            {

                // A view with a primary view is itself dependent and takes no dependents, so its
                // copy is made from the same primary as another dependent, with this view's crop.
                // Other views are copied with their detailing.
                if (view.GetPrimaryViewId().IntegerValue > 0)
                {
                    duplicateType = ViewDuplicateOption.AsDependent;
                    source = CollectorUtils.GetElement(view.Document, view.GetPrimaryViewId()) as View;
                }
                else
                {
                    duplicateType = ViewDuplicateOption.WithDetailing;
                }

                // Schedules always use a plain duplicate, overriding the choice above even for a
                // schedule that has a primary view.
                if (view is ViewSchedule)
                {
                    duplicateType = ViewDuplicateOption.Duplicate;
                }

                // When Revit refuses this option for the source, the localized message with the
                // view's name and id is logged and null is returned.
                if (source.CanViewBeDuplicated(duplicateType))
                {
                    ElementId eid = source.Duplicate(duplicateType);
                    // The document is regenerated before the new element is fetched by the id
                    // returned from Duplicate.
                    DocumentRefreshUtils.RegenerateDocument(view.Document);
                    View duplicate = CollectorUtils.GetElement(view.Document, eid) as View;
                    // A copy made from the primary receives the original dependent view's crop
                    // box, so it shows the same region rather than the primary's.
                    if (source != view) { duplicate.CropBox = view.CropBox; }

                    if (newName != null)
                    {

                        // A rejected name is ignored, so the copy keeps the name Revit gave it and
                        // is still returned.
                        try
                        {
                            duplicate.Name = newName;

                        }
                        catch { }
                    }
                    // A second regeneration follows the crop and name changes before the copy is
                    // handed back.
                    DocumentRefreshUtils.RegenerateDocument(view.Document);
                    return duplicate;

                }
                else
                {
                    Logger.WriteLine(string.Format(Ac.Mui.Localization.GetString("messageViewCanNotBeDuplicated"), view.Name, view.Id));
                }

            }
            catch (Exception)
            {
            }
            return null;

        }

        /// <summary>
        /// Fills the views cache once and then returns it, so addSchedules only matters on the
        /// first call. The outer loop runs at most twice: first over the shared category collector,
        /// then, only when addSchedules is true, over every ViewSchedule instance in the active
        /// document. Templates, titleblock revision schedules and views without a sheet-number
        /// parameter are skipped, and the first view seen under a display name wins.
        /// </summary>
        public SortedDictionary<string, ViewInfo> GetViewsAll(bool addSchedules = false)
        {



            if (views == null)
            {
                views = new SortedDictionary<string, ViewInfo>();

                var enumerator = m_categoryCollector.GetEnumerator();
                bool schedulesAdded = false;
                while (true)
                {
                    while (enumerator.MoveNext())
                    {
                        if (enumerator.Current is View view && !view.IsTemplate)
                        {
                            // Revision schedules placed in title blocks are excluded on both
                            // passes.
                            if (view is ViewSchedule _view && _view.IsTitleblockRevisionSchedule) { continue; }
                            Parameter param = view.GetParameter(BuiltInParameter.VIEWPORT_SHEET_NUMBER);
                            if (param != null)
                            {

                                ViewInfo vi = GetInfo(view);
                                if (vi == null)
                                {
                                    continue;
                                }
                                var displayName = vi.DisplayName;

                                if (!views.ContainsKey(displayName))
                                {


                                    views.Add(displayName, vi);
                                }

                            }
                        }
                    }
                    // With addSchedules false the loop ends after the first pass; with true, the
                    // first check sets schedulesAdded and swaps in the schedule enumerator, and
                    // the check after the second pass ends it.
                    if (schedulesAdded || !addSchedules) { break; }
                    else { schedulesAdded = true; }

                    FilteredElementCollector fec = new FilteredElementCollector(CommonUiApplication.Application.ActiveUIDocument.Document);
                    fec.OfClass(typeof(ViewSchedule)).WhereElementIsNotElementType();
                    enumerator = fec.GetEnumerator();



                }



            }


            return views;
        }

        /// <summary>
        /// Returns a new dictionary holding every entry from GetViewsAll, so callers can add or
        /// remove keys without changing the cache; the ViewInfo objects themselves are shared with
        /// it.
        /// </summary>
        public SortedDictionary<string, ViewInfo> GetViewsWoAssemblyVieports(bool addSchedules = false)
        {
            var views = GetViewsAll(addSchedules);
            var viewsInViewPorts = GetViewsInVieportsAssembly(views);
            var viewsNew = new SortedDictionary<string, ViewInfo>();
            foreach (var item in views)
            {
                viewsNew.Add(item.Key, item.Value);
            }
            return viewsNew;
        }


        /// <summary>
        /// Passes addSchedules on, but it takes effect only if this is the first call that fills
        /// the views cache.
        /// </summary>
        public SortedDictionary<string, ViewInfo> GetViews(bool addSchedules = false)
        {

            return GetViewsWoAssemblyVieports(addSchedules);
        }


        /// <summary>
        /// Finds the element that places a view on a sheet. For a schedule, it returns the first
        /// ScheduleSheetInstance whose ScheduleId equals the view's id, and ssis lets callers pass
        /// a list they loaded once. Otherwise, and for an unplaced schedule, it builds a sheet
        /// title from the view's sheet number and name, for example "A101" and "Plans" giving "A101
        /// - Plans", and searches those sheets.
        /// </summary>
        public static Element GetViewport(View view, List<Element> ssis = null)
        {
            if (view is ViewSchedule viewSchedule)
            {
                if (ssis == null)
                {

                    ssis = CollectorUtils.GetElementsOfClass(view.Document, typeof(ScheduleSheetInstance));

                }
                var elementViewport = (from item in (from item in ssis select new { item = item, ssi = item as ScheduleSheetInstance })
                                       let ssi = item.ssi
                                       let scheduleId = ssi == null ? -1 : ssi.ScheduleId.IntegerValue
                                       where scheduleId == view.Id.IntegerValue
                                       select item.item
                 );
                if (elementViewport.FirstOrDefault() != null)
                {
                    return elementViewport.FirstOrDefault();
                }

            }

            Parameter param;

            // A view without either sheet parameter cannot be placed, so null is returned before
            // any sheet is searched.
            param = view.GetParameter(BuiltInParameter.VIEWER_SHEET_NUMBER);
            string sheetNumber;
            if (param != null)
            {
                sheetNumber = param.AsString();
            }
            else
            {
                return null;
            }
            param = view.GetParameter(BuiltInParameter.VIEWER_SHEET_NAME);
            string sheetName;
            if (param != null)
            {
                sheetName = param.AsString();
            }
            else
            {
                return null;
            }
            ElementId associatedAssemblyInstanceId = view.AssociatedAssemblyInstanceId;
            List<ViewSheet> sheets = null;
            // An empty sheet number or name leaves sheets null, which makes the method return
            // null.
            if (!String.IsNullOrEmpty(sheetName) && !String.IsNullOrEmpty(sheetNumber))
            {
                sheets = SheetManager.GetSheets(sheetNumber + " - " + sheetName);
            }
            Element viewport = null;
            if (sheets != null)
            {
                foreach (ViewSheet sheet in sheets)
                {
                    bool viewportFound = false;

                    FilteredElementCollector fec = new FilteredElementCollector(sheet.Document, sheet.Id);
                    IList<Element> elements = fec.OfCategory(BuiltInCategory.OST_Viewports).ToElements();
                    foreach (Element e in elements)
                    {
                        Parameter parameterViewName = e.GetParameter(BuiltInParameter.VIEW_NAME);
                        Parameter parameterSheetNumber = e.GetParameter(BuiltInParameter.VIEWPORT_SHEET_NUMBER);
                        Parameter parameterViewSheetNumber = view.GetParameter(BuiltInParameter.VIEWPORT_SHEET_NUMBER);
                        if (parameterViewName != null && parameterSheetNumber != null && parameterViewSheetNumber != null)
                        {
                            // A viewport matches on view name and sheet number, and then also on
                            // the assembly instance id it stores, so the same view placed on an
                            // assembly sheet and on a regular sheet are told apart.
                            if (parameterViewName.AsString() == view.Name && parameterSheetNumber.AsString() == parameterViewSheetNumber.AsString())
                            {
                                ElementId associatedAssemblyInstanceIdViewport = e.GetParameter(GlobalConstantsSS.Parameter_Associated_ViewSheet_Assembly_Instance_Id).AsElementId();

                                if (associatedAssemblyInstanceIdViewport == associatedAssemblyInstanceId)
                                {
                                    viewport = e;
                                    viewportFound = true;
                                    break;
                                }
                            }
                        }
                        if (viewportFound) { break; }
                    }
                }
            }
            return viewport;
        }



        /// <summary>
        /// Получает view из viewport
        /// </summary>
        /// <param name="viewPort">viewport</param>
        /// <param name="views">(encodedView, view)</param>
        public static View GetView
            (Element viewPort, SortedDictionary<string, ViewInfo> views, bool includeAssemblySheets = true)
        {
            // Resolves a viewport or schedule sheet instance to its view by building the
            // dictionary key and looking it up; any other category throws ArgumentException. The
            // key is prefixed with the associated assembly element's name when
            // includeAssemblySheets is set and one exists; for example, assembly "A1" and display
            // name "Section 1" give "A1 : Section 1". The view is returned only when that key is
            // in the dictionary, and null otherwise.
            bool viewPortOrScheduleSheetInstance = false;

            if (viewPort.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Viewports ||
                viewPort.Category.Id.IntegerValue == (int)BuiltInCategory.OST_ScheduleGraphics)
            {
                viewPortOrScheduleSheetInstance = true;
            }

            if (!viewPortOrScheduleSheetInstance)
            {
                throw new ArgumentException("Parameter viewPort must be of category " +
                "BuiltInCategory.OST_Viewports or BuiltInCategory.OST_ScheduleGraphics");

            }
            Parameter paramNumber;
            Parameter paramName;


            paramNumber = viewPort.GetParameter(BuiltInParameter.VIEWPORT_SHEET_NUMBER);
            paramName = viewPort.GetParameter(BuiltInParameter.VIEW_NAME);
            Parameter paramViewportSheetNumber = viewPort.GetParameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER);
            Element paramAssociatedViewSheetAssemblyNumber = null;
            if (includeAssemblySheets)
            {
                paramAssociatedViewSheetAssemblyNumber = viewPort.
                    GetParameterValueAsElement(GlobalConstantsSS.Parameter_Associated_ViewSheet_Assembly_Instance_Id);
            }

            View viewOfViewport = null;
            string viewName = null;

            ScheduleSheetInstance ssi = viewPort as ScheduleSheetInstance;

            if (ssi != null)
            {
                // For a schedule sheet instance that is not a titleblock revision schedule, the
                // presence checks below use the schedule view's parameters rather than the
                // instance's.
                if (!ssi.IsTitleblockRevisionSchedule)
                {

                    ViewSchedule scheduleView = CollectorUtils.GetElement(viewPort.Document, ssi.ScheduleId) as
                        ViewSchedule;

                    if (scheduleView != null)
                    {

                        paramNumber = scheduleView.GetParameter(BuiltInParameter.VIEWPORT_SHEET_NUMBER);
                        paramName = scheduleView.GetParameter(BuiltInParameter.VIEW_NAME);
                        paramViewportSheetNumber = scheduleView.GetParameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER);
                    }
                }
            }

            if (paramNumber != null && paramName != null)
            {
                // The key is the display name of the viewport's view, as the dictionary is keyed.
                viewName = GetInfo(GetView1(viewPort)).DisplayName;

                if (paramAssociatedViewSheetAssemblyNumber != null)
                {
                    viewName = paramAssociatedViewSheetAssemblyNumber.Name + " : " + viewName;
                }

                // Without a dictionary, a fresh ViewManager reads GetViews(false), so this path
                // reflects the model at call time and not any cache held by the caller.
                if (views == null)
                {
                    ViewManager vm = new ViewManager();
                    views = vm.GetViews(false);

                }

                if (views.ContainsKey(viewName))
                {

                    // The match is turned back into a View by its stored Id in the active document
                    // through the obsolete overload.
                    viewOfViewport = GetView(views[viewName]);

                }
            }

            return viewOfViewport;
        }



        /// <summary>
        /// Reads the view straight from Viewport.ViewId or ScheduleSheetInstance.ScheduleId; any
        /// other element type, or an exception during lookup, gives null.
        /// </summary>
        public static View GetView1(Element viewPort)
        {
            try
            {

                Viewport vp = viewPort as Viewport;

                if (vp != null)
                {

                    return CollectorUtils.GetElement(vp.Document, vp.ViewId) as View;

                }
                else
                {
                    ScheduleSheetInstance ssi = viewPort as ScheduleSheetInstance;
                    if (ssi != null)
                    {
                        return CollectorUtils.GetElement(ssi.Document, ssi.ScheduleId) as View;
                    }


                }
            }
            catch (Exception)
            {

            }

            return null;

        }

        /// <summary>
        /// Builds a free name by adding or replacing a bracketed counter one higher than the
        /// largest found among views of the same type whose names share the part before '('. For
        /// example, "Level 1" with existing "Level 1" and "Level 1(2)" gives "Level 1(3)", and
        /// "Plan(4)" with only "Plan(1)" gives "Plan(2)". It returns null when ')' does not follow
        /// '('.
        /// </summary>
        public string GetNewViewName1(string wantedName, ViewType viewType)
        {
            // удалить фигурные скобки.
            wantedName = wantedName.Replace("{", "");
            wantedName = wantedName.Replace("}", "");

            var ViewsInModel = GetViews(true);
            var ViewsInModelSamelength = (from viewInfo in ViewsInModel.Values

                                          let view = viewInfo.View
                                          let viewName = view.GetViewName()
                                          let viewNameLength = (view.GetViewName()).Length


                                          select new { viewInfo = viewInfo, view = view, viewName = viewName, viewNameLength = viewNameLength });
            // Only the text before the first '(' is compared, or the whole name when there is
            // none; names that merely begin with it, such as "Level 10(5)" for "Level 1", also
            // count.
            int endIndex = wantedName.IndexOf('(');

            if (endIndex < 0) { endIndex = wantedName.Length; }
            var viewType1 = viewType;
            // In the Structure product, floor plans are compared as engineering plans, and in
            // other products engineering plans are compared as floor plans, so the count uses the
            // type Revit gives the copy.
            if (CommonUiApplication.Application.Application.Product == ProductType.Structure && viewType == ViewType.FloorPlan)
            {
                viewType1 = ViewType.EngineeringPlan;
            }
            if (CommonUiApplication.Application.Application.Product != ProductType.Structure && viewType == ViewType.EngineeringPlan)
            {
                viewType1 = ViewType.FloorPlan;
            }


            IEnumerable<dynamic> viewsMatching =
                        from viewToFind in ViewsInModelSamelength
                        let viewNameSplit = viewToFind.viewName.Split('(', ')')
                        where viewToFind.viewNameLength >= endIndex
                        && viewToFind.view.ViewType == viewType1
                        && viewToFind.view.GetViewName().Substring(0, endIndex) == wantedName.Substring(0, endIndex)

                        select new { viewInfo = viewToFind.viewInfo, view = viewToFind.view, viewName = viewToFind.viewName, viewNameSplit = viewNameSplit };

            int foundMaxCount = 0;
            foreach (var matchedView in viewsMatching)
            {
                // Splitting "Plan(2)" on both brackets gives "Plan", "2" and an empty string; the
                // second piece is the counter, and pieces that are not numbers are skipped by the
                // swallowed conversion.
                if (matchedView.viewNameSplit.Length > 1)
                {
                    try
                    {
                        int count = Convert.ToInt32(matchedView.viewNameSplit[1]);
                        if (count > foundMaxCount)
                        {
                            foundMaxCount = count;
                        }
                    }
                    catch { }
                }
            }

            string newViewName = null;
            // No counter is appended with a space; "Level 1" becomes "Level 1(n)" directly.
            if (wantedName.IndexOf('(') < 0)
            {
                newViewName = wantedName + "(" + (foundMaxCount + 1).ToString() + ")";
            }
            else
            {
                int indexOfOpenBracket = wantedName.IndexOf('(');
                int indexOfCloseBracket = wantedName.IndexOf(')');
                string newIndex = (foundMaxCount + 1).ToString();
                if (indexOfCloseBracket > indexOfOpenBracket)
                {
                    // Keeps everything up to and including '(' and from ')' onward, so only the
                    // number between them changes.
                    newViewName = wantedName.Substring(0, indexOfOpenBracket + 1) + newIndex + wantedName.Substring(indexOfCloseBracket);
                }
            }
            return newViewName;

        }



        /// <summary>
        /// Reports whether a view appears on any sheet. A schedule counts as placed as soon as any
        /// ScheduleSheetInstance references it; other views, and schedules without one, are
        /// searched sheet by sheet through the dictionary, and false is returned when nothing
        /// matches.
        /// </summary>
        public static bool IsPlaced(SortedDictionary<string, SheetInfo> dictionary, View view, List<Element> ssis = null)
        {
            bool view_found = false;
            if (view is ViewSchedule viewSchedule)
            {
                if (ssis == null)
                {

                    ssis = CollectorUtils.GetElementsOfClass(view.Document, typeof(ScheduleSheetInstance));

                }
                var elementViewport = (from item in (from item in ssis select new { item = item, ssi = item as ScheduleSheetInstance })
                                       let ssi = item.ssi
                                       let scheduleId = ssi == null ? -1 : ssi.ScheduleId.IntegerValue
                                       where scheduleId == view.Id.IntegerValue
                                       select item.item
                 );
                if (elementViewport.FirstOrDefault() != null)
                {
                    return true;
                }
            }




            foreach (KeyValuePair<string, SheetInfo> kvp in dictionary)
            {
                ViewSheet sheet = SheetManager.GetSheet(kvp.Value);
                var sheetViews = sheet.GetViewsOnSheet();
                // Views are compared by UniqueId, so a match does not depend on view names or
                // display keys.
                if (sheetViews.Any(x => x.UniqueId == view.UniqueId))
                    return true;


            }


            return view_found;
        }
    }

}
