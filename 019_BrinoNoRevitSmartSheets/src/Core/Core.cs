/*
 * Holds the handlers that the Core dispatcher runs inside one open transaction: creating two
 * shared Yes/No view parameters, and the dialogs for sheets, viewports, dependent views and the
 * UCEvbeVik control. The sheet, viewport and dependent-view handlers attach
 * ViewportsFailureSwallower to the static _transaction and fill _allElements and
 * _selectedElements. They show a dialog and reopen it while the user asks to pick an element. They
 * rebuild data and dialog while it exits with Refresh. Handlers return Succeeded only on an OK
 * close, and the caller commits or rolls back on that Result.
 */
using Ac.Mui;
using Ac.Mui.Utils;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Global;
using BrinoNo.Revit.Extentions.Common.Controls;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.SmartSheets.Classes;
using BrinoNo.Revit.SmartSheets.Controllers;
using BrinoNo.Revit.SmartSheets.Forms;
using BrinoNo.Revit.SmartSheets.Forms.UserControls;
using BrinoNo.Utilities;
using BrinoNo.Utilities.DataGridViewUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media.Imaging;

using MsBox = System.Windows.Forms.MessageBox;
using MsBoxIcon = System.Windows.Forms.MessageBoxButtons;
using MsBoxBut = System.Windows.Forms.MessageBoxIcon;
using cGVS = BrinoNo.Revit.SmartSheets.SmartSheetsConstants.GlobalConstantsSS;
using cL = Ac.Mui.Localization;


namespace BrinoNo.Revit.SmartSheets.Core
{
    partial class Core
    {
        /// <summary>
        /// Static, so a name set by one command stays for later runs until another command
        /// overwrites it; StartProtected names the transaction with it.
        /// </summary>
        public static string TransactionGroupName = CurrentComponent.Component.DisplayName;
        public string action;
        public string actionParam;
        public string message;
        public static string FormProgressTitle;
        public static UIApplication uiApp;
        public UIDocument uiDocumnet;
        public Document document;
        public ElementSet elements;
        /// <summary>
        /// Starts as Failed; StartProtected overwrites it with the handler's result and commits
        /// only on Succeeded.
        /// </summary>
        public Result Result = Result.Failed;
        /// <summary>
        /// Elements preselected in the dialogs; rebuilt on every pass of a handler's refresh loop
        /// together with _allElements.
        /// </summary>
        private HashSet<ElementInfoCS> _selectedElements;
        private List<ElementInfoCS> _allElements;
        /// <summary>
        /// Static transaction opened by StartProtected before any handler runs; handlers attach
        /// failure options to it and CreateParameters may roll it back.
        /// </summary>
        public static Transaction _transaction;
        /// <summary>
        /// Shows the UCEvbeVik control for the given mode. GoSelect reopens the same instance with
        /// ShowDialog(false), Refresh builds a fresh instance, and any other exit code ends the
        /// loop. Returns Succeeded when the last instance's dialogResult is OK, otherwise the value
        /// its first ShowDialog returned.
        /// </summary>
        private Result ManageUCEvbeVik(string mode)
        {
            Result r = Result.Failed;
            UCEvbeVik uc;
            while (true)
            {
                uc = new UCEvbeVik(mode);
                r = uc.ShowDialog();
                while (uc.ExitCode == FormExitCodes.GoSelect)
                {
                    // Clearing the code first means the inner loop repeats only if the reopened
                    // dialog sets GoSelect again.
                    uc.ExitCode = FormExitCodes.None;
                    uc.ShowDialog(false);
                }
                if (uc.ExitCode != FormExitCodes.Refresh)
                {
                    break;
                }
            }
            if (uc.dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                r = Result.Succeeded;
                return r;
            }
            return r;
        }
        /// <summary>
        /// Adds two shared Yes/No parameters, main view and title on sheet, bound to the Views
        /// category in the Data group, then reports which already existed and which were created.
        /// The document's shared-parameters file path is saved first and restored at the end on
        /// both success and error, since the helper is given the component's own parameter file
        /// name.
        /// </summary>
        private Result CreateParameters(Document doc)
        {
            Result result = Result.Failed;
            FailureHandlingOptions options = _transaction.GetFailureHandlingOptions();
            // Routes failures of the shared transaction through ViewportsFailureSwallower and
            // clears them after a rollback.
            options.SetFailuresPreprocessor(new ViewportsFailureSwallower());
            options.SetClearAfterRollback(true);
            _transaction.SetFailureHandlingOptions(options);

            string nPath = doc.Application.SharedParametersFilename;
            try
            {
                //==========================================
                Categories cats = doc.Settings.Categories;
                Dictionary<string, SharedParameters.Definition> parameters = new Dictionary<string, SharedParameters.Definition>();
                CategorySet catSet = new CategorySet();
                catSet.Insert(cats[BuiltInCategory.OST_Views]);
                parameters[cGVS.ParameterName_MainView] = new SharedParameters.Definition(cGVS.ParameterName_MainView, SpecTypeId.Boolean.YesNo, catSet, GroupTypeId.Data, true);
                parameters[cGVS.ParameterName_Title_on_Sheet] = new SharedParameters.Definition(cGVS.ParameterName_Title_on_Sheet, SpecTypeId.Boolean.YesNo, catSet, GroupTypeId.Data, true);
                //==========================================
                SharedParameters.CreateSharedParametersNew(doc, cGVS.File_SharedParametersFileName, CurrentComponent.Component.DisplayName, parameters, false, true);
                // The helper reports names through static strings; an empty list is shown as " - "
                // so each message line still has content.
                string pr1 = SharedParameters.CreatedParameters;
                string pr2 = SharedParameters.ExistingParameters;

                string message2 = string.Empty;
                if (string.IsNullOrEmpty(pr2))
                {
                    pr2 += " - \n";
                }
                message2 += string.Format(cL.GetString("messageSharedParametersExist"), pr2);
                message2 += "\n";

                if (string.IsNullOrEmpty(pr1))
                {
                    pr1 += " - \n";
                }
                message2 += string.Format(cL.GetString("messageSharedParametersCreatedNew"), pr1);

                if (!string.IsNullOrEmpty(message2))
                {
                    bool p = false;
                    // A visible progress bar is hidden for the modal message box and shown again
                    // afterwards.
                    if (Ac.ProgressBar.Progress.IsShown)
                    {
                        p = true;
                        Ac.ProgressBar.Progress.Hide();
                    }
                    MsBox.Show(message2, CurrentPackage.Package.DisplayName, MsBoxIcon.OK, MsBoxBut.Information);
                    if (p)
                    {
                        Ac.ProgressBar.Progress.Show(false);
                    }
                }
                result = Result.Succeeded;
            }
            catch (Exception ex)
            {
                // Undoes any partial binding; result stays Failed, so the caller will not commit.
                if (_transaction != null)
                {
                    if (_transaction.GetStatus() == TransactionStatus.Started)
                    {
                        _transaction.RollBack();
                    }
                }
                MsBox.Show(string.Format(cL.GetString("messageError"), cGVS.ParameterName_MainView, ex.Message), cL.GetString("CommandCreateParameters"), MsBoxIcon.OK, MsBoxBut.Error);
            }
            doc.Application.SharedParametersFilename = nPath;
            return result;
        }
        /// <summary>
        /// Lists every non-type sheet in the active document, all preselected, and opens the
        /// dependent-views dialog. It cancels with a message when there are no sheets or no view in
        /// the document has dependent views.
        /// </summary>
        private Result ManageUCDependent()
        {//cUCDependent
            Result r = Result.Failed;

            //============
            FailureHandlingOptions failureOption = _transaction.GetFailureHandlingOptions();
            failureOption.SetFailuresPreprocessor(new ViewportsFailureSwallower());
            failureOption.SetClearAfterRollback(true);
            _transaction.SetFailureHandlingOptions(failureOption);
            //============
            UCDependentViews ucDependentViews;
            while (true)
            {
                _allElements = new List<ElementInfoCS>();
                _selectedElements = new HashSet<ElementInfoCS>();
                List<Document> _allDocuments = new List<Document>();
                _allDocuments.Add(uiApp.ActiveUIDocument.Document);
                // The category id comes from this.document while sheets are collected from the
                // active UI document; StartProtected sets both from the same ActiveUIDocument.
                ElementId catId = CollectorUtils.GetCategory(this.document, (int)BuiltInCategory.OST_Sheets).Id;
                foreach (Document doc in _allDocuments)
                {
                    FilteredElementCollector col = new FilteredElementCollector(doc);
                    col.OfCategoryId(catId).WhereElementIsNotElementType();
                    foreach (Element e in col)
                    {
                        AddElementInfoCS2Collections(e, true);
                    }
                }
                //проверяем есть ли зависимые виды
                FilteredElementCollector fCol = new FilteredElementCollector(this.document);
                IList<Element> momes = fCol.OfClass(typeof(View)).ToElements();
                // Counts views with at least one dependent view; only zero versus nonzero matters
                // below.
                int dep = 0;
                foreach (Element obj in momes)
                {
                    View v = obj as View;
                    if (v.GetDependentViewIds().Count > 0)
                    {
                        dep++;
                    }
                }
                if (_allElements == null)
                {
                    UtilitiesSS.ShowMessage("_NoData");
                    return Result.Cancelled;
                }
                if (_allElements.Count == 0)
                {
                    UtilitiesSS.ShowMessage("_NoData");
                    return Result.Cancelled;
                }
                if (dep == 0) {
                    UtilitiesSS.ShowMessage("msg_NoDependentViews");
                    return Result.Cancelled;
                }            
                ucDependentViews = new UCDependentViews(uiApp, _allElements);
                r = ucDependentViews.ShowDialog(_allDocuments, _allElements, _selectedElements);
                // While the user asks to pick, PickOne runs on the active UI document and the same
                // dialog reopens without reinitialising.
                while (ucDependentViews.ExitCode == FormExitCodes.GoSelect)
                {
                    SelectionUtils.PickOne(uiApp.ActiveUIDocument);
                    ucDependentViews.ExitCode = FormExitCodes.None;
                    ucDependentViews.ShowDialog(false);
                }
                // Refresh rebuilds the sheet lists and the dialog from scratch; any other exit
                // code ends the loop.
                if (ucDependentViews.ExitCode != FormExitCodes.Refresh)
                {
                    break;
                }
            }
            if (ucDependentViews.dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                r = Result.Succeeded;
                return r;
            }
            return r;
        }
        internal static System.Windows.Media.ImageSource doGetImageSourceFromResource(string psAssemblyName, string psResourceName)
        {
            Uri uri = new Uri("pack://application:,,,/" + psAssemblyName + ";component/" + psResourceName, System.UriKind.RelativeOrAbsolute);
            return BitmapFrame.Create(uri);
        }

        /// <summary>
        /// Wraps an element and adds it to _allElements, and also to _selectedElements when
        /// add2Selected is true. An element whose document path differs from the active document's
        /// path is marked ReadOnly.
        /// </summary>
        private void AddElementInfoCS2Collections(Element element, Boolean add2Selected)
        {
            ElementInfoCS elementInfoCS = new ElementInfoCS(element, true);
            if (uiApp.ActiveUIDocument.Document.PathName
                != element.Document.PathName)
            {
                elementInfoCS.ReadOnly = true;
            }
            this._allElements.Add(elementInfoCS);
            if (add2Selected)
            {
                this._selectedElements.Add(elementInfoCS);
            }
        }
        /// <summary>
        /// Fills _allElements with viewports and schedule graphics from each given document,
        /// keeping only those on views known to ViewManager. Returns Cancelled with a message on
        /// empty input, no views, no matching elements or any exception, and Succeeded otherwise.
        /// </summary>
        private Result GetViewportsData(List<Document> selectedDocuments)
        {
            if (CollectionUtils.IsNullOrEmptyIList(selectedDocuments))
            {
                return Result.Cancelled;
            }
            ViewManager views = new ViewManager();
            SortedDictionary<string, ViewInfo> _allViews = views.GetViewsAll(true);
            //считываем всё
            if (_allViews != null && _allViews.Count > 0)
            {
                _allElements = new List<ElementInfoCS>();
                _selectedElements = new HashSet<ElementInfoCS>();
                try
                {
                    ElementId _catVP = CollectorUtils.GetCategory(document, (int)BuiltInCategory.OST_Viewports).Id;
                    ElementId _catTG = CollectorUtils.GetCategory(document, (int)BuiltInCategory.OST_ScheduleGraphics).Id;
                    //============================
                    bool _ShowSelectedItemsOnly = true;//выводить только выбранные объекты
                    List<Element> selection = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
                    // If the user preselected viewports or schedule graphics, only those go into
                    // _selectedElements and the collected ones are added unselected; with no such
                    // selection every collected element is selected. Example: two viewports
                    // selected among ten gives ten entries in _allElements and two wrappers in
                    // _selectedElements.
                    if (uiApp != null && !CollectionUtils.IsNullOrEmptyIList(selection))
                    {
                        int catVP = (int)BuiltInCategory.OST_Viewports;
                        int catTG = (int)BuiltInCategory.OST_ScheduleGraphics;
                        foreach (Element e in selection)
                        {
                            if (e != null && e.Category != null && (e.Category.Id.IntegerValue == catVP || e.Category.Id.IntegerValue == catTG))
                            {
                                ElementInfoCS elementInfoCS = new ElementInfoCS(e, true);
                                _selectedElements.Add(elementInfoCS);
                                _ShowSelectedItemsOnly = false;
                            }
                        }
                    }
                    // Viewports from all documents are added before any schedule graphics, which
                    // fixes the order of _allElements.
                    foreach (Document item in selectedDocuments)
                    {
                        AddElementInfoCS2Collections(_allViews, _catVP, _ShowSelectedItemsOnly, item);
                    }
                    foreach (Document item in selectedDocuments)
                    {
                        AddElementInfoCS2Collections(_allViews, _catTG, _ShowSelectedItemsOnly, item);
                    }
                    if (CollectionUtils.IsNullOrEmptyIList(_allElements))
                    {
                        UtilitiesSS.ShowMessage("_NoData");
                        return Result.Cancelled;
                    }
                    return Result.Succeeded;
                }
                catch
                {
                    UtilitiesSS.ShowMessage("_NoData");
                }
            }
            else
            {
                UtilitiesSS.ShowMessage("_NoData");
            }
            return Result.Cancelled;
        }
        /// <summary>
        /// Collects non-type elements of one category in doc and keeps only view-specific ones
        /// whose owner view ViewManager.GetView resolves against the views map; all others are
        /// skipped.
        /// </summary>
        private void AddElementInfoCS2Collections(SortedDictionary<string, ViewInfo> views, ElementId categoryId, Boolean add2Selected, Document doc)
        {
            FilteredElementCollector col = new FilteredElementCollector(doc);
            col.OfCategoryId(categoryId).WhereElementIsNotElementType();

            foreach (Element e in col)
            {
                if (e.ViewSpecific)
                {
                    View v = ViewManager.GetView(e, views, true);
                    if (v != null)
                    {
                        AddElementInfoCS2Collections(e, add2Selected);
                    }
                }
            }
        }
        /// <summary>
        /// Opens the grouping browser for viewports of the active document, with legend and
        /// sort-mark parameters hidden and header clicks wired to DataGridSort. Data is re-read on
        /// every Refresh, and if re-reading fails the method returns Cancelled at once.
        /// </summary>
        private Result ManageViewports()
        {
            Result r = Result.Failed;
            List<Document> _allDocuments = new List<Document>();
            _allDocuments.Add(uiApp.ActiveUIDocument.Document);

            //============
            FailureHandlingOptions failureOption = _transaction.GetFailureHandlingOptions();
            failureOption.SetFailuresPreprocessor(new ViewportsFailureSwallower());
            failureOption.SetClearAfterRollback(true);
            _transaction.SetFailureHandlingOptions(failureOption);
            //============
            FormModifyElementsGroupingByParameters f;
            while (true)
            {
                if (GetViewportsData(_allDocuments) != Result.Succeeded)
                {
                    return Result.Cancelled;
                }

                ViewportsController controllerVieports = new ViewportsController(GlobalConstantsSS.File_ParametersVieports, GlobalConstantsSS.File_GroupingVieports, _allElements);
                f = new FormModifyElementsGroupingByParameters(uiApp, cL.GetString("miVieports"), controllerVieports);
                f.GetElementBrowser().AddBidGoupingParameters = false;
                f.elementBrowser.HiddenParameters = new HashSet<string>();
                f.elementBrowser.HiddenParameters.Add(GlobalConstantsSS.ParameterName_DL_Legend);
                f.elementBrowser.HiddenParameters.Add(GlobalConstantsSS.ParameterName_DL_LegendBlock);
                f.elementBrowser.HiddenParameters.Add(GlobalConstantsSS.ParameterName_DL_LegendData);
                f.elementBrowser.HiddenParameters.Add(GlobalConstantsSS.ParameterName_DL_LegendForm);
                f.elementBrowser.HiddenParameters.Add(GlobalConstantsSS.ParameterName_QL_LegendBlock);
                f.elementBrowser.HiddenParameters.Add(GlobalConstantsSS.ParameterName_QL_LegendData);
                f.elementBrowser.HiddenParameters.Add(GlobalConstantsSS.ParameterName_QL_LegendForm);

                //===
                f.elementBrowser.HiddenParameters.Add(GlobalConstantsSS.ParameterName_BID_SortMark_Data);
                //===
            
                //==================
                //sorting headers
                DataGridSort _sort = new DataGridSort();
                f.elementBrowser.bidBrowser.dataGridView.ColumnHeaderMouseClick +=
                    new System.Windows.Forms.DataGridViewCellMouseEventHandler(_sort.SortHandlerForms);
                //==================

                f.MinimumSize = new Size(780, 360);
                // Russian and German interfaces get a form 60 pixels wider.
                if (CurrentComponent.InstalledComponent.Package.Language == "ru" || CurrentComponent.InstalledComponent.Package.Language == "de") 
                {
                    f.Width += 60;           
                }
                GC.Collect();
                f.ShowDialog(_allDocuments, _allElements, _selectedElements);
                while (f.ExitCode == FormExitCodes.GoSelect)
                {
                    SelectionUtils.PickOne(uiApp.ActiveUIDocument);
                    f.ExitCode = FormExitCodes.None;
                    f.ShowDialog(false);
                }
                if (f.ExitCode != FormExitCodes.Refresh)
                {
                    break;
                }
            }
             // Only an OK close of the last form gives Succeeded; otherwise r stays Failed and
             // StartProtected rolls the transaction back.
             if (f.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                r = Result.Succeeded;
                return r;
            }
             return r;
        }
        /// <summary>
        /// Lists every non-type sheet of the active document, all preselected, in
        /// FormManageSheeets, with the same GoSelect and Refresh loop; no sheets means a message
        /// and Cancelled.
        /// </summary>
        private Result ManageSheets()
        {
            Result r = Result.Failed;
            //============
            FailureHandlingOptions failureOption = _transaction.GetFailureHandlingOptions();
            failureOption.SetFailuresPreprocessor(new ViewportsFailureSwallower());
            failureOption.SetClearAfterRollback(true);
            _transaction.SetFailureHandlingOptions(failureOption);
            //============
            FormManageSheeets f;
            while (true)
            {
                _allElements = new List<ElementInfoCS>();
                _selectedElements = new HashSet<ElementInfoCS>();
                List<Document> _allDocuments = new List<Document>();
                _allDocuments.Add(uiApp.ActiveUIDocument.Document);
                ElementId catId = CollectorUtils.GetCategory(this.document, (int)BuiltInCategory.OST_Sheets).Id;
                foreach (Document doc in _allDocuments)
                {
                    FilteredElementCollector col = new FilteredElementCollector(doc);
                    col.OfCategoryId(catId).WhereElementIsNotElementType();
                    foreach (Element e in col)
                    {
                        AddElementInfoCS2Collections(e, true);
                    }
                }
                if (_allElements == null)
                {
                    UtilitiesSS.ShowMessage("_NoData");
                    return Result.Cancelled;
                }
                if (_allElements.Count == 0)
                {
                    UtilitiesSS.ShowMessage("_NoData");
                    return Result.Cancelled;
                }
                f = new FormManageSheeets(uiApp, _allElements);
                if (CurrentComponent.InstalledComponent.Package.Language == "ru" || CurrentComponent.InstalledComponent.Package.Language == "de")
                {
                    f.Width += 60;
                }
                f.ShowDialog(_allDocuments, _allElements, _selectedElements);
                while (f.ExitCode == FormExitCodes.GoSelect)
                {
                    SelectionUtils.PickOne(uiApp.ActiveUIDocument);
                    f.ExitCode = FormExitCodes.None;
                    f.ShowDialog(false);
                }
                if (f.ExitCode != FormExitCodes.Refresh)
                {
                    break;
                }
            }
            // Only an OK close returns Succeeded; otherwise Failed, and the caller rolls back the
            // shared transaction.
            if (f.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                r = Result.Succeeded;
                return r;
            }
            return r;
        }
    }
}
