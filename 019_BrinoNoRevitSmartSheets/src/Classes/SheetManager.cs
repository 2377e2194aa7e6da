/*
 * Creates new Revit sheets from a template sheet and fills them with views arranged the way they
 * are on that template. The public entry points (CreateSheets, CreateNewSheets and PlaceViews)
 * first collect the template's views, schedules and legends, then ask the user for settings and
 * for which views, levels or copy count to use. The chosen views end up in a SheetGeneratorInfo
 * that is passed by ref through every later step. FillConfig then plans one SheetInfo per sheet,
 * and CreateSheets(config, transaction) creates those sheets with the template's title block and
 * parameters. PlaceView4Vieports puts each view or schedule at the spot its template viewport
 * occupies, copying crop, scale and viewport type. The static fields CreationMode, Logging and
 * TemplateViewsCount carry state between the entry points, the dialog event handlers and the
 * placement code, so they must be set before the dialogs open.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.Revit.DB;

using Ac.Mui;
using Ac.ProgressBar;
using BrinoNo.Utilities;
using BrinoNo.Utilities.Comparers;
using BrinoNo.Utilities.DataGridViewUtils;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.ElementExtentions;
using BrinoNo.GlobalConstants;
using BrinoNo.Revit.Extentions.Common;
using BrinoNo.Revit.Extentions.Common.Controls;
using BrinoNo.Revit.Extentions.Common.Forms;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters;
using BrinoNo.Revit.Extentions.Common.Views;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.Extentions.Filter;
using BrinoNo.Revit.SmartSheets.Forms;
using BrinoNo.Revit.SmartSheets.Core;

namespace BrinoNo.Revit.SmartSheets.Classes
{
    /// <summary>
    /// All members are static, so the public fields act as settings shared by every call in the
    /// process; each entry point sets CreationMode before opening any dialog that reads it.
    /// </summary>
    internal static class SheetManager
    {
        /// <summary>
        /// Tells the entry points and the dialog handlers which kind of generation is running:
        /// AllViews places views the user picks, LevelPlans creates new floor plans for the picked
        /// levels, and BuildingViews makes a fixed number of copies of the template sheet.
        /// </summary>
        public enum SheetsCreationMode
        {
            Undefined = 0,
            AllViews = 1,
            LevelPlans = 2,
            BuildingViews = 3
        }

        public static bool Silent = false;
        /// <summary>
        /// When true, warnings and progress messages go to Logger instead of modal message boxes,
        /// and existing placed views are duplicated without asking; the entry points also dispose
        /// the Logger when a dialog is cancelled.
        /// </summary>
        public static bool Logging = false;
        /// <summary>
        /// Set by CreateSheets and CreateNewSheets, and read later by ProceedViewMap,
        /// FormShowData_FormAfterShown and the private CreateSheets to pick mode-specific
        /// behaviour.
        /// </summary>
        public static SheetManager.SheetsCreationMode CreationMode;
        /// <summary>
        /// Holds the number of template views only while a selection dialog is open; -1 means no
        /// dialog is pending. FormShowData_FormAfterShown reads it once to build the notes panel
        /// and then resets it, so the panel is added only on the first Shown event.
        /// </summary>
        public static int TemplateViewsCount = -1;
        /// <summary>
        /// Passed by ref to UtilitiesSS.AddNotSelectedViewsCheckBox when the view selection form is
        /// shown in AllViews mode, so the checkbox created there stays reachable through this
        /// field.
        /// </summary>
        public static CheckBox CheckBoxOnlyNotSelectedViews;

        /// <summary>
        /// Scans the dictionary linearly and returns the ViewSheet of the first entry whose
        /// SheetNumber equals the given number exactly, with case counting; returns null when
        /// nothing matches or the dictionary is empty. The dictionary key (the display name) is not
        /// used for the lookup.
        /// </summary>
        public static ViewSheet GetSheet(SortedDictionary<string, SheetInfo> allSheets, string sheetNumber)
        {
            foreach (KeyValuePair<string, SheetInfo> pair in allSheets)
            {
                if (pair.Value.SheetNumber == sheetNumber)
                    return pair.Value.Sheet;
            }
            return null;
        }

        /// <summary>
        /// Resolves the stored integer SheetId to an element in the active document; any failure,
        /// such as a null sheetInfo or an id that no longer resolves to a ViewSheet, gives null
        /// rather than an exception.
        /// </summary>
        public static ViewSheet GetSheet(SheetInfo sheetInfo)
        {
            try
            {
                ElementId elementId = new ElementId(sheetInfo.SheetId);
                return CollectorUtils.GetElement(CommonUiApplication.Application.ActiveUIDocument.Document, elementId) as ViewSheet;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Passing a default-constructed ViewType (value 0) with an empty filter makes the
        /// three-argument overload take its Undefined branch, so the result also includes schedules
        /// placed on the sheet.
        /// </summary>
        public static List<Autodesk.Revit.DB.View> GetViewsOnSheet(ViewSheet sheet)
        {
            ViewType type = new ViewType();
            List<ViewType> typeFilter = new List<ViewType>();
            return GetViewsOnSheet(sheet, type, typeFilter);
        }

        /// <summary>
        /// Returns null when the sheet has no title block, because the null instance from
        /// GetTitleBlockInstance makes the Symbol access throw and the catch turns that into null.
        /// </summary>
        public static FamilySymbol GetTitleBlockSymbol(ViewSheet sheet)
        {
            try
            {
                return GetTitleBlockInstance(sheet).Symbol;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Collects only elements owned by the sheet view and returns the first FamilyInstance in
        /// the title block category; when the sheet has several title blocks, which one comes first
        /// depends on the collector's order.
        /// </summary>
        public static FamilyInstance GetTitleBlockInstance(ViewSheet sheet)
        {
            FilteredElementCollector filteredElementCollector
                = new FilteredElementCollector(sheet.Document, sheet.Id);
            // OwnedByView restricts the collector to elements whose owner view is the sheet
            // itself, so model elements visible in placed viewports are not scanned.
            filteredElementCollector.OwnedByView(sheet.Id);

            IList<Element> elements = filteredElementCollector.ToElements();

            foreach (Element element in elements)
            {
                // An element whose Category is null would throw here; the empty catch skips that
                // element and the scan continues with the next one.
                try
                {
                    if (element is FamilyInstance)
                    {
                        FamilyInstance fi = element as FamilyInstance;
                        if (fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_TitleBlocks)
                        {
                            return fi;
                        }
                    }
                }
                catch { }
            }

            return null;
        }

        /// <summary>
        /// Moves the element by the gap between the desired point and the centre of its bounding
        /// box in the given view. For example, desired (1.0, 0.5) with the box centre at (0.8, 0.6)
        /// gives a move of (0.2, -0.1, 0). The Z part is always 0, so only the sheet plane position
        /// changes.
        /// </summary>
        public static void CorrectPosition(UV desiredLocation, Element placedElement, Autodesk.Revit.DB.View view)
        {
            UV viewportCenterPoint = ViewManager.GetCenterPoint(placedElement.get_BoundingBox(view));
            placedElement.Location.Move(new XYZ(desiredLocation.U - viewportCenterPoint.U,
                                                desiredLocation.V - viewportCenterPoint.V,
                                                0));
        }

        /// <summary>
        /// For views that are not schedules, finds the viewport that shows the view on the sheet
        /// and centres it on desiredLocation through the element overload, measuring the bounding
        /// box in the sheet view.
        /// </summary>
        public static void CorrectPosition(UV desiredLocation, Autodesk.Revit.DB.View placedView, ViewSheet sheet)
        {
            ViewSchedule viewSchedule = placedView as ViewSchedule;

            if (viewSchedule != null)
            {

            }
            else
            {
                Element viewport = ViewManager.GetViewport(placedView, sheet);
                CorrectPosition(desiredLocation, viewport, sheet);
            }
        }

        /// <summary>
        /// Returns wantedNumber unchanged when no existing sheet has the same number, ignoring
        /// case; otherwise it derives a free number. GetSheets is called once, so sheets created
        /// later are not seen by the same call.
        /// </summary>
        public static string GetNewSheetNumber(string wantedNumber)
        {
            SortedDictionary<string, SheetInfo> allSheets = GetSheets();

            foreach (SheetInfo s in allSheets.Values)
            {
                // ToLower on both sides makes the clash test ignore case, so "a101" clashes with
                // an existing "A101".
                if (s.SheetNumber.ToLower() == wantedNumber.ToLower())
                {
                    // When the number ends in digits, num starts at their value and is raised by
                    // one on each pass until the rebuilt number matches no sheet, ignoring case.
                    // For example, if "A101" and "A102" exist and EndNumber reports "101", the
                    // first pass builds a number from 102 and the next from 103. Each pass
                    // rebuilds from the previous result: the prefix before Index, the padding from
                    // GetStringToPad, then the tail with the old digits replaced by the new count.
                    var strEnd = wantedNumber.EndNumber();
                    var num = 0;
                    if (!string.IsNullOrEmpty(strEnd.Number))
                    {
                        // int.Parse throws when the trailing digits exceed the range of int, and
                        // that exception reaches the caller.
                        num += int.Parse(strEnd.Number);
                        do
                        {
                            strEnd = wantedNumber.EndNumber();
                            ++num;
                            string pre = wantedNumber.Substring(0, strEnd.Index);
                            string post = wantedNumber.Substring(strEnd.Index);
                            pre += strEnd.GetStringToPad(num);
                            post = post.Replace(strEnd.Number, num.ToString());
                            wantedNumber = pre + post;
                        }
                        while (allSheets.Values.Where(x => x.SheetNumber.ToLower() == wantedNumber.ToLower()).Count() > 0);
                    }
                    else
                    {
                        // A clashing number with no trailing digits gets " 1" appended. The outer
                        // loop keeps comparing the remaining sheets with this new value, so a
                        // later sheet that already uses it sends the value through the digit
                        // branch.
                        wantedNumber = wantedNumber + " 1";
                    }
                }
            }
            return wantedNumber;
        }

        /// <summary>
        /// Restores the template's crop settings and scale onto a view that was just placed or
        /// duplicated. The crop part runs only for views that are not in an assembly, and the scale
        /// part only when config.Scale is on and the view type can have a scale.
        /// </summary>
        private static void SetViewAndCrop(Autodesk.Revit.DB.View view, SheetGeneratorInfo config, CropInfo m_originalCrop, int m_originalScale)
        {
            // The first branch simplifies to: Crop is on, and either KeepCrop is off or the view
            // has no active crop. So a view that already has a crop keeps it when KeepCrop is set.
            // Views tied to an assembly instance are left as they are.
            if (((config.Crop && !config.KeepCrop)
                || (config.Crop && config.KeepCrop && !view.CropBoxActive))
                &&
                view.AssociatedAssemblyInstanceId.IntegerValue == ElementId.InvalidElementId.IntegerValue)
            {
                view.CropBoxActive = m_originalCrop.CroppingEnalbed;
                view.CropBoxVisible = m_originalCrop.CropBoxVisible;

                if (m_originalCrop.CroppingEnalbed)
                {
                    try
                    {
                        // The stored crop box is in the template view's crop coordinates. Its
                        // corners go to model coordinates through the template's transform, then
                        // into the target view's crop coordinates through the inverse of the
                        // target transform, so the region lands at the same model location even
                        // when the two views have different crop orientations.
                        Transform targetTransform = view.CropBox.Transform;
                        BoundingBoxXYZ bbox = m_originalCrop.CropRegion;
                        Transform sourceTransform = bbox.Transform;

                        XYZ min = sourceTransform.OfPoint(bbox.Min);
                        XYZ max = sourceTransform.OfPoint(bbox.Max);

                        min = targetTransform.Inverse.OfPoint(min);
                        max = targetTransform.Inverse.OfPoint(max);

                        // After the transforms a component of min can end up above the same
                        // component of max, so both corners are passed by ref to be ordered again
                        // before they are written back into the box.
                        BoundingBoxUtils.FixBBoxMinMax(ref min, ref max);

                        bbox.Min = min;
                        bbox.Max = max;

                        view.CropBox = bbox;
                    }
                    catch
                    {
                        // If the converted box is rejected, cropping is switched off on the view
                        // rather than left active with a different region.
                        view.CropBoxActive = false;
                    }
                }

                try
                {
                    // Annotation crop is copied separately; the empty catch lets views without
                    // this parameter keep going.
                    ParameterUtilsAc.SetParameterValue(view, BuiltInParameter.VIEWER_ANNOTATION_CROP_ACTIVE, m_originalCrop.AnnotationCrop);
                }
                catch { }
            }
            else if (!config.Crop
                      && !config.KeepCrop
                      && view.CropBoxActive
                      &&
                      view.AssociatedAssemblyInstanceId.IntegerValue == ElementId.InvalidElementId.IntegerValue)
            {
                // Runs when both Crop and KeepCrop are off and the view currently crops, so the
                // view ends up showing its full extent with the crop boundary hidden.
                view.CropBoxActive = false;
                view.CropBoxVisible = false;
            }

            // IsViewTypeValid excludes schedules, reports and sheets, whose Scale is not set here.
            if (config.Scale && IsViewTypeValid(view.ViewType))
            {
                View3D view3D = view as View3D;
                // Perspective 3D views and an original scale of 0 are skipped, so an unreadable
                // template scale is not written onto the view.
                if ((view3D == null) || (!view3D.IsPerspective && m_originalScale != 0))
                {
                    view.Scale = m_originalScale;
                }
                // Perspective views get no scale; the user is told through the log, or through a
                // message box when Logging is off.
                if (view3D != null && view3D.IsPerspective)
                {
                    if (Logging)
                    {
                        Logger.WriteLine(Localization.GetString("msg016", new object[] { view3D.Name }));
                    }
                    else
                    {
                        MessageBox.Show(Localization.GetString("msg016", new object[] { view3D.Name }), Localization.GetString("_Scale"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the entry is null or has no Type, which are the map columns that
        /// GetViewsMap leaves out.
        /// </summary>
        private static bool IsEmpty(ViewInfo view)
        {
            ViewInfo empty = new ViewInfo() { Name = Localization.GetString("lbEmptyPlus") };
            bool res = true;

            if (view != null && !string.IsNullOrEmpty(view.Type) && view != empty)
            {
                res = false;
            }

            return res;
        }

        /// <summary>
        /// Builds one row per template sheet, each holding the same non-empty template views in
        /// template order. For example, 3 template sheets and 4 template views, one of them empty,
        /// give 3 lists of 3 entries. The lists are separate, but they share the same ViewInfo
        /// objects.
        /// </summary>
        public static List<List<ViewInfo>> GetViewsMap(List<SheetInfo> templateSheets, List<ViewInfo> templateViews)
        {
            List<List<ViewInfo>> map = new List<List<ViewInfo>>();
            for (int i = 0; i < templateSheets.Count; i++)
            {
                List<ViewInfo> sheetViewsMap = new List<ViewInfo>();
                for (int j = 0; j < templateViews.Count; j++)
                {
                    ViewInfo v = templateViews[j];
                    if (!IsEmpty(v))
                    {
                        sheetViewsMap.Add(v);
                    }
                }
                map.Add(sheetViewsMap);
            }

            return map;
        }

        /// <summary>
        /// Returns false for schedule, report and sheet view types, which SetViewAndCrop must not
        /// rescale; every other type returns true.
        /// </summary>
        private static bool IsViewTypeValid(ViewType type)
        {
            if ((type == ViewType.ColumnSchedule)
                || (type == ViewType.Schedule)
                || (type == ViewType.PresureLossReport)
                || (type == ViewType.PanelSchedule)
                || (type == ViewType.LoadsReport)
                || (type == ViewType.DrawingSheet)
                || (type == ViewType.CostReport))
                return false;

            else return true;
        }

        /// <summary>
        /// Entry point for the AllViews, LevelPlans and BuildingViews modes. It runs the settings
        /// dialog, reads the template sheet selected in the browser, lets the user pick views or
        /// levels, or takes a copy count, then hands over to the private CreateSheets. It returns
        /// Cancel as soon as any dialog or check fails.
        /// </summary>
        public static DialogResult CreateSheets(SheetManager.SheetsCreationMode creationMode, ElementBrowser elementBrowser)
        {
            DialogResult dialogResult = DialogResult.Cancel;
            CreationMode = creationMode;
            SheetGeneratorInfo config = new SheetGeneratorInfo();
            RuleParameterSet set = null;
            // BuildingViews keeps its own saved rule parameters. When none are stored yet, a
            // default set is built with DuplicateViews false and ViewCount 1, so the settings
            // dialog always has both entries to show.
            if (CreationMode == SheetManager.SheetsCreationMode.BuildingViews)
            {
                set = RuleParameterSet.Init(GlobalConstantsSS.RuleParameterSetName_BuildingViews);
                if (set == null)
                {
                    set = new RuleParameterSet();
                    set.RuleParameters = new List<RuleParameter>();
                    RuleParameter newRuleParameter1 = new RuleParameter();
                    newRuleParameter1.Name = GlobalConstantsSS.RuleParameterName_DuplicateViews;
                    newRuleParameter1.Caption = Localization.GetString("CreateSheetsSettings_viewsCheck");
                    newRuleParameter1.ValueString = Convert.ToString(false);
                    newRuleParameter1.SetDataType(typeof(bool));
                    set.RuleParameters.Add(newRuleParameter1);
                    RuleParameter newRuleParameter2 = new RuleParameter();
                    newRuleParameter2.Name = GlobalConstantsSS.RuleParameterName_ViewCount;
                    newRuleParameter2.Caption = Localization.GetString("CreateSheetsSettings_countRadio");
                    newRuleParameter2.ValueString = Convert.ToString(1);
                    newRuleParameter2.SetDataType(typeof(int));
                    set.RuleParameters.Add(newRuleParameter2);
                }
            }
            RuleParameterSet resultRuleParameters = null;
            // Shows the settings dialog, fills config from it and returns the edited parameters
            // through resultRuleParameters; anything other than OK ends the whole operation.
            dialogResult = UtilitiesSS.GetRuleParameters(ref config, out resultRuleParameters, set);
            if (dialogResult != DialogResult.OK)
                return dialogResult;
            if (CreationMode == SheetManager.SheetsCreationMode.BuildingViews)
            {
                // Only the two BuildingViews entries are saved, so the next run starts from what
                // the user chose this time.
                RuleParameterSet.Serialize(GlobalConstantsSS.RuleParameterSetName_BuildingViews,
                                            resultRuleParameters,
                                            new string[] { GlobalConstantsSS.RuleParameterName_DuplicateViews,
                                                           GlobalConstantsSS.RuleParameterName_ViewCount });
            }
            // Views are duplicated onto the new sheets only in BuildingViews mode, and only when
            // the user checked DuplicateViews; the other modes place the picked views themselves.
            if (CreationMode == SheetManager.SheetsCreationMode.BuildingViews)
            {
                config.CopyViews = resultRuleParameters.GetValueBoolean(GlobalConstantsSS.RuleParameterName_DuplicateViews);
            }
            else
            {
                config.CopyViews = false;
            }
            // The first element selected in the browser is taken as the template sheet; an empty
            // selection makes the [0] index throw.
            config.Template = SheetInfo.InitSheetInfo(elementBrowser.GetSelectedElementInfoCSList()[0].Element as ViewSheet);
            // -1 is the fallback when ViewCount cannot be read, and the BuildingViews branch below
            // treats any negative value as invalid.
            int valueInteger = resultRuleParameters.GetValueInteger(GlobalConstantsSS.RuleParameterName_ViewCount, -1);
            IEnumerable<ViewInfo> _templateViews = null;
            SheetInfo sheet = config.Template;
            List<Autodesk.Revit.DB.View> viewsOnSheet = GetViewsOnSheet(GetSheet(sheet));
            // Main views come first, so index 0 of the template views and of every ViewMap row
            // refers to the main view.
            if (viewsOnSheet != null && viewsOnSheet.Count > 1)
            {
                ReorderViewByMainView(ref viewsOnSheet);
            }
            // The query is deferred, so each Count() and each later enumeration runs GetInfo over
            // the sheet's views again. Views for which GetInfo returns null are left out.
            _templateViews = from v in viewsOnSheet
                             where ViewManager.GetInfo(v) != null
                             select ViewManager.GetInfo(v);
            // A template sheet without any usable view stops here with message msg21, before any
            // selection dialog is shown.
            if (_templateViews.Count<ViewInfo>() == 0)
            {
                UtilitiesSS.ShowMessage("msg21");
                return DialogResult.Cancel;
            }
            // AllViews and LevelPlans fill config.Views through a selection dialog, while
            // BuildingViews only records how many sheet copies to make.
            switch (CreationMode)
            {
                case SheetManager.SheetsCreationMode.AllViews:
                    dialogResult = SelectViews(_templateViews, ref config);
                    break;
                case SheetManager.SheetsCreationMode.LevelPlans:
                    dialogResult = SelectLevels(_templateViews, ref config);
                    break;
                case SheetManager.SheetsCreationMode.BuildingViews:
                    // With a negative count the user gets a warning, and no sheet is created.
                    if (valueInteger < 0)
                    {
                        MessageBox.Show(Localization.GetString("msg005"), Localization.GetString("msg006"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return DialogResult.Cancel;
                    }
                    config.SheetCopyCount = valueInteger;
                    dialogResult = DialogResult.OK;
                    break;
            }
            // The same SheetGeneratorInfo and the same dialogResult variable are passed by ref, so
            // a cancel in the mapping or parameter dialogs comes back through dialogResult.
            if (dialogResult == DialogResult.OK)
            {
                CreateSheets(_templateViews, ref config, ref dialogResult, elementBrowser);
            }
            // On any non-OK outcome the logger is disposed so the run's log is closed.
            if (dialogResult != DialogResult.OK && Logging)
            {
                Logger.Dispose();
            }
            return dialogResult;
        }

        /// <summary>
        /// Entry point for making sheets from a template for views the user picks. Unlike
        /// CreateSheets, it first checks that the template has a title block, and it asks for views
        /// before the settings dialog.
        /// </summary>
        public static DialogResult CreateNewSheets(ElementBrowser elementBrowser)
        {
            DialogResult result = DialogResult.Cancel;
            IEnumerable<ViewInfo> templateViews = null;
            CreationMode = SheetManager.SheetsCreationMode.AllViews;
            var config = new SheetGeneratorInfo();
            config.CopyViews = false;
            config.Template = SheetInfo.InitSheetInfo(elementBrowser.GetSelectedElementInfoCSList()[0].Element as ViewSheet);
            // New sheets are created with the template's title block symbol, so a template without
            // one is rejected before any dialog opens.
            var f = SheetManager.GetTitleBlockSymbol(SheetManager.GetSheet(config.Template));
            if (f == null)
            {
                // The progress window is hidden before the message box, so the warning is not
                // shown behind it.
                ProgressUtilities.Hide();
                MessageBox.Show(string.Format(Localization.GetString("messageTitleBlockWasNotFoundOnSheet"),
                                config.Template.SheetName),
                                CurrentComponent.Component.DisplayName,
                                MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return result;
            }
            var sheet = config.Template;
            var viewsOnSheet = GetViewsOnSheet(GetSheet(sheet));
            if (viewsOnSheet != null && viewsOnSheet.Count > 1)
            {
                ReorderViewByMainView(ref viewsOnSheet);
            }
            templateViews = from v in viewsOnSheet where ViewManager.GetInfo(v) != null select ViewManager.GetInfo(v);
            if (templateViews.Count<ViewInfo>() == 0)
            {
                UtilitiesSS.ShowMessage("msg21");
                return DialogResult.Cancel;
            }
            // View selection comes first here, and an empty or cancelled choice ends the operation
            // before the settings dialog.
            result = SelectViews(templateViews, ref config);

            if (result != System.Windows.Forms.DialogResult.OK)
                return result;
            RuleParameterSet buildingViewRuleParameters = null;
            RuleParameterSet resultRuleParameters = null;
            // No rule parameter set is passed, so the settings dialog runs without the
            // BuildingViews entries; config.CopyViews stays false.
            result = UtilitiesSS.GetRuleParameters(ref config, out resultRuleParameters, buildingViewRuleParameters);

            if (result != System.Windows.Forms.DialogResult.OK)
                return result;
            if (result == DialogResult.OK)
            {
                CreateSheets(templateViews, ref config, ref result, elementBrowser);
            }

            if (result != DialogResult.OK)
                if (Logging)
                    BrinoNo.Revit.Extentions.Common.Logger.Dispose();

            return result;
        }

        /// <summary>
        /// Sorts views so those that ElementBrowserSS.IsMainView marks come first (descending puts
        /// true before false), then by name with AlphanumComparatorIvariantCultureInfo. If sorting
        /// throws, the list keeps its original order.
        /// </summary>
        public static void ReorderViewByMainView(ref List<Autodesk.Revit.DB.View> views)
        {
            if (views != null && views.Count > 1)
            {
                try
                {
                    views = views.OrderByDescending(x => ElementBrowserSS.IsMainView(x))
                                 .ThenBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();
                }
                catch { }
            }
        }

        /// <summary>
        /// Opens the view-mapping form and, when it closes with OK, copies its ViewMap into config
        /// through ProceedViewMap; any other result is returned through result and stops the
        /// caller.
        /// </summary>
        private static void CreateSheetsWithMap(IEnumerable<ViewInfo> templateViews, ref SheetGeneratorInfo config, ref DialogResult result)
        {
            FormViewMapping mapForm = new FormViewMapping(templateViews, config);
            // The Shown handler can confirm the form at once, so when there is nothing to map the
            // user never has to interact with it.
            mapForm.Shown += mapForm_Shown;
            result = mapForm.ShowDialog();
            if (result != DialogResult.OK)
                return;

            ProceedViewMap(ref config, templateViews, mapForm);
        }

        /// <summary>
        /// When the mapping grid has exactly two columns, the form is minimised and its OK handler
        /// is called directly, closing the dialog with the default mapping.
        /// </summary>
        private static void mapForm_Shown(object sender, EventArgs e)
        {
            var f = sender as FormViewMapping;
            if (f != null)
            {
                if (f.dgMap.Columns.Count == 2)
                {
                    f.WindowState = FormWindowState.Minimized;
                    f.buttonOK_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Stores the mapping form's ViewMap in config. In LevelPlans mode it also gives each newly
        /// created plan the crop box, crop state, scale and other properties of the template view
        /// in the same column.
        /// </summary>
        private static void ProceedViewMap(ref SheetGeneratorInfo config, IEnumerable<ViewInfo> templateViews, FormViewMapping mapForm)
        {
            config.ViewMap = mapForm.ViewMap;

            // Only LevelPlans creates brand-new views here; in the other modes the mapped views
            // already exist and keep their settings until SetViewAndCrop runs during placement.
            if (CreationMode != SheetManager.SheetsCreationMode.LevelPlans)
                return;

            Autodesk.Revit.DB.View templateView = null;
            for (int i = 0; i < config.ViewMap.Count; i++)
            {
                for (int j = 0; j < config.ViewMap[i].Count; j++)
                {
                    if (config.ViewMap[i][j] != null)
                    {
                        // Column j of a ViewMap row corresponds to template view j, in the order
                        // CreateSheets produced (main view first, then by name).
                        templateView = ViewManager.GetView(templateViews.ElementAt(j));
                        ViewInfo item = config.ViewMap[i][j];

                        Autodesk.Revit.DB.View newView = ViewManager.GetView(item);
                        // Section and 3D views keep their own crop box; for other views a crop box
                        // the view rejects is ignored by the empty catch.
                        if (newView.ViewType != ViewType.Section && newView.ViewType != ViewType.ThreeD)
                        {
                            try
                            {
                                newView.CropBox = templateView.CropBox;
                            }
                            catch (Exception)
                            { }
                        }
                        newView.CropBoxActive = templateView.CropBoxActive;
                        newView.CropBoxVisible = templateView.CropBoxVisible;

                        var view3D = newView as View3D;
                        // Perspective 3D views keep their scale, and a template scale of 0 is
                        // never copied.
                        if ((view3D == null) || (!view3D.IsPerspective && templateView.Scale != 0))
                        {
                            try
                            {
                                newView.Scale = templateView.Scale;
                            }
                            catch { }
                        }
                        // Other view properties are copied after crop and scale, once all the
                        // direct assignments are done.
                        ViewManager.CopyElementProperties(templateView, newView);
                    }
                }

            }
        }

        /// <summary>
        /// Shows the mapping form unless sheet copies are being made, then continues with sheet
        /// creation and the parameters dialog only if every dialog returned OK.
        /// </summary>
        private static void CreateSheets(IEnumerable<ViewInfo> _templateViews, 
                                            ref SheetGeneratorInfo config, 
                                                ref DialogResult result, 
                                                    ElementBrowser elementBrowser)
        {
            // SheetCopyCount is non-zero only in BuildingViews mode, which creates copies of the
            // template sheet without mapping views.
            if (config.SheetCopyCount == 0)
            {
                if (config.Views.Count > 0 && _templateViews.Count() > 1)
                {
                    CreateSheetsWithMap(_templateViews, ref config, ref result);
                }
                else if (CreationMode == SheetManager.SheetsCreationMode.LevelPlans && _templateViews.Count() == 1)
                {
                    CreateSheetsWithMap(_templateViews, ref config, ref result);
                }
                else
                {
                    CreateSheetsWithMap(_templateViews, ref config, ref result);
                }
            }
            // A cancel in the mapping form stops the run before any sheet is created.
            if (result != DialogResult.OK)
                return;
            ProceedNewSheetsParameters(ref config, ref result, elementBrowser);
        }

        /// <summary>
        /// Creates the planned sheets, lets the user edit their parameters, then places the mapped
        /// views on each sheet and sets the sheet's assembly. Sheet creation is committed inside
        /// CreateSheets through the outer transaction, so the rollback in the finally block only
        /// undoes work done after subTransaction.Start.
        /// </summary>
        private static void ProceedNewSheetsParameters(ref SheetGeneratorInfo config, ref DialogResult result, ElementBrowser elementBrowser)
        {
            Progress.Show(Core.Core.FormProgressTitle, false);
            Progress.HideCancelButton();
            Progress.SetStatus(Localization.GetString("msgProceedingData"));

            // The sub-transaction belongs to the active document and groups the view placement so
            // it can be rolled back as one unit.
            SubTransaction subTransaction = new SubTransaction(CommonUiApplication.Application.ActiveUIDocument.Document);
            try
            {
                try
                {
                    FillConfig(ref config);
                    // CreateSheets commits and restarts Core._transaction itself, so the
                    // sub-transaction may only start after it returns; starting it earlier would
                    // nest it in a transaction that CreateSheets commits.
                    CreateSheets(config, Core.Core._transaction);
                    subTransaction.Start();

                    List<Document> documents = DocumentUtils.GetAllDocuments(CommonUiApplication.Application.ActiveUIDocument.Document);
                    List<ElementInfoCS> newSheetInfos = new List<ElementInfoCS>();
                    HashSet<ElementInfoCS> newSheetInfoSet = new HashSet<ElementInfoCS>();
                    // Each created sheet is wrapped twice, in a list that keeps order and in a
                    // set, both handed to the parameters dialog.
                    foreach (SheetInfo createdSheet in config.Sheets)
                    {
                        ElementInfoCS sheetElementInfo = new ElementInfoCS(createdSheet.Sheet, true);
                        newSheetInfos.Add(sheetElementInfo);
                        newSheetInfoSet.Add(sheetElementInfo);
                    }
                    Progress.Hide();

                    NewSheetsParameters parameters = new NewSheetsParameters(Core.Core.uiApp, config, newSheetInfos);
                    result = parameters.ShowDialog(documents, newSheetInfos, newSheetInfoSet);
                    // Cancelling the parameters dialog returns without placing views; the sheets
                    // created so far stay in the document.
                    if (result != DialogResult.OK)
                        return;

                    List<DataGridViewColumn> columns = DgvUtils.GetVisibleColumns(elementBrowser.bidBrowser.dataGridView);

                    ViewManager viewService = new ViewManager();
                    ViewSheet templateSheet = config.Template.Sheet;
                    // The template's views are read again and sorted the same way as in the entry
                    // points, so index j here matches column j of ViewMap.
                    List<Autodesk.Revit.DB.View> views = GetViewsOnSheet(templateSheet);
                    if (views != null && views.Count > 1)
                    {
                        ReorderViewByMainView(ref views);
                    }
                    views = views.Where(v => ViewManager.GetInfo(v) != null).ToList();
                    UV viewcenter = null;
                    ElementType viewportType = null;
                    Autodesk.Revit.DB.View templView = null;
                    for (int i = 0; i < config.Sheets.Count; i++)
                    {
                        SheetInfo newSheet = config.Sheets[i];
                        // Views are placed from the map only when it has exactly one row per
                        // created sheet.
                        if (config.ViewMap != null && config.ViewMap.Count == config.Sheets.Count)
                        {
                            if (views.Count > 0)
                            {
                                for (int j = 0; j < config.ViewMap[i].Count; j++)
                                {
                                    if (config.ViewMap[i][j] == null)
                                        continue;

                                    try
                                    {
                                        // A null map cell means nothing goes in that slot on this
                                        // sheet; errors for one cell are logged and the remaining
                                        // cells are still tried.
                                        templView = views.ElementAt(j);
                                        Element element = ViewManager.GetViewport(templView, (List<Element>)null);
                                        if (templView.ViewType == ViewType.Legend)
                                        {
                                            // A legend can appear on several sheets, so its
                                            // viewport is looked up on the template sheet
                                            // specifically.
                                            element = ViewManager.GetViewport(templView, config.Template.Sheet);
                                        }

                                        // Both boxes come from the same call: templateBoundingBox
                                        // sets the target centre, and boundingBox is passed to
                                        // PlaceView4Vieports separately.
                                        BoundingBoxXYZ templateBoundingBox = element.get_BoundingBox(templateSheet);
                                        BoundingBoxXYZ boundingBox = element.get_BoundingBox(templateSheet);
                                        viewportType = ElementInfoUtils.GetObjectTypeAsElementType(element);

                                        // Schedule instances store rotation as a ViewportRotation,
                                        // and viewports store it as the integer orientation
                                        // parameter; both end up as the same int passed on to
                                        // placement.
                                        int rotation = 0;
                                        if (element is ScheduleSheetInstance)
                                        {
                                            ViewportRotation scheduleRotation = (element as ScheduleSheetInstance).Rotation;
                                            rotation = (int)scheduleRotation;
                                        }
                                        else
                                        {
                                            Viewport viewport = element as Viewport;
                                            rotation = ParameterUtilsAc.GetParameter(viewport, BuiltInParameter.VIEWPORT_ATTR_ORIENTATION_ON_SHEET).AsInteger();
                                        }

                                        // With no viewport bounding box, the centre of the
                                        // template sheet's outline is used; for example, an
                                        // outline from (0,0) to (2,1) gives (1, 0.5).
                                        if (templateBoundingBox == null)
                                        {
                                            BoundingBoxUV outline = templateSheet.Outline;
                                            if (outline != null)
                                            {
                                                viewcenter = new UV(outline.Min.U + (outline.Max.U - outline.Min.U) / 2.0,
                                                                    outline.Min.V + (outline.Max.V - outline.Min.V) / 2.0);
                                            }
                                        }
                                        else
                                        {
                                            viewcenter = new UV(templateBoundingBox.Min.X + (templateBoundingBox.Max.X - templateBoundingBox.Min.X) / 2.0,
                                                                templateBoundingBox.Min.Y + (templateBoundingBox.Max.Y - templateBoundingBox.Min.Y) / 2.0);
                                        }

                                        // viewcenter is declared outside the loops, so it is null
                                        // here only if no centre has been computed yet in this
                                        // run; such a cell is logged and skipped.
                                        if (viewcenter == null)
                                        {
                                            Logger.WriteLine(string.Format(Localization.GetString("messageLocationNotFound"), element.Name));
                                            continue;
                                        }

                                        var titleOnSheet = "";
                                        // A title on sheet is passed only when the row holds a
                                        // single view, taken from that row's first entry; rows
                                        // with several views keep each view's existing title.
                                        if (config.ViewMap[i].Count == 1)
                                        {
                                            titleOnSheet = config.ViewMap[i][0].TitleOnSheet;
                                        }
                                        PlaceView4Vieports(ref config,
                                                            config.ViewMap[i][j],
                                                            newSheet.Sheet,
                                                            viewcenter,
                                                            rotation,
                                                            titleOnSheet,
                                                            viewportType,
                                                            templView,
                                                            viewService,
                                                            templateSheet,
                                                            boundingBox,
                                                            null,
                                                            0);
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.WriteLine(string.Format(Localization.GetString("messageUnexpectedError"), ex.Message));
                                    }
                                }
                            }
                        }
                        else if (config.Sheets.Count == config.Views.Count)
                        {
                            if (views.Count > 0)
                            {
                                templView = views.First();
                                Element element = ViewManager.GetViewport(templView, (List<Element>)null);
                                BoundingBoxXYZ templateBoundingBox = element.get_BoundingBox(templateSheet);
                                viewportType = ElementInfoUtils.GetObjectTypeAsElementType(element);
                                viewcenter = new UV(templateBoundingBox.Min.X + (templateBoundingBox.Max.X - templateBoundingBox.Min.X) / 2.0,
                                                    templateBoundingBox.Min.Y + (templateBoundingBox.Max.Y - templateBoundingBox.Min.Y) / 2.0);
                            }
                        }

                        // After the views are placed on a sheet, the sheet is tied to an assembly
                        // when all its views belong to the same one.
                        SetAssembly(templateSheet, newSheet);
                    }
                    // The commit is reached only if nothing above threw; an exception is
                    // swallowed, and the finally block rolls back the still-started
                    // sub-transaction.
                    subTransaction.Commit();
                }
                catch { }
            }
            finally
            {
                if (subTransaction != null && subTransaction.GetStatus() == TransactionStatus.Started)
                    subTransaction.RollBack();
            }
        }

        /// <summary>
        /// Sets the sheet's assembly instance parameter when every view on it belongs to the same
        /// assembly; errors are swallowed and leave the sheet unchanged.
        /// </summary>
        private static void SetAssembly(ViewSheet templateSheet, SheetInfo newSheet)
        {
            try
            {
                // The document is regenerated first, so the views query sees the viewports added
                // earlier in the transaction.
                DocumentRefreshUtils.RegenerateDocument(CommonUiApplication.Application.ActiveUIDocument.Document);

                ElementId viewAssemblyInstanceId = ElementId.InvalidElementId;
                // The first view outside any assembly ends the scan with no assembly. The first
                // assembly id seen is kept, and a different id on any later view also ends it with
                // none. For example, views in assemblies 12 and 12 give 12, while 12 and 15 give
                // none; a sheet without views also gets none.
                foreach (Autodesk.Revit.DB.View view in ViewUtils.GetViewsOnSheet(newSheet.Sheet))
                {
                    if (view.AssociatedAssemblyInstanceId == ElementId.InvalidElementId)
                    {
                        viewAssemblyInstanceId = ElementId.InvalidElementId;
                        break;
                    }

                    if (viewAssemblyInstanceId == ElementId.InvalidElementId)
                    {
                        viewAssemblyInstanceId = view.AssociatedAssemblyInstanceId;
                    }
                    if (viewAssemblyInstanceId != view.AssociatedAssemblyInstanceId)
                    {
                        viewAssemblyInstanceId = ElementId.InvalidElementId;
                        break;
                    }
                }

                if (viewAssemblyInstanceId != ElementId.InvalidElementId)
                {
                    Parameter param = ParameterUtilsAc.GetParameter(newSheet.Sheet, GlobalConstantsSS.Parameter_Associated_ViewSheet_Assembly_Instance_Id);
                    param.Set(viewAssemblyInstanceId);
                }
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Finds the sheet that holds a viewport (through SheetId) or a schedule instance (through
        /// OwnerViewId); any other element type, or a lookup failure, gives null.
        /// </summary>
        public static ViewSheet GetSheet1(Element viewport)
        {
            ViewSheet sheet = null;

            try
            {
                var vp = viewport as Viewport;

                if (vp != null)
                {
                    sheet = CollectorUtils.GetElement(vp.Document, vp.SheetId) as ViewSheet;
                }
                else
                {
                    var ssi = viewport as ScheduleSheetInstance;

                    if (ssi != null)
                    {
                        sheet = CollectorUtils.GetElement(ssi.Document, ssi.OwnerViewId) as ViewSheet;
                    }
                }

                return sheet;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Places each mapped view at the position and rotation of the template viewport in the
        /// same column, on config.Sheets[i] or, when Sheets is null, on the sheet that owns that
        /// template viewport. It always returns true; failures for single cells are swallowed and
        /// that cell is skipped.
        /// </summary>
        public static bool PlaceViews(ref SheetGeneratorInfo config, SortedDictionary<string, ViewInfo> allViews, bool showProgress = true, bool includeAssemblySheets = true)
        {
            if (showProgress)
            {
                Progress.Show(Core.Core.FormProgressTitle, true);
            }
            Progress.HideCancelButton();
            Progress.SetStatus(Localization.GetString("msgUpdatingProject"));

            var total = 0;
            // The progress total counts every cell of ViewMap, including null ones, while
            // ProgressNext runs only for cells that are placed without error, so the bar may not
            // reach its end.
            for (int i = 0; i < config.ViewMap.Count; i++)
            {
                for (int j = 0; j < config.ViewMap[i].Count; j++)
                {
                    ++total;
                }
            }
            if (ProgressUtilities.IsShown())
            {
                Progress.ProgressInit(total);
            }
            ViewManager viewService = new ViewManager();
            ViewSheet templateSheet = null;
            SheetInfo newSheet = null;
            UV viewcenter = null;
            ElementType viewportType = null;
            Autodesk.Revit.DB.View templateView = null;
            for (int i = 0; i < config.ViewMap.Count; i++)
            {
                // With a non-null Sheets list, row i of ViewMap goes to sheet i, so both must have
                // the same length.
                if (config.Sheets != null)
                {
                    newSheet = config.Sheets[i];
                }
                for (int j = 0; j < config.ViewMap[i].Count; j++)
                {
                    if (config.ViewMap[i][j] != null)
                    {
                        try
                        {
                            // config.TemplateViewports supplies one template viewport per column;
                            // each row uses the same set.
                            Element templViewPort = config.TemplateViewports[j];
                            templateView = ViewManager.GetView(templViewPort, allViews, includeAssemblySheets);
                            templateSheet = CollectorUtils.GetElement(CommonUiApplication.Application.ActiveUIDocument.Document, templViewPort.OwnerViewId) as ViewSheet;
                            // Without planned sheets, the target is the sheet that already holds
                            // the template viewport.
                            if (config.Sheets == null)
                            {
                                newSheet = SheetInfo.InitSheetInfo(templateSheet);
                            }
                            var discParamVal = -1;
                            Parameter titleBlockDiscParam = null;

                            int rotation = 0;
                            if (templViewPort is ScheduleSheetInstance)
                            {
                                ViewportRotation scheduleRotation = (templViewPort as ScheduleSheetInstance).Rotation;

                                rotation = (int)scheduleRotation;
                            }
                            else
                            {
                                Viewport viewport = templViewPort as Viewport;
                                rotation = viewport.GetParameter(BuiltInParameter.VIEWPORT_ATTR_ORIENTATION_ON_SHEET).AsInteger();
                            }

                            // Only viewports have the type-level show-label parameter; schedule
                            // instances leave titleBlockDiscParam null.
                            if (templViewPort is Viewport)
                                titleBlockDiscParam = templViewPort.GetObjectTypeAsElement().GetParameter(BuiltInParameter.VIEWPORT_ATTR_SHOW_LABEL);
                            if (titleBlockDiscParam != null)
                            {
                                try
                                {
                                    discParamVal = titleBlockDiscParam.AsInteger();
                                    titleBlockDiscParam.Set(0);

                                    // The label is switched off and the document regenerated, so
                                    // the bounding box read next is measured without the viewport
                                    // title. The parameter sits on the viewport type, so every
                                    // viewport of that type changes until it is restored.
                                    CommonUiApplication.Application.ActiveUIDocument.Document.Regenerate();
                                }
                                catch (Exception) { }
                            }
                            // The centre of the template viewport's box becomes the target
                            // location; for example, a box from (0.2, 0.1) to (0.6, 0.4) gives
                            // (0.4, 0.25).
                            BoundingBoxXYZ templateBoundingBox = templViewPort.get_BoundingBox(templateSheet);
                            BoundingBoxXYZ boundingBox = templViewPort.get_BoundingBox(templateSheet);

                            viewportType = ElementInfoUtils.GetObjectTypeAsElementType(templViewPort);
                            viewcenter = new UV((templateBoundingBox.Max.X - templateBoundingBox.Min.X) / 2.0 + templateBoundingBox.Min.X,
                                                    (templateBoundingBox.Max.Y - templateBoundingBox.Min.Y) / 2.0 + templateBoundingBox.Min.Y);

                            ViewInfo currentViewInfo = config.ViewMap[i][j];
                            var titleOnSheet = "";
                            if (config.ViewMap[i].Count == 1)
                            {
                                titleOnSheet = config.ViewMap[i][0].TitleOnSheet;
                            }
                            Progress.SetComment(Localization.GetString("msg19", new object[]
                                                                            {
                                                                                newSheet.DisplayName, 
                                                                                currentViewInfo.DisplayName
                                                                            }));

                            PlaceView4Vieports(ref config,
                                                currentViewInfo,
                                                newSheet.Sheet,
                                                viewcenter,
                                                rotation,
                                                titleOnSheet,
                                                viewportType,
                                                templateView,
                                                viewService,
                                                templateSheet,
                                                boundingBox);
                            Progress.ProgressNext();
                            if (titleBlockDiscParam != null)
                            {
                                // The original label setting is written back only if it was
                                // positive, so an unread value (-1) or an original 0 leaves the
                                // label off.
                                if (discParamVal > 0)
                                {
                                    titleBlockDiscParam.Set(discParamVal);
                                    DocumentRefreshUtils.RegenerateDocument(CommonUiApplication.Application.ActiveUIDocument.Document);
                                }
                            }
                            // With DeleteViewport set, the template viewport is removed after its
                            // view has been placed, which frees views that can sit on only one
                            // sheet.
                            if (config.DeleteViewport)
                            {
                                try
                                {
                                    DocumentUtils.DeleteElement(CommonUiApplication.Application.ActiveUIDocument.Document, templViewPort);
                                    DocumentRefreshUtils.RegenerateDocument(CommonUiApplication.Application.ActiveUIDocument.Document);
                                }
                                catch (Exception) { }
                            }
                        }
                        catch (Exception) { }
                    }
                }
            }
            Progress.Hide();
            return true;

        }

        /// <summary>
        /// Resolves the sheet for a viewport or schedule instance through OwnerViewId. Any other
        /// element is passed to SheetInfo.Init and looked up by sheet number among all sheets; null
        /// is returned when nothing resolves or an exception occurs.
        /// </summary>
        public static ViewSheet GetSheet(Element viewport)
        {
            try
            {
                var vp = viewport as Viewport;
                if (vp != null)
                    return CollectorUtils.GetElement(viewport.Document, vp.OwnerViewId) as ViewSheet;

                var ssi = viewport as ScheduleSheetInstance;
                if (ssi != null)
                    return CollectorUtils.GetElement(viewport.Document, ssi.OwnerViewId) as ViewSheet;

                // This fallback reads every sheet in the document through GetSheets, so it is the
                // slowest path.
                SheetInfo sheetInfo = SheetInfo.Init(viewport);
                if (sheetInfo == null)
                    return null;

                var allSheets = GetSheets();
                ViewSheet sheet = GetSheet(allSheets, sheetInfo.SheetNumber);

                return sheet;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Returns the views ViewUtils finds for the type and filter. For ViewType.Undefined it
        /// also appends the schedules placed on the sheet, and a null result is replaced by an
        /// empty list first so schedules can still be added.
        /// </summary>
        public static List<Autodesk.Revit.DB.View> GetViewsOnSheet(ViewSheet sheet, ViewType type, List<ViewType> typeFilter)
        {
            List<Autodesk.Revit.DB.View> viewsOnSheet = ViewUtils.GetViewsOnSheet(sheet, type, typeFilter);
            if (type == Autodesk.Revit.DB.ViewType.Undefined)
            {
                if (viewsOnSheet == null)
                {
                    viewsOnSheet = new List<Autodesk.Revit.DB.View>();
                }
                AddSchedules(ref viewsOnSheet, sheet);
            }
            return viewsOnSheet;
        }

        /// <summary>
        /// Adds to result each schedule placed on the sheet, in the collector's order, leaving out
        /// title block revision schedules. When no instances are passed in, every
        /// ScheduleSheetInstance in the document is collected. Errors are swallowed, so result
        /// keeps whatever was added before the failure.
        /// </summary>
        private static void AddSchedules(ref List<Autodesk.Revit.DB.View> result, ViewSheet sheet, List<Element> ssis = null)
        {
            try
            {
                if (ssis == null)
                {
                    ssis = CollectorUtils.GetElementsOfClass(sheet.Document, typeof(ScheduleSheetInstance));
                }
                // id is -1 for elements that are not schedule instances, and include is false for
                // them, so they can never match the sheet id.
                var schedules = from item in ssis
                                let ssi = item as ScheduleSheetInstance
                                let id = ssi == null ? -1 : ssi.OwnerViewId.IntegerValue
                                let schedule = ssi == null ? null : CollectorUtils.GetElement(sheet.Document, ssi.ScheduleId) as Autodesk.Revit.DB.View
                                let include = ssi != null && !ssi.IsTitleblockRevisionSchedule
                                where include
                                         && id == sheet.Id.IntegerValue
                                         && schedule != null
                                select new { schedule = schedule, el = item };

                foreach (var sch in schedules)
                {
                    result.Add(sch.schedule);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Shows the project's levels in a selection grid and creates a new floor plan for each
        /// selected level, storing their ViewInfos in config.Views. The dialog result is returned
        /// as it is, and config.Views changes only on OK.
        /// </summary>
        private static DialogResult SelectLevels(IEnumerable<ViewInfo> _templateViews, ref SheetGeneratorInfo config)
        {
            var levels = UtilitiesSS.GetLevels();
            DataTable dt = new DataTable();
            dt.Columns.Add(GlobalConstantsSS.ColumnName_Level, typeof(Level));
            dt.Columns.Add(GlobalConstantsSS.ColumnName_LevelName);
            foreach (var level in levels)
            {
                dt.Rows.Add(new object[]   
                {
                    level,
                    level.Name
                });
            }

            System.GC.Collect();

            var windowTitle = Localization.GetString("_SelectLevels");
            var res = Localization.GetString("_Levels");

            // Sorting the default view by level name sets the order the levels are listed in.
            dt.DefaultView.Sort = GlobalConstantsSS.ColumnName_LevelName;

            FormShowData choice =
               new FormShowData(dt.DefaultView, windowTitle,
                                DataGridViewSelectionMode.FullRowSelect,
                                new bool[] { false, true, false },
                                new int[] { 10, 500},
                                    new string[] { GlobalConstantsSS.ColumnName_Level, res });

            // Must be set before ShowDialog, because FormShowData_FormAfterShown reads it when the
            // form appears.
            TemplateViewsCount = _templateViews.Count();
            choice.ShowDataAfterShown += FormShowData_FormAfterShown;
            ProgressUtilities.Hide();
            DialogResult showDialogResult = choice.ShowDialog();

            // FormShowData_FormAfterShown resets TemplateViewsCount, and this method sets it to -1
            // again after the dialog in either case.
            if (choice.DialogResult == DialogResult.OK)
            {
                DataGridViewSelectedRowCollection dataGridViewSelectedRowCollection = choice.dataGrid.SelectedRows;

                if (dataGridViewSelectedRowCollection != null)
                {
                    List<ViewInfo> viewInfoList = new List<ViewInfo>();
                    ViewManager viewService = new ViewManager();
                    foreach (DataGridViewRow dataGridViewRow in dataGridViewSelectedRowCollection)
                    {
                        try
                        {
                            // Each selected level gets a floor plan named by GetNewViewName1 from
                            // the level's name; a level whose plan cannot be created is skipped
                            // without a message.
                            var level = dataGridViewRow.Cells[GlobalConstantsSS.ColumnName_Level].Value as Level;
                            var viewName = viewService.GetNewViewName1(level.Name, ViewType.FloorPlan);
                            var viewPlan = ViewUtils.NewViewPlan(level.Document, viewName, level, ViewFamily.FloorPlan);
                            var viewInfo = ViewManager.GetInfo(viewPlan);
                            if (viewInfo != null)
                            {
                                viewInfoList.Add(viewInfo);
                            }
                        }
                        catch (Exception) { }
                    }
                    // The selected rows replace any earlier config.Views, in the grid's selection
                    // order.
                    config.Views = viewInfoList;
                }
            }
            else
            {
                if (Logging)
                {
                    Logger.Dispose();
                }
            }
            // Reset in every case, so a later form does not pick up this count.
            TemplateViewsCount = -1;
            return showDialogResult;
        }

        /// <summary>
        /// Runs after a selection form is shown. When a template view count is pending, it adds the
        /// notes panel showing that count and, in AllViews mode, the only-not-selected-views
        /// checkbox.
        /// </summary>
        private static void FormShowData_FormAfterShown(object sender, EventArgs e)
        {
            if(TemplateViewsCount > 0)
            {
                var f = sender as FormShowData;
                if(f != null)
                {
                    var viewsCount = TemplateViewsCount;
                    ManageFormDesignForNotes(f, viewsCount);
                }
                // Reset straight away, so a second Shown event on the same form does not add the
                // panel twice.
                TemplateViewsCount = -1;

                if(CreationMode == SheetManager.SheetsCreationMode.AllViews)
                    UtilitiesSS.AddNotSelectedViewsCheckBox(ref CheckBoxOnlyNotSelectedViews, ref f, 2);
            }
        }

        /// <summary>
        /// Builds a group box at the top of the form with a note label and a row that holds the
        /// view count label next to the form's own _msg control. It then moves and resizes the grid
        /// and the form to make room. Any exception is swallowed and leaves the layout as far as it
        /// got.
        /// </summary>
        internal static void ManageFormDesignForNotes(FormShowData f, int count)
        {
            try
            {
                var tableLayoutPanelNotesMain = new TableLayoutPanel();
                var groupBoxNotes = new GroupBox();
                var tableLayoutPanelNote = new TableLayoutPanel();
                var tableLayoutPanelSelection = new TableLayoutPanel();
                var labelViewCount = new Label();
                var labelNote = new Label();
                // Layout is suspended on every container and on the form while controls move, and
                // resumed in the same nesting at the end, so the form lays out once.
                tableLayoutPanelNotesMain.SuspendLayout();
                groupBoxNotes.SuspendLayout();
                tableLayoutPanelNote.SuspendLayout();
                tableLayoutPanelSelection.SuspendLayout();
                f.SuspendLayout();
                // _msg is taken out of its container and added to the selection row below, so it
                // shows beside the view count.
                f.tableLayoutPanelContainer.Controls.Remove(f._msg);
                // 
                // tableLayoutPanelNotesMain
                // 
                var colStyle = new ColumnStyle();
                tableLayoutPanelNotesMain.AutoSize = true;
                tableLayoutPanelNotesMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                tableLayoutPanelNotesMain.ColumnCount = 1;
                tableLayoutPanelNotesMain.ColumnStyles.Add(colStyle);
                tableLayoutPanelNotesMain.Controls.Add(groupBoxNotes, 0, 0);
                tableLayoutPanelNotesMain.Dock = DockStyle.Top;
                tableLayoutPanelNotesMain.Location = new System.Drawing.Point(0, 0);
                tableLayoutPanelNotesMain.Name = "tableLayoutPanelNotesMain";
                tableLayoutPanelNotesMain.RowCount = 1;
                var rowStyle1 = new RowStyle();
                var rowStyle2 = new RowStyle(SizeType.Absolute, 68F);
                tableLayoutPanelNotesMain.RowStyles.Add(rowStyle1);
                tableLayoutPanelNotesMain.RowStyles.Add(rowStyle2);
                tableLayoutPanelNotesMain.Size = new System.Drawing.Size(384, 68);
                tableLayoutPanelNotesMain.TabIndex = 8;
                // 
                // groupBoxNotes
                // 
                groupBoxNotes.AutoSize = true;
                groupBoxNotes.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                groupBoxNotes.Controls.Add(tableLayoutPanelNote);
                groupBoxNotes.Dock = DockStyle.Fill;
                groupBoxNotes.Location = new System.Drawing.Point(3, 3);
                groupBoxNotes.Margin = new System.Windows.Forms.Padding(12, 3, 12, 8);
                groupBoxNotes.Name = "groupBoxNotes";
                groupBoxNotes.Size = new System.Drawing.Size(378, 57);
                groupBoxNotes.TabIndex = 0;
                groupBoxNotes.TabStop = false;
                groupBoxNotes.Text = Localization.GetString("groupBoxNotes");
                // 
                // tableLayoutPanelNote
                // 
                tableLayoutPanelNote.AutoSize = true;
                tableLayoutPanelNote.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                tableLayoutPanelNote.ColumnCount = 1;
                var colStyle1 = new ColumnStyle(SizeType.Percent, 100F);
                tableLayoutPanelNote.ColumnStyles.Add(colStyle1);
                tableLayoutPanelNote.Controls.Add(tableLayoutPanelSelection, 0, 1);
                tableLayoutPanelNote.Controls.Add(labelNote, 0, 0);
                tableLayoutPanelNote.Dock = DockStyle.Fill;
                tableLayoutPanelNote.Location = new System.Drawing.Point(3, 16);
                tableLayoutPanelNote.Name = "tableLayoutPanelNote";
                tableLayoutPanelNote.RowCount = 2;
                var rowStyle3 = new RowStyle();
                var rowStyle4 = new RowStyle();
                tableLayoutPanelNote.RowStyles.Add(rowStyle3);
                tableLayoutPanelNote.RowStyles.Add(rowStyle4);
                tableLayoutPanelNote.Size = new System.Drawing.Size(372, 38);
                tableLayoutPanelNote.TabIndex = 0;
                // 
                // tableLayoutPanelSelection
                // 
                tableLayoutPanelSelection.AutoSize = true;
                tableLayoutPanelSelection.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                tableLayoutPanelSelection.ColumnCount = 2;
                var colStyle2 = new ColumnStyle();
                var colStyle3 = new ColumnStyle(SizeType.Percent, 100F);
                tableLayoutPanelSelection.ColumnStyles.Add(colStyle2);
                tableLayoutPanelSelection.ColumnStyles.Add(colStyle3);
                tableLayoutPanelSelection.Controls.Add(f._msg, 1, 0);
                tableLayoutPanelSelection.Controls.Add(labelViewCount, 0, 0);
                tableLayoutPanelSelection.Dock = DockStyle.Fill;
                tableLayoutPanelSelection.Location = new System.Drawing.Point(0, 22);
                tableLayoutPanelSelection.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
                tableLayoutPanelSelection.Name = "tableLayoutPanelSelection";
                tableLayoutPanelSelection.RowCount = 1;
                var rowStyle5 = new RowStyle();
                tableLayoutPanelSelection.RowStyles.Add(rowStyle5);
                tableLayoutPanelSelection.Size = new System.Drawing.Size(372, 13);
                tableLayoutPanelSelection.TabIndex = 0;
                // 
                // labelViewCount
                // 
                labelViewCount.Anchor = AnchorStyles.Left;
                labelViewCount.AutoSize = true;
                labelViewCount.Location = new System.Drawing.Point(3, 0);
                labelViewCount.Name = "labelViewCount";
                labelViewCount.Size = new System.Drawing.Size(64, 13);
                labelViewCount.TabIndex = 6;
                // The count label shows the number of template views through the localized msg17
                // text.
                labelViewCount.Text = Localization.GetString("msg17", new string[] { count.ToString() });
                // 
                // labelNote
                // 
                labelNote.Anchor = AnchorStyles.Left;
                labelNote.AutoSize = true;
                
                labelNote.Location = new System.Drawing.Point(3, 0);
                labelNote.Margin = new System.Windows.Forms.Padding(3, 0, 3, 6);
                labelNote.Name = "labelNote";
                labelNote.Size = new System.Drawing.Size(19, 13);
                labelNote.TabIndex = 1;
                labelNote.Text = Localization.GetString("labelSelectViewsForAddition");


                // These fixed sizes and positions shift the grid and the buttons down to fit the
                // inserted panel, which is docked at the top.
                f.dataGrid.Location = new System.Drawing.Point(12, 77);
                f.dataGrid.Size = new System.Drawing.Size(520, 291);
                // 
                // TableLayoutPanel1
                // 
                f.TableLayoutPanel1.Location = new System.Drawing.Point(403, 374);
                f.tableLayoutPanelContainer.Location = new System.Drawing.Point(12, 385);
                f.ClientSize = new System.Drawing.Size(544, 415);
                f.Controls.Add(tableLayoutPanelNotesMain);
                tableLayoutPanelNotesMain.ResumeLayout(false);
                tableLayoutPanelNotesMain.PerformLayout();
                groupBoxNotes.ResumeLayout(false);
                groupBoxNotes.PerformLayout();
                tableLayoutPanelNote.ResumeLayout(false);
                tableLayoutPanelNote.PerformLayout();
                tableLayoutPanelSelection.ResumeLayout(false);
                tableLayoutPanelSelection.PerformLayout();
                f.ResumeLayout(false);
                f.PerformLayout();
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds config.Sheets: one SheetInfo per ViewMap row when a map exists, otherwise one
        /// per selected view, and when there are neither, SheetCopyCount copies. Each SheetInfo
        /// comes from the template, given the previous sheet's number so numbering continues; the
        /// first call gets null. For example, 3 selected views and no map give 3 sheets.
        /// </summary>
        private static void FillConfig(ref SheetGeneratorInfo config)
        {
            config.Sheets = new List<SheetInfo>();
            string numberAfter = null;
            // A map with rows takes priority over config.Views for the sheet count.
            if (config.Views.Count > 0 || (config.ViewMap != null && config.ViewMap.Count > 0))
            {
                if (config.ViewMap == null || config.ViewMap.Count == 0)
                {
                    for (int i = 0; i < config.Views.Count; i++)
                    {
                        // Insert at i equals an append here, because the list holds exactly i
                        // entries at that point.
                        SheetInfo si = config.Template.CreateFromTemplate(numberAfter);
                        numberAfter = si.SheetNumber;

                        config.Sheets.Insert(i, si);
                    }
                }
                else
                {
                    for (int i = 0; i < config.ViewMap.Count; i++)
                    {
                        SheetInfo si = config.Template.CreateFromTemplate(numberAfter);
                        numberAfter = si.SheetNumber;

                        config.Sheets.Insert(i, si);
                    }
                }
            }
            else
            {
                // Reached in BuildingViews mode, where neither views nor a map are set; a count of
                // 0 leaves Sheets empty.
                for (int i = 0; i < config.SheetCopyCount; i++)
                {
                    SheetInfo si = config.Template.CreateFromTemplate(numberAfter);
                    numberAfter = si.SheetNumber;

                    config.Sheets.Insert(i, si);
                }
            }
        }

        /// <summary>
        /// Copies every view of the template sheet onto the new sheet. Legends are placed again,
        /// since the same legend can sit on several sheets; other views and schedules go through
        /// PlaceView4Vieports at the template viewport's centre and rotation.
        /// </summary>
        private static void CloneViews(ViewSheet templateSheet, ViewManager viewService, ViewSheet newSheet, List<Autodesk.Revit.DB.View> views, SheetGeneratorInfo config)
        {
            var elements = CollectorUtils.GetElementsOfClass(CommonUiApplication.Application.ActiveUIDocument.Document, typeof(ScheduleSheetInstance));
            // Template schedule instances are kept in collector order; currentIndex walks this
            // list in step with the schedules met in views.
            var ssiTemplateItems = elements.Cast<ScheduleSheetInstance>()
                                            .Where(e => e.OwnerViewId.IntegerValue == templateSheet.Id.IntegerValue)
                                            .ToList();

            int currentIndex = 0;
            foreach (Autodesk.Revit.DB.View view in views)
            {
                // For a legend, the same legend view is added at the centre of its template
                // viewport, then given the template viewport type and centred again, because the
                // type change can change the viewport's size.
                if (view.ViewType == ViewType.Legend)
                {
                    var _temView = view;
                    var _templViewport = ViewManager.GetViewport(_temView, templateSheet);
                    var _boundingBox = _templViewport.get_BoundingBox(templateSheet);
                    var viewcenter = new UV((_boundingBox.Max.X - _boundingBox.Min.X) / 2.0 + _boundingBox.Min.X,
                                            (_boundingBox.Max.Y - _boundingBox.Min.Y) / 2.0 + _boundingBox.Min.Y);

                    ViewUtils.AddView(newSheet, _temView, viewcenter);
                    var newViewport = ViewManager.GetViewport(_temView, newSheet);
                    try
                    {
                        // A viewport type that cannot be applied is ignored, and the new viewport
                        // keeps its default type.
                        newViewport.ChangeTypeId(_templViewport.GetTypeId());
                    }
                    catch { }
                    CorrectPosition(viewcenter, _temView, newSheet);

                    if (Logging)
                    {
                        var name = "";
                        try
                        {
                            name = SheetInfo.InitSheetInfo(newSheet).DisplayName;
                        }
                        catch { }
                        try
                        {
                            Logger.WriteLine(Localization.GetString("msg18", 
                                                new string[]
                                                {
                                                    ViewManager.GetInfo(_temView).DisplayName,
                                                    name
                                                }));
                        }
                        catch { }
                    }
                }
                else
                {
                    Element templViewport;
                    // Schedules are matched to template instances by position, so the n-th
                    // schedule in views pairs with the n-th schedule instance on the template
                    // sheet.
                    if (view is ViewSchedule)
                        templViewport = ssiTemplateItems[currentIndex];
                    else
                        templViewport = ViewManager.GetViewport(view, elements);
                    UV viewcenter = null;
                    // When the instance has no bounding box, a schedule's insertion point is used
                    // as the location; for other elements viewcenter stays null.
                    if (templViewport.get_BoundingBox(templateSheet) != null)
                        viewcenter = ViewManager.GetCenterPoint(templViewport.get_BoundingBox(templateSheet));
                    else
                    {
                        var ssi = templViewport as ScheduleSheetInstance;
                        if (ssi != null)
                        {
                            var p = ssi.Point;
                            viewcenter = new UV(p.X, p.Y);
                        }
                    }

                    BoundingBoxXYZ templateBoundingBox = templViewport.get_BoundingBox(templateSheet);

                    int rotation = 0;
                    if (templViewport is ScheduleSheetInstance)
                    {
                        ViewportRotation scheduleRotation = (templViewport as ScheduleSheetInstance).Rotation;

                        rotation = (int)scheduleRotation;
                    }
                    else
                    {
                        Viewport viewport = templViewport as Viewport;
                        rotation = viewport.GetParameter(BuiltInParameter.VIEWPORT_ATTR_ORIENTATION_ON_SHEET).AsInteger();
                    }

                    // The view's own Title on Sheet value is passed back in, so the copy keeps the
                    // template view's title.
                    var titleOnSheet = ParameterUtilsAc.GetParameter(view, BuiltInParameter.VIEW_DESCRIPTION)?.AsString();
                    ViewInfo viewInfo = ViewManager.GetInfo(view);
                    if (viewInfo != null)
                    {
                        ElementType viewportType = ElementInfoUtils.GetObjectTypeAsElementType(templViewport);
                        PlaceView4Vieports(ref config, viewInfo, newSheet, viewcenter, rotation, titleOnSheet, viewportType, view, viewService, templateSheet, templateBoundingBox, ssiTemplateItems, currentIndex);
                        // currentIndex moves only after a schedule is handled, so it keeps
                        // counting only schedules; views without a ViewInfo do not move it.
                        if (templViewport is ScheduleSheetInstance)
                            ++currentIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Places one view or schedule on a sheet and makes it match its template: title on sheet,
        /// duplication of views that are already placed, detail level, visual style, scale,
        /// main-view flag, crop, clipping, viewport type, rotation and position. It returns false
        /// when the user declines to duplicate or placement fails, and true otherwise, including
        /// when no location could be found and nothing is placed.
        /// </summary>
        private static bool PlaceView4Vieports(ref SheetGeneratorInfo config, 
                                                    ViewInfo viewInfo, 
                                                        ViewSheet sheet, 
                                                            UV location, 
                                                                int rotation, 
                                                                    string titleOnSheet, 
                                                                        ElementType viewportType, 
                                                                            Autodesk.Revit.DB.View templateView, 
                                                                                ViewManager viewService, 
                                                                                    ViewSheet templateSheet, 
                                                                                        BoundingBoxXYZ newTempCrop, 
                                                                                            List<ScheduleSheetInstance> ssiTemplateItems = null,
                                                                                                int currentIndex = 0)
        {
            // A title equal to the localized lbManyPlus text is treated as a placeholder and is
            // not written to the view.
            var emptyPlus = Localization.GetString("lbManyPlus");
            int localRotation = rotation;

            // All sheets and schedule instances are collected again on every call, so views placed
            // by earlier calls count as placed.
            SortedDictionary<string, SheetInfo> allSheets = GetSheets();
            var elements = CollectorUtils.GetElementsOfClass(CommonUiApplication.Application.ActiveUIDocument.Document, typeof(ScheduleSheetInstance));
            Autodesk.Revit.DB.View view = ViewManager.GetView(viewInfo);
            // Title, duplication, detail level, visual style and scale apply only to non-schedule
            // views; schedules go straight to placement.
            if (!(view is ViewSchedule))
            {
                // The title is written to the view that was passed in, before any duplication
                // below.
                if (!string.IsNullOrEmpty(titleOnSheet) && titleOnSheet != emptyPlus)
                {
                    view.GetParameter(BuiltInParameter.VIEW_DESCRIPTION).Set(titleOnSheet);
                }

                if (view.ViewType != ViewType.Legend)
                {
                    // Legends can appear on several sheets, so only other views already on a sheet
                    // get duplicated.
                    if (ViewManager.IsPlaced(allSheets, view, elements))
                    {
                        if (Logging)
                        {
                            view = viewService.DuplicateView(view);
                            if (view != null)
                            {
                                Logger.WriteLine(Localization.GetString("msg014L", new string[] { viewInfo.DisplayName }));
                            }
                        }
                        else
                        {
                            ProgressUtilities.Hide();
                            // A ViewInfo marked Duplicate is copied without asking; otherwise the
                            // user is asked, and answering No skips this view with false.
                            if ((viewInfo.Action == ViewInfo.ViewInfoAction.Duplicate) || MessageBox.Show(Localization.GetString("msg014", new string[] { viewInfo.DisplayName }), Localization.GetString("lbDuplicate"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                            {
                                view = viewService.DuplicateView(view);
                            }
                            else
                                return false;
                        }
                    }
                }

                // A null view here means duplication failed; the failure is logged or shown and
                // the view is skipped.
                if (view == null)
                {
                    if (Logging)
                    {
                        Logger.WriteLine(Localization.GetString("msg013L", new string[] { viewInfo.DisplayName }));
                    }
                    else
                    {
                        ProgressUtilities.Hide();
                        MessageBox.Show(Localization.GetString("msg013", new string[] { viewInfo.DisplayName }), Localization.GetString("lbDuplicate"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    return false;
                }

                // Detail level and visual style are copied as integer parameter values from the
                // template view; views without these parameters are skipped silently.
                if (config.DetailLevel)
                {
                    try
                    {
                        view.GetParameter(BuiltInParameter.VIEW_DETAIL_LEVEL).Set(templateView.GetParameter(BuiltInParameter.VIEW_DETAIL_LEVEL).AsInteger());
                    }
                    catch { }
                }

                if (config.VisualStyle)
                {
                    try
                    {
                        view.GetParameter(BuiltInParameter.MODEL_GRAPHICS_STYLE).Set(templateView.GetParameter(BuiltInParameter.MODEL_GRAPHICS_STYLE).AsInteger());
                    }
                    catch { }
                }

                // Perspective 3D views and a template scale of 0 are left alone.
                if (config.Scale)
                {
                    View3D templateView3D = view as View3D;
                    if ((templateView3D == null) || (!templateView3D.IsPerspective))
                    {
                        if (templateView.Scale != 0)
                        {
                            try
                            {
                                view.Scale = templateView.Scale;
                            }
                            catch { }
                        }
                    }
                }
            }

            // The main-view flag is set only when the parameter exists and is a Yes/No parameter,
            // so other parameters with the same name are not touched.
            if (viewInfo.isMainView)
            {
                var param = view.GetParameter(GlobalConstantsSS.ParameterName_MainView);
                if(param != null && param.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                    ParameterUtilsAc.SetParameterValue(param, 1);
            }

            // The document is regenerated first, so the crop and clipping changes below start from
            // the updated view.
            DocumentRefreshUtils.RegenerateDocument(view.Document);

            if (!(view is ViewSchedule))
            {
                // The template's crop box, its visibility and active state, and annotation crop
                // are captured, then applied to the new view through SetViewAndCrop together with
                // the template scale.
                CropInfo m_originalCrop = new CropInfo()
                {
                    CropRegion = templateView.CropBox,
                    CropBoxVisible = templateView.CropBoxVisible,
                    CroppingEnalbed = templateView.CropBoxActive,
                    AnnotationCrop = Convert.ToBoolean(ParameterUtilsAc.GetParameterValue(templateView, BuiltInParameter.VIEWER_ANNOTATION_CROP_ACTIVE))
                };
                SetViewAndCrop(view, config, m_originalCrop, templateView.Scale);

                DocumentRefreshUtils.RegenerateDocument(view.Document);
                // Near and far clipping offsets are copied after the crop, for sections,
                // elevations and detail views.
                SetNearAndFarClipingDistance(templateView, view);
            }

            Element templViewport;
            // Schedules take their template instance from the list by position when CloneViews
            // passes one; everything else looks up the template view's viewport among the
            // collected schedule instances.
            if (view is ViewSchedule && ssiTemplateItems != null)
                templViewport = ssiTemplateItems[currentIndex];
            else
                templViewport = ViewManager.GetViewport(templateView, elements);

            // When the view's origin differs from the template's in a way UtilitiesSS checks for,
            // the location is worked out again from the template viewport and both sheets.
            if (UtilitiesSS.IsOriginRecalculationNeeded(view, templateView, config.GetCenterToCenter(view)))
            {
                location = UtilitiesSS.CalculateLocation(templViewport, templateView, view, sheet, templateSheet);
            }
            // Without a location nothing is placed, yet true is returned, so callers go on with
            // the next view.
            if (location == null)
                return true;


            Element viewportAdded = null;

            ViewSchedule viewSchedule = view as ViewSchedule;
            if (viewSchedule != null)
            {
                // GetPoint gives the template's upper-left corner for a viewport and its insertion
                // point for a schedule instance.
                XYZ point = GetPoint(templViewport);

                ScheduleSheetInstance ssi = ScheduleSheetInstance.Create(viewSchedule.Document, sheet.Id, viewSchedule.Id, point);
                DocumentRefreshUtils.RegenerateDocument(view.Document);
                // The integer rotation read from the template is cast back to ViewportRotation for
                // schedule instances.
                ViewportRotation scheduleRotation = (ViewportRotation)localRotation;
                ssi.Rotation = scheduleRotation;
                viewportAdded = ssi;

                // The new schedule is moved so its upper-left corner matches the template's; gaps
                // of 0.001 or less are left alone. For example, a template corner at (0.5, 1.0)
                // and a new corner at (0.5, 0.98) give a move of (0, 0.02, 0).
                XYZ ssiUpperLeft = BrinoNo.Geometry.BoundingBoxUtils.GetBoundingBoxUpperLeftPoint(templViewport, templateSheet);
                XYZ newUpperLeft = BrinoNo.Geometry.BoundingBoxUtils.GetBoundingBoxUpperLeftPoint(viewportAdded, sheet);
                if (ssiUpperLeft != null)
                {
                    var dist = newUpperLeft.DistanceTo(ssiUpperLeft);
                    if (dist > 0.001)
                    {
                        XYZ move = ssiUpperLeft - newUpperLeft;
                        TransformationUtils.MoveElement(viewportAdded, move, true);
                    }
                }
            }
            else
            {
                // Other views are added centred at location, then the document is regenerated so
                // their viewport can be found on the sheet.
                ViewUtils.AddView(sheet, view, location);
                view.Document.Regenerate();

                viewportAdded = ViewManager.GetViewport(view, sheet);
                if (viewportAdded != null)
                {
                    // The orientation parameter takes the same integer the template viewport had.
                    ParameterUtilsAc.SetParameterValue(viewportAdded, BuiltInParameter.VIEWPORT_ATTR_ORIENTATION_ON_SHEET, localRotation);
                }
            }

            // A view that could not be put on the sheet is reported and false is returned.
            if (viewportAdded == null)
            {
                if (Logging)
                {
                    Logger.WriteLine(Localization.GetString("msg013N", new string[] { viewInfo.DisplayName }));
                }
                else
                {
                    ProgressUtilities.Hide();
                    MessageBox.Show(Localization.GetString("msg013", new string[] { viewInfo.DisplayName }), Localization.GetString("lbDuplicate"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                return false;
            }

            try
            {
                // The viewport type is changed before the final positioning, because a different
                // title or border can change the viewport's size.
                if (viewportType != null)
                {
                    viewportAdded.ChangeTypeId(viewportType.Id);
                }
            }
            catch { }

            view.Document.Regenerate();

            // The same recalculation test as before picks the final move: a recalculated origin
            // goes through MoveVieport, otherwise the viewport's box centre is aligned with
            // location.
            if (UtilitiesSS.IsOriginRecalculationNeeded(view, templateView, config.GetCenterToCenter(view)))
            {
                UtilitiesSS.MoveVieport(location, sheet, viewportAdded);
            }
            else
            {
                CorrectPosition(location, view, sheet);
            }

            view.Document.Regenerate();

            if (Logging)
            {
                var name = "";
                try
                {
                    name = SheetInfo.InitSheetInfo(sheet).DisplayName;
                }
                catch { }
                Logger.WriteLine(Localization.GetString("msg18", 
                                    new string[] { viewInfo.DisplayName, 
                                                   name}));
            }

            return true;
        }

        /// <summary>
        /// Runs only for sections, elevations and detail views. It sets the far offset to 0 and
        /// copies the near offset from the template when both views have that parameter; errors are
        /// ignored.
        /// </summary>
        private static void SetNearAndFarClipingDistance(Autodesk.Revit.DB.View templateView, Autodesk.Revit.DB.View view)
        {
            if (view.ViewType == Autodesk.Revit.DB.ViewType.Section || view.ViewType == Autodesk.Revit.DB.ViewType.Elevation || view.ViewType == ViewType.Detail)
            {
                try
                {
                    Parameter param = view.GetParameter(BuiltInParameter.VIEWER_BOUND_OFFSET_FAR);
                    double dFar = 0;
                    if (param != null)
                    {
                        param.Set(dFar);
                    }
                    param = view.GetParameter(BuiltInParameter.VIEWER_BOUND_OFFSET_NEAR);
                    // The near offset is copied only when both the new view and the template have
                    // the parameter.
                    Parameter paramTempl = templateView.GetParameter(BuiltInParameter.VIEWER_BOUND_OFFSET_NEAR);
                    if (param != null && paramTempl != null)
                    {
                        param.Set(paramTempl.AsDouble());
                    }
                }
                catch { }

            }
        }

        /// <summary>
        /// Moves the new viewport so its bounding box midpoint matches the template's. For example,
        /// a template midpoint of (1, 2, 0) and a new midpoint of (0.5, 2, 0) give a move of (0.5,
        /// 0, 0). Failures are swallowed.
        /// </summary>
        private static void MoveViewport2BoundigBoxMiddlePoint(Element newViewPort, Element templateViewPort)
        {
            try
            {
                ViewSheet newSheet = GetSheet(newViewPort);
                BoundingBoxXYZ boundingBox1 = newViewPort.get_BoundingBox(newSheet);

                ViewSheet templSheet = GetSheet(templateViewPort);
                BoundingBoxXYZ boundingBox2 = templateViewPort.get_BoundingBox(templSheet);

                XYZ middlePoint1 = PointUtils.GetMiddlePoint(boundingBox1.Min, boundingBox1.Max);
                XYZ middlePoint2 = PointUtils.GetMiddlePoint(boundingBox2.Min, boundingBox2.Max);

                XYZ move = middlePoint2 - middlePoint1;
                TransformationUtils.MoveElement(newViewPort, move, true);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returns the reference point for placing a schedule: the upper-left corner of a
        /// viewport's box on its sheet (min X, max Y), a schedule instance's insertion point, or
        /// null for other elements.
        /// </summary>
        private static XYZ GetPoint(Element templateViewPort)
        {
            Viewport viewport = templateViewPort as Viewport;
            if (viewport != null)
            {
                ViewSheet sheet = GetSheet(viewport);
                BoundingBoxXYZ boundingBox = templateViewPort.get_BoundingBox(sheet);
                return new XYZ(boundingBox.Min.X, boundingBox.Max.Y, boundingBox.Min.Z);
            }

            ScheduleSheetInstance schedule = templateViewPort as ScheduleSheetInstance;
            if (schedule != null)
            {
                XYZ point = schedule.Point;
                return point;
            }

            return null;
        }

        /// <summary>
        /// Lists every non-template sheet in the active document, keyed by DisplayName and
        /// therefore sorted by it. A second sheet with the same DisplayName makes
        /// SortedDictionary.Add throw ArgumentException.
        /// </summary>
        public static SortedDictionary<string, SheetInfo> GetSheets()
        {
            FilteredElementCollector sheets = null;
            sheets = new FilteredElementCollector(CommonUiApplication.Application.ActiveUIDocument.Document);
            sheets.OfCategory(BuiltInCategory.OST_Sheets);
            var allSheets = new SortedDictionary<string, SheetInfo>();
            foreach (Element element in sheets)
            {
                ViewSheet viewSheet = element as ViewSheet;
                if (viewSheet != null && !viewSheet.IsTemplate)
                {
                    SheetInfo info = SheetInfo.InitSheetInfo(viewSheet);
                    string key = info.DisplayName;

                    allSheets.Add(key, info);
                }
            }
            return allSheets;
        }

        /// <summary>
        /// Returns the sheets whose SheetInfo.FilterName equals filterName, in display-name order;
        /// it returns null rather than an empty list when none match or an exception occurs.
        /// </summary>
        internal static List<ViewSheet> GetSheets(string filterName)
        {
            try
            {
                var allSheets = GetSheets();
                var infos = allSheets.Where(item => item.Value.FilterName == filterName).ToList();
                if (infos.Count > 0)
                {
                    List<ViewSheet> result = new List<ViewSheet>();
                    foreach (var item in infos)
                    {
                        result.Add(item.Value.Sheet);
                    }
                    return result;
                }
            }
            catch (Exception)
            {
                
            }
            return null;
        }

        /// <summary>
        /// Lists every view ViewManager reports, with its discipline, lets the user pick some and
        /// stores their ViewInfos in config.Views, sorted by name. The dialog result is returned as
        /// it is, and config.Views changes only on OK.
        /// </summary>
        private static DialogResult SelectViews(IEnumerable<ViewInfo> _templateViews, ref SheetGeneratorInfo config)
        {
            ViewManager viewService = new ViewManager();

            SortedDictionary<string, ViewInfo> allViews = viewService.GetViews(true);

            DataTable dt = new DataTable();
            dt.Columns.Add(GlobalConstantsSS.ColumnName_ViewInfo, typeof(ViewInfo));
            dt.Columns.Add(GlobalConstantsSS.ColumnName_Discipline, typeof(string));
            dt.Columns.Add(GlobalConstantsSS.ColumnName_ViewName);
            // A view whose row cannot be built is left out of the grid.
            foreach (var view in allViews)
            {
                try
                {
                    var discipline = Localization.GetString("labelNone");
                    var param = view.Value.View.GetParameter(BuiltInParameter.VIEW_DISCIPLINE);
                    if (param != null)
                    {
                        try
                        {
                            var discA = param.AsInteger();
                            // The discipline integer is turned into its ViewDiscipline name, then
                            // localized through the "label" + name key. If this fails, the
                            // localized labelNone text set above stays.
                            discipline = Enum.GetName(typeof(ViewDiscipline), discA);
                            discipline = Localization.GetString("label" + discipline);
                        }
                        catch { }
                    }
                    dt.Rows.Add(new object[]   
                    {
                          view.Value,
                          discipline,
                          view.Key
                    });
                }
                catch { }
                
            }

            System.GC.Collect();

            var windowTitle = Localization.GetString("_SelectViews");
            var plusColumnName = LabelUtils.GetLabelFor(BuiltInParameter.VIEW_DISCIPLINE);
            var viewsColName = Localization.GetString("_Views");

            FormShowData choice = 
               new FormShowData(dt.DefaultView, windowTitle,
                                DataGridViewSelectionMode.FullRowSelect,
                                new bool[] { false, true, true },
                                new int[] { 10, 200, 300},
                                    new string[] { GlobalConstantsSS.ColumnName_ViewInfo, plusColumnName, viewsColName });

            // Set before ShowDialog for FormShowData_FormAfterShown, which adds the notes panel
            // and, in AllViews mode, the not-selected-views checkbox.
            TemplateViewsCount = _templateViews.Count();
            DataGridSort gridSort = new DataGridSort();
            choice._rowsSelected = Localization.GetString("labelSelectedViews");
            // Clicking a column header sorts through DataGridSort.
            choice.dataGrid.ColumnHeaderMouseClick += gridSort.SortHandlerForms;
            choice.ShowDataAfterShown += FormShowData_FormAfterShown;
            ProgressUtilities.Hide();
            DialogResult showDialogResult = choice.ShowDialog();

            if (choice.DialogResult == DialogResult.OK)
            {
                DataGridViewSelectedRowCollection dataGridViewSelectedRowCollection = choice.dataGrid.SelectedRows;

                if (dataGridViewSelectedRowCollection != null)
                {
                    List<ViewInfo> viewInfoList = new List<ViewInfo>();
                    foreach (DataGridViewRow dataGridViewRow in dataGridViewSelectedRowCollection)
                    {
                        // Hidden rows are skipped, so selected rows hidden by a filter are not
                        // added.
                        if (dataGridViewRow.Visible)
                        {
                            try
                            {
                                var info = dataGridViewRow.Cells[GlobalConstantsSS.ColumnName_ViewInfo].Value as ViewInfo;
                                // Inserting at 0 reverses the selection order, but the sort that
                                // follows sets the final order anyway.
                                viewInfoList.Insert(0, info);
                            }
                            catch (Exception) { }
                        }
                    }
                    viewInfoList = viewInfoList.OrderBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();
                    config.Views = viewInfoList;
                }
            }
            else
            {
                if (Logging)
                {
                    Logger.Dispose();
                }
            }
            TemplateViewsCount = -1;
            return showDialogResult;
        }

        /// <summary>
        /// Creates one ViewSheet per planned SheetInfo with the template's title block symbol. It
        /// lines the title block up with the template's, copies the template's instance parameters
        /// and sets the number and name, each sheet in its own transaction; if CopyViews is set it
        /// then clones the template's views in a second transaction. A failure for one sheet shows
        /// a message and stops creating further sheets.
        /// </summary>
        private static void CreateSheets(SheetGeneratorInfo config, Autodesk.Revit.DB.Transaction transaction)
        {
            ViewSheet sheet = GetSheet(config.Template);
            FamilyInstance titleBlockInstance = GetTitleBlockInstance(sheet);
            List<Autodesk.Revit.DB.View> viewsOnSheet = GetViewsOnSheet(sheet);
            // The template sheet is pinned before any new sheet is made.
            sheet.Pinned = true;

            bool startTransaction = false;

            // A transaction the caller already started is committed, so each sheet can use its own
            // transaction; it is started again at the end so the caller gets it back open.
            if (transaction.GetStatus() == TransactionStatus.Started)
            {
                startTransaction = true;
                transaction.Commit();
            }
            ViewManager viewService = new ViewManager();
            for (int i = 0; i < config.Sheets.Count; i++)
            {
                transaction.Start();
                // With no title block on the template, titleBlockInstance is null and this line
                // throws before the inner try; the exception goes to the caller.
                ViewSheet views = ViewUtils.NewViewSheet(CommonUiApplication.Application.ActiveUIDocument.Document, titleBlockInstance.Symbol.Id);

                FamilyInstance titleBlockInstance2 = GetTitleBlockInstance(views);
                // The new title block is moved to the template's position, measured in each
                // sheet's crop coordinates.
                CorrectBlockPosition(titleBlockInstance, sheet, titleBlockInstance2, views);

                bool err = false;
                SubTransaction st = new SubTransaction(CommonUiApplication.Application.ActiveUIDocument.Document);
                try
                {
                    try
                    {
                        // Every instance parameter is copied except issue date and the current
                        // revision fields, so those are not copied from the template onto the new
                        // sheet.
                        ParameterUtilsAc.CopyAllInstanceParameters(sheet, views, new int[] { (int)BuiltInParameter.SHEET_ISSUE_DATE,
                                                                                             (int)BuiltInParameter.SHEET_CURRENT_REVISION,
                                                                                             (int)BuiltInParameter.SHEET_CURRENT_REVISION_DATE,
                                                                                             (int)BuiltInParameter.SHEET_CURRENT_REVISION_DESCRIPTION});
                        // If the planned number is rejected, the sheet keeps the number it was
                        // created with and creation continues.
                        try
                        {
                            views.SheetNumber = config.Sheets[i].SheetNumber;
                        }
                        catch { }
                        views.Name = config.Sheets[i].SheetName;
                        config.Sheets[i].Sheet = views;
                        
                        CommonUiApplication.Application.ActiveUIDocument.Document.Regenerate();
                        transaction.Commit();
                    }
                    catch (ArgumentException argEx)
                    {
                        // An ArgumentException whose ParamName is the sheet number parameter is
                        // shown as a duplicate-number message; any other is shown with its stack
                        // trace. Either way creation stops at this sheet.
                        if (argEx.ParamName == GlobalConstantsSS.ParameterName_SheetNumber)
                        {
                            MessageBox.Show(Localization.GetString("msg008", new string[]{ config.Sheets[i].SheetNumber }), 
                                                Localization.GetString("msg009"), 
                                                    MessageBoxButtons.OK, 
                                                        MessageBoxIcon.Hand);
                        }
                        else
                        {
                            MessageBox.Show(argEx.Message + System.Environment.NewLine + argEx.StackTrace, "ArgumentException"
, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        break;
                    }
                    catch (Exception exx)
                    {
                        MessageBox.Show(exx.Message + System.Environment.NewLine + exx.StackTrace, exx.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        break;
                    }
                }
                finally
                {
                    // After a failure the transaction is still started here and is rolled back, so
                    // the partly built sheet is undone.
                    if (transaction != null && transaction.GetStatus() == TransactionStatus.Started)
                        transaction.RollBack();
                }
                if (!err)
                {
                    transaction.Start();
                    // A second transaction per sheet holds the view cloning, so a cloning failure
                    // cannot undo the committed sheet itself.
                    if (config.CopyViews)
                    {
                        CloneViews(sheet, viewService, views, viewsOnSheet, config);
                    }
                    transaction.Commit();
                }
            }
            if(startTransaction)
                transaction.Start();
        }

        /// <summary>
        /// Moves the new title block so its position relative to the new sheet's crop coordinates
        /// equals the template block's position relative to the template sheet. For example, with
        /// identity transforms, a template block at (0.1, 0.05, 0) and a new block at (0, 0, 0)
        /// give a move of (0.1, 0.05, 0).
        /// </summary>
        private static void CorrectBlockPosition(FamilyInstance templateBlock, ViewSheet templateSheet, FamilyInstance newBlock, ViewSheet newSheet)
        {
            Transform targetTransform = newSheet.CropBox.Transform;
            Transform sourceTransform = templateSheet.CropBox.Transform;

            // The template block's point goes into the template sheet's local crop coordinates
            // through the inverse transform, then out into the new sheet's coordinates; the move
            // is the difference from the new block's current point.
            XYZ pointX_sourceC = sourceTransform.Inverse.OfPoint(((LocationPoint)templateBlock.Location).Point);
            XYZ newLocation = targetTransform.OfPoint(pointX_sourceC);
            XYZ blockLocation = ((LocationPoint)newBlock.Location).Point;

            TransformationUtils.Move(newBlock.Document,
                                        newBlock,
                                        newLocation - blockLocation);
        }
    }
}
