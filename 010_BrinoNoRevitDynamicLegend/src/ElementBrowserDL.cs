/*
 * Builds the data behind a dynamic legend's Revit element browser. It collects elements either
 * from a given list or by asking the user to pick categories across all open documents. The
 * elements are flattened into an ungrouped DataTable, and that table is collapsed into one row per
 * combination of the controller's grouping fields. Each group row gets a quantity, a sum or a
 * common value (or a "varies" marker) per selected parameter, and a formatted text column for
 * lengths when imperial fractional display is active. _allElementsTable stays as the source, and
 * Agregate rebuilds the grouped table after each configuration or parameter change.
 */
using BrinoNo.ElementExtentions;
using BrinoNo.ElementExtentions.StorageClasses;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Revit.DynamicLegend.Interfaces;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using BrinoNo.Utilities;
using Ac;
using Ac.Mui;
using BrinoNo.Revit.UnitUtilities;
using BrinoNo.Revit.Extentions.Common.Controls.DataSerializations;
using BrinoNo.Revit.Extentions.Common.Controls;
using BrinoNo.Revit.Extentions.BID;
using BrinoNo.Revit.Extentions.Utilities;
using Autodesk.Revit.ApplicationServices;

namespace BrinoNo.Revit.DynamicLegend
{
    internal class ElementBrowserDL : BrinoNo.Revit.Extentions.Common.Controls.ElementBrowser
    {
        /// <summary>
        /// Documents searched for elements; the first entry also supplies the display unit system
        /// and length format used for all formatting.
        /// </summary>
        List<Document> _allDocuments = null;
        /// <summary>
        /// One row per element with its parameters, type id and nest level; kept unchanged in shape
        /// so every regrouping starts from it, while _dataTable receives the grouped result.
        /// </summary>
        private DataTable _allElementsTable;
        /// <summary>
        /// Set only through the Init overload that takes a form; InitFromEmptySelection and
        /// bidBrowser_TreeAfterSelect dereference it, so that overload must be used instead of
        /// calling InitNew directly.
        /// </summary>
        CreateLegendForm _form = null;
        private DisplayUnit _displayUnitSystem;
        /// <summary>
        /// Copied onto the grouping button each time Agregate rebinds the browser.
        /// </summary>
        public bool ButtonConfigureGroupingEnabled = true;
        /// <summary>
        /// Keeps the context menu from being generated more than once, even though Agregate runs on
        /// every regrouping.
        /// </summary>
        private bool _isMenuGenerated = false;
        /// <summary>
        /// With an imperial display system, FeetFractionalInches or FractionalInches here switches
        /// on the extra formatted-length columns.
        /// </summary>
        private ForgeTypeId _displayUnitType4Length = new ForgeTypeId();

        public ElementBrowserDL()
        {
        }

        /// <summary>
        /// Stores the form before InitNew runs, because the empty-selection path reads _form;
        /// returns InitNew's result unchanged.
        /// </summary>
        public bool Init(UIApplication uiApp, List<Document> allDocuments
            , List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, CreateLegendForm form)
        {
            _form = form;
            if(InitNew(uiApp, allDocuments, elements, selectedElements))
            { 
                return true; 
            }
            return false;
        }
        /// <summary>
        /// Resets the parameter dictionaries and works out the categories. It then hooks sorting
        /// and builds the data through InitData. A false return means the user cancelled the
        /// category prompt.
        /// </summary>
        public override bool InitNew(UIApplication uiApp, List<Document> allDocuments
            , List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements)
        {
            this.uiApp = uiApp;
            this.selectedElements = selectedElements;
            _allDocuments = allDocuments;

            _selectedCategories = new List<Category>();
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            // Copies the freshly emptied allParameters, so it starts empty as well.
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            // With no elements given, the user picks categories and the list is replaced through
            // ref; cancelling returns false before any data is built.
            if (elements.Count == 0)
            {
                if (!InitFromEmptySelection(allDocuments, ref elements))
                    return false;

            }
            else
            {
                // Reduces the given elements to the distinct non-zero category id integers;
                // elements without a category are dropped.
                var dist = elements.Select(eli => new { eli = eli, elem = eli.Element })
                    .Select(a => new { bi = a, cat = (a.elem.Category == null ? null : a.elem.Category) })
                    .Select(a => new { bi = a, code = (a.cat == null ? 0 : a.bi.elem.Category.Id.IntegerValue) })
                    .Where(a => a.bi.cat != null && a.code != 0)
                    .Select(a => a.code).Distinct();
                _selectedCategories = new List<Category>();
                foreach (int i in dist)
                {
                    // Each id is cast to BuiltInCategory and resolved against the active
                    // document's category settings.
                    BuiltInCategory bic = (BuiltInCategory)i;
                    var cat = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(bic);
                    _selectedCategories.Add(cat);
                }
            }

            _allElements = elements;
            // Routes the browser's sort requests to the numeric-aware sort below.
            bidBrowser.SortDataEvent += new BrinoNo.Revit.Extentions.Common.Controls.BidBrowser.SortDataEventHandler(SortData);
            return InitData(elements, allDocuments);
        }
        private void SortData(object sender, BidBrowserSortDataEventArgs e)
        {
            BrinoNo.Revit.Extentions.Utilities.Utilities.SortDataNumeric(this, e);
        }
        /// <summary>
        /// Adds a double column named "tmpSort_" plus the field name, even when it then returns
        /// false. It returns false on the first non-null value whose text is not numeric. DBNull
        /// values are skipped, so an empty table or an all-null column gives true.
        /// </summary>
        private bool CheckData(DataTable dt, string fieldName)
        {
            dt.Columns.Add("tmpSort_" + fieldName, typeof(double));
            foreach (DataRow dr in dt.Rows)
            {
                if (dr[fieldName] is DBNull)
                    continue;
                if (!dr[fieldName].ToString().IsNumeric())
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Shows progress while reading and refreshes the document list when one is given. It takes
        /// unit settings from the first document and builds the element table. It then adds the
        /// type-id and nest-level columns and finishes with Agregate, which binds the browser.
        /// </summary>
        public bool InitData(List<BrinoNo.ElementExtentions.ElementInfoCS> elements, List<Document> allDocuments)
        {
            ProgressUtilities.ShowProgress(Localization.GetString("messageReadingProject")
                , true, false);
            // A null list keeps the documents already stored.
            if (allDocuments != null)
                _allDocuments = allDocuments;

            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            // Requires at least one document, since both unit settings are read from index 0.
            _displayUnitSystem = _allDocuments[0].DisplayUnitSystem;
            var lenFormatOption = _allDocuments[0].GetUnits().GetFormatOptions(SpecTypeId.Length);
            _displayUnitType4Length = lenFormatOption.GetUnitTypeId();

            ElementsToDataTable table = new ElementsToDataTable(false);
            GC.Collect();

            // Fills allParameters, commonParameters and groupingParameters through ref alongside
            // the returned table.
            _allElementsTable = table.BuildTableBySelectedParametersWithAllParametersExtraction(elements, _selectedParametersInfoList, hiddenColumns
                    , new HashSet<string>(), ref allParameters, ref commonParameters, _allDocuments, true, true, ref groupingParameters);

            _allElementsTable.TableName = "Main";
            GC.Collect();

            // Agregate later compares res_ElementTypeFullId across a group to decide whether every
            // element in it shares one type.
            _allElementsTable.Columns.Add("res_ElementTypeFullId");
            _allElementsTable.Columns.Add("res_NestLevel", typeof(int));
            // Any failure while reading the hidden ElementInfoCS or its type is swallowed, leaving
            // both new columns DBNull for that row.
            foreach (DataRow dr in _allElementsTable.Rows)
            {
                try
                {
                    var w = dr["ZALTEZAElementHid"] as ElementInfoCS;
                    Element et = w.Element.GetObjectTypeAsElement(null);
                    ElementInfoCS eit = new ElementInfoCS(et);
                    eit.SetFullId();
                    dr["res_ElementTypeFullId"] = eit.FullId;
                    dr["res_NestLevel"] = w.Element.GetNestLevel();
                }
                catch
                {

                }
            }

            Agregate(_allElementsTable);
            ProgressUtilities.Hide();
            return true;
        }
        private void SetNumberOfRows()
        {
            ILegendCaller lc = this.FindForm() as ILegendCaller;
            if (lc != null)
                lc.SetNumberOfRows();
        }
        /// <summary>
        /// Builds the grouped table from dtAllElements and binds it to the browser. Grouping comes
        /// from the controller's saved fields and sort string. Each group row then receives a
        /// quantity and per-parameter values, and the row's hidden element column points at the
        /// shared type element when the group has only one type.
        /// </summary>
        private void Agregate(DataTable dtAllElements)
        {
            GC.Collect();
            bool existingErrorFile4Groups = false;
            DataTable dtGroups = null;
            string[] filterSelectedFields = null;
            // Retries grouping at most once after deleting saved settings. If sorting or ToTable
            // throws, the controller's file is deleted and the loop repeats. If no sort string
            // comes back, both the file and the grouping file are deleted and the loop repeats. If
            // the second pass fails in either way, or the controller is not an
            // ElementInfoControlerDl, the method returns without rebinding.
            while (true)
            {
                dtGroups = null;
                string filter = "";
                filterSelectedFields = controler.GetFilterSelectedFields(ref filter);
                if (filter != "")
                {
                    try
                    {
                        // An invalid column name in the sort string throws here and lands in the
                        // catch below.
                        dtAllElements.DefaultView.Sort = filter;
                        // ToTable with distinct set to true yields one row per distinct
                        // combination of the grouping fields.
                        dtGroups = dtAllElements.DefaultView.ToTable(true, filterSelectedFields);
                    }
                    catch (Exception ex)
                    {
                        if (!existingErrorFile4Groups)
                        {
                            string message = ex.Message;
                            if (controler is ElementInfoControlerDl elController)
                            {
                                elController.DeleteFile();
                                existingErrorFile4Groups = true;
                                continue;
                            }
                        }
                        else
                            return;
                    }
                }
                if (dtGroups != null)
                    break;

                if (existingErrorFile4Groups)
                    return;

                if (controler is ElementInfoControlerDl elController2)
                {
                    elController2.DeleteFile();
                    elController2.DeleteGroupingFile();

                    existingErrorFile4Groups = true;
                    continue;
                }
                return;
            }
            // From here the group table is widened. Code adds a quantity column, registers the
            // quantity and nest-level parameter descriptions when they are missing, and adds the
            // hidden element column and a column for each saved parameter.
            dtGroups.TableName = "Groups";
            var list = base.LoadSelectedParameters();
            dtGroups.Columns.Add("res_Quantity", typeof(int));

            if (!allParameters.ContainsKey("res_Quantity"))
            {
                allParameters.Add("res_Quantity", ParameterInfo.GetQuantityParameterInfo());
            }

            if(!allParameters.ContainsKey("res_NestLevel"))
            {
                allParameters.Add("res_NestLevel", new ParameterInfo("res_NestLevel", StorageType.Integer, "globalCaptionNestLevel"));
            }

            if(!dtGroups.Columns.Contains("ZALTEZAElementHid"))
            {
                dtGroups.Columns.Add("ZALTEZAElementHid", typeof(ElementInfoCS));
            }

            foreach (var item in list)
            {
                if (!dtGroups.Columns.Contains(item.Name))
                {
                    AddColumn(ref dtGroups, item);
                }
            }
            DataView dv = null;
            DataTable dtDistinct = null;
            string varies = Localization.GetString("globalCaptionVaries");
            // For each group, the ANDed filter selects that group's element rows; Substring(5)
            // strips the leading " AND " that the loop puts before the first condition.
            foreach (DataRow dr in dtGroups.Rows)
            {
                string filter = "";
                foreach (var item in filterSelectedFields)
                {
                    filter = filter + " AND " + DataSetUtilities.GetString4RowFilter(item, dr[item]);
                }
                filter = filter.Substring(5);
                dv = new DataView(dtAllElements, filter, "", DataViewRowState.CurrentRows);
                // Quantity is the number of element rows matching the group's grouping values.
                dr["res_Quantity"] = dv.Count;
                foreach (var item in list)
                {
                    if (dv.Table.Columns.Contains(item.Name))
                    {
                        // A parameter flagged Total is summed over the group. Values that fail
                        // conversion are skipped without error. In imperial fractional mode,
                        // lengths are read from the element itself through GetValue.
                        if (KeyValue.GetItemValueAsBoolean(item.KeyValueList, "Total"))
                        {
                            double sum = 0;
                            foreach (DataRowView drv in dv)
                            {
                                try
                                {
                                    var eli = drv.Row["ZALTEZAElementHid"] as ElementInfoCS;
                                    sum += Convert.ToDouble(GetValue(eli.Element, item.Name, drv[item.Name]));
                                }
                                catch { }

                            }
                            // Passing the sum with a null element and the group row lets GetValue
                            // also write the formatted text of the total.
                            dr[item.Name] = GetValue(null, item.Name, sum, dr);
                        }
                        else
                        {
                            // For a parameter that is not summed, exactly one distinct value is
                            // copied into the group row. Two or more distinct values become the
                            // localized "varies" text.
                            dtDistinct = dv.ToTable(true, new string[] { item.Name });
                            if (dtDistinct.Rows.Count == 1)
                            {
                                var eli = dv[0]["ZALTEZAElementHid"] as ElementInfoCS;
                                dr[item.Name] = GetValue(eli.Element, item.Name, dtDistinct.Rows[0][item.Name], dr);
                            }
                            else
                                dr[item.Name] = GetValue(null, item.Name, varies, dr);
                        }
                    }

                }
                // When every element in the group has the same type id, the hidden column is
                // replaced by that type element. An element type from a document other than the
                // active one is marked ReadOnly.
                dtDistinct = dv.ToTable(true, new string[] { "res_ElementTypeFullId" });
                if (dtDistinct.Rows.Count == 1)
                {
                    ElementInfoCS eli4 = dv[0]["ZALTEZAElementHid"] as ElementInfoCS;
                    var et = eli4.Element.GetObjectTypeAsElementType();
                    if (et != null)
                    {

                        if (DocumentUtils.IsActiveUIDocument(uiApp, et.Document))
                            dr["ZALTEZAElementHid"] = new ElementInfoCS(et, true);
                        else
                        {
                            try
                            {
                                ElementInfoCS eliCpy = new ElementInfoCS(et, true);
                                if (eliCpy != null)
                                {
                                    eliCpy.ReadOnly = true;
                                    dr["ZALTEZAElementHid"] = eliCpy;
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
            _dataTable = dtGroups;

            if (_dataTable == null)
                return;

            // Adds each selected parameter's formatted-length column next to it when the group
            // table has one.
            this.selectedParameters = CorrectSelectedParameters(_dataTable, this.selectedParameters);
            bidBrowser.Init(uiApp, _dataTable, selectedParameters, controler, false);
            bidBrowser.buttonConfigureGrouping.Enabled = this.ButtonConfigureGroupingEnabled;
            bidBrowser.dataGridView.ReadOnly = true;
            // A manager is created on every call, but its menu is generated only on the first.
            BidBrowserElementManagerDL browserManager  = new BidBrowserElementManagerDL(bidBrowser, "ZALTEZAElementHid", uiApp, this.pnDynamicSection);

            if (!_isMenuGenerated)
            { 
                browserManager.GenerateMenuDl();
                _isMenuGenerated = true;
            }

            GC.Collect();
        }
        /// <summary>
        /// Removes duplicate parameter names and inserts the formatted companion column after each
        /// parameter that has one. For example, ["Width", "Width"], with the prefixed Width column
        /// present, becomes ["Width", prefix + "Width"].
        /// </summary>
        private List<string> CorrectSelectedParameters(DataTable dataTable, List<string> selectedParameters)
        {
            List<string> list = new List<string>();
            foreach (var p in selectedParameters)
            {
                if (list.Contains(p))
                    continue;
                list.Add(p);
                var pForated = GlobalConstantsDL.FormatedFieldPrefix + p;
                if (dataTable.Columns.Contains(pForated))
                    list.Add(pForated);
            }
            return list;
        }
        /// <summary>
        /// Adds a text column for the parameter. In imperial fractional mode, a length parameter
        /// also gets a prefixed text column. A parameter missing from allParameters throws, the
        /// catch handles it, and no companion column is added.
        /// </summary>
        private void AddColumn(ref DataTable dtGroups, ParameterInfo pi)
        {
            dtGroups.Columns.Add(pi.Name);
            if (_displayUnitSystem == DisplayUnit.IMPERIAL &&
                (_displayUnitType4Length == UnitTypeId.FeetFractionalInches || _displayUnitType4Length == UnitTypeId.FractionalInches))
            {
                try
                {
                    var pi0 = allParameters[pi.Name];
                    if (pi0.ParameterType == SpecTypeId.Length)
                        dtGroups.Columns.Add(GlobalConstantsDL.FormatedFieldPrefix + pi.Name);
                }
                catch
                { }
            }
        }
        /// <summary>
        /// Returns the value to store in the parameter's own column. In imperial fractional mode, a
        /// length parameter also gets its text form written into the row's prefixed column. With an
        /// element, the length is read again from the element or its type and returned. Without
        /// one, a double is formatted and returned, and any other value (such as "varies") is
        /// copied as text into the formatted column. Any exception returns the incoming value
        /// unchanged.
        /// </summary>
        private object GetValue(Element element, string parameterName, object value, DataRow dr = null)
        {
            object result = value;
            try
            {
                if (_displayUnitSystem == DisplayUnit.IMPERIAL &&
                    (_displayUnitType4Length == UnitTypeId.FeetFractionalInches || _displayUnitType4Length == UnitTypeId.FractionalInches))
                {
                    var pi = allParameters[parameterName];
                    if (pi.ParameterType == SpecTypeId.Length)
                    {
                        if (element == null)
                        {
                            string item = GlobalConstantsDL.FormatedFieldPrefix + parameterName;
                            if (dr.Table.Columns.Contains(item))
                            {
                                if (value is double v)
                                {
                                    if (dr != null)
                                    {
                                        if (dr.Table.Columns.Contains(item))
                                        {
                                            string formated = MyUnit.ConvertLengthFromApiToVisibleStringValue(v, _allDocuments[0], false);
                                            if (!string.IsNullOrEmpty(formated))
                                                dr[item] = formated;
                                        }
                                    }
                                    return v;
                                }
                                else
                                    dr[item] = value.ToString();
                            }
                        }
                        else
                        {
                            // A parameter value that is not a boxed double throws on this cast, so
                            // the catch returns the original value.
                            double len = (double)ParameterUtilsAc.GetParameterValueInstaceOrType(element, parameterName);
                            if (dr != null)
                            {
                                string item = GlobalConstantsDL.FormatedFieldPrefix + parameterName;
                                if (dr.Table.Columns.Contains(item))
                                {
                                    string formated = MyUnit.ConvertLengthFromApiToVisibleStringValue(len, _allDocuments[0], false);
                                    if (!string.IsNullOrEmpty(formated))
                                        dr[item] = formated;
                                }
                            }
                            return len;
                        }
                    }
                }
            }
            catch
            {

            }
            return value;
        }

        /// <summary>
        /// Ignores the row and always returns true.
        /// </summary>
        private bool GetZALTEZAElementHid(DataRow dataRow)
        {
            return true;
        }

        /// <summary>
        /// Runs after the browser tree selection changes and restores the legend's saved row
        /// filter, grid filter and sort. The restore happens only if all three saved settings are
        /// non-null. Sort columns that no longer exist in the table are removed from the saved sort
        /// first. The handler then unsubscribes itself, so it runs once per subscription, and
        /// clears the element selection.
        /// </summary>
        protected override void bidBrowser_TreeAfterSelect(object sender, EventArgs args)
        {
            CreateLegendForm frm = this.FindForm() as CreateLegendForm;
            if (frm != null)
            {
                if (frm.Legend.DynamicLegend.RowFilter != null && frm.Legend.DynamicLegend.RowFilterGrid != null && frm.Legend.DynamicLegend.Sort != null)
                {
                    bidBrowser.RowFilter = frm.Legend.DynamicLegend.RowFilter;
                    bidBrowser.SetData();
                    bidBrowser.RowFilterGrid = frm.Legend.DynamicLegend.RowFilterGrid;
                    bidBrowser.FilterByCells(bidBrowser.RowFilterGrid);
                    var mist = DataSetUtilities.GetMissingColumns(bidBrowser._dataTable, frm.Legend.DynamicLegend.Sort);
                    if (mist.Count > 0)
                    {
                        foreach (var item in mist)
                            frm.Legend.DynamicLegend.Sort.Remove(item);
                    }
                    bidBrowser.Sort = frm.Legend.DynamicLegend.Sort;

                    if (bidBrowser.Sort.Count > 0)
                        bidBrowser.SortDataGridView(bidBrowser.Sort);
                }
            }
            // Removes this handler from the event, so later tree selections do not reapply the
            // saved settings.
            bidBrowser.TreeAfterSelect -= bidBrowser_TreeAfterSelect;

            bidBrowser.DataSettingsStarted = false;

            selectedElements.Clear();
            _form.ClearSelect = true;
        }

        /// <summary>
        /// The empty body replaces the base class's cell formatting with nothing.
        /// </summary>
        public override void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {

        }

        /// <summary>
        /// After grouping is reconfigured, the data is regrouped from the full element table and
        /// the calling form is asked to refresh its columns, with null passed as the column list.
        /// </summary>
        protected override void bidBrowser_AfterConfigure(object sender, EventArgs e)
        {
            this.Agregate(_allElementsTable);
            ILegendCaller caller = this.FindForm() as ILegendCaller;
            if (caller != null)
                caller.RefreshColumnsElements(null);
        }

        /// <summary>
        /// Loads settings from the named file. If the base call throws, the file is deleted from
        /// application data and the load is tried once more. A second failure returns before the
        /// menu changes and before the controller is set.
        /// </summary>
        public override void Init(string specifiedParametersFileName)
        {
            bool existingErrorFile = false;
            while(true)
            {
                try
                {
                    base.Init(specifiedParametersFileName);
                }
                catch
                {
                    if (!existingErrorFile)
                    {
                        AppDomainUtils.ApplicationData.DeleteFile(specifiedParametersFileName);
                        existingErrorFile = true;
                        continue;
                    }
                    else
                        return;
                }
                break;
            }
            // This lookup is not guarded, unlike the three below, where a missing item is
            // swallowed so that the remaining menu items are still processed.
            bidBrowser.GridContextMenu.Items["menuItemChangeValue"].Visible = false;
            bidBrowser.DataUpdate += new EventHandler(bidBrowser_DataUpdate);

            miCopy.Visible = false;
            miCalculateValue.Visible = false;
            miPaste.Visible = false;

            try
            {
                bidBrowser.GridContextMenu.Items["toolStripSeparator1"].Visible = false;
            }
            catch { }
            try
            {
                bidBrowser.GridContextMenu.Items["toolStripSeparator3"].Visible = false;
            }
            catch { }
            try
            {
                bidBrowser.GridContextMenu.Items["menuItemCopyValue"].Visible = false;
            }
            catch { }

            // Agregate's file deletion and RunGeneric's grouping clean-up take effect only when
            // the controller is an ElementInfoControlerDl.
            controler = new ElementInfoControlerDl();
        }
        private void bidBrowser_DataUpdate(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Saves the browser's UI state and runs the parameter dialog. On OK it regroups, tells the
        /// calling form about the new columns and restores the UI state.
        /// </summary>
        protected override void GenericButton_Click(object sender, EventArgs e)
        {
            bool needRefreshData = false;
            bidBrowser.CollectUiData();
            RunGeneric(ref needRefreshData);
            if(needRefreshData)
            {
                Agregate(_allElementsTable);
                if (this._selectedParametersInfoList != null)
                {
                    ILegendCaller lc = this.FindForm() as ILegendCaller;
                    if (lc != null)
                        lc.RefreshColumnsElements(this._selectedParametersInfoList);
                }
                bidBrowser.SetUiData();
            }
        }

        /// <summary>
        /// The list is cleared first, so a cancelled dialog leaves _selectedParametersInfoList
        /// null, and GetSelectedParametersInfoList then returns null.
        /// </summary>
        private void RunGeneric(ref bool needRefreshData)
        {
            this._selectedParametersInfoList = null;
            // The rows shown before the dialog are captured here so the same elements can be
            // filtered back in after the browser is rebound.
            var selectedElementsFromCurrentGridView = base.GetCurrentGridViewRows();
            SelectElementsFormDL selectElementsForm = new SelectElementsFormDL(allParameters, commonParameters, LoadSelectedParameters(), ref _allElementsTable);
            DgvUtils dgUtils = new DgvUtils() { KeyFieldName = "Description" };
            selectElementsForm.dgAvailable.KeyPress += new KeyPressEventHandler(dgUtils.DataGridView_SetCurrentCell);
            selectElementsForm.ShowDialog();
            if (selectElementsForm.DialogResult == DialogResult.OK)
            {
                needRefreshData = true;
                foreach (var pi in selectElementsForm.SelectedParameters)
                {
                    // The quantity parameter always gets Total set to True in its key-value list,
                    // so grouping sums it.
                    if (pi.Name == "res_Quantity")
                    {
                        var keyValueList = pi.KeyValueList;
                        KeyValue.AddItem(ref keyValueList, "Total", "True");
                    }
                }
                SaveSelectedParameters(selectElementsForm.SelectedParameters);
                this._selectedParametersInfoList = selectElementsForm.SelectedParameters;
                // Makes sure the element table has columns for any newly chosen parameters before
                // the table is grouped again.
                ElementsToDataTable.AddMissingValues(this._selectedParametersInfoList, ref _allElementsTable);
                this.selectedParameters = new List<string>(selectElementsForm.SelectedParameters.Select(x => x.Name));
                AddSpecialColumns();
                bidBrowser.Init(uiApp, _dataTable, this.selectedParameters, this.controler, false);

                if (selectedElementsFromCurrentGridView != null && selectedElementsFromCurrentGridView.Count > 0)
                {
                    try
                    {
                        // Keeps only rows whose hidden element was among the rows shown before;
                        // any failure here leaves the browser unfiltered.
                        this.bidBrowser.FilterRows((object a) => { return selectedElementsFromCurrentGridView.Contains((ElementInfoCS)((DataRow)a)["ZALTEZAElementHid"]); });
                    }
                    catch
                    {

                    }
                }

                // Grouping fields named by CheckFilterSelected4Delete are removed from the current
                // grouping fields, and the remainder is saved. The sort string returned into ename
                // is not used.
                if (this.controler is ElementInfoControlerDl contr)
                {
                    List<string> list = contr.CheckFilterSelected4Delete(selectElementsForm.SelectedParameters);
                    if (list.Count > 0)
                    {
                        string ename = default;
                        var selectedColumnNames = contr.GetFilterSelectedFields(ref ename);
                        List<string> newList = new List<string>();
                        foreach (string item in selectedColumnNames)
                            if (!list.Contains(item))
                                newList.Add(item);
                        
                        ElementInfoControlerDl.SerializeSelected(newList);
                    }
                }
            }
        }

        /// <summary>
        /// After each data source change, the calling form updates its row count and the legend
        /// reapplies its tree-selection hook to the browser.
        /// </summary>
        protected override void DataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            base.DataGridView_DataSourceChanged(sender, e);
            SetNumberOfRows();
            Legend.bidBrowserTreeAfterSelect4Browser(bidBrowser);
        }

        /// <summary>
        /// Ignores the incoming list and returns the parameter list saved by a new controller,
        /// dropping the filter and sort it also loads; the list is also kept as the current
        /// selection.
        /// </summary>
        public override List<ParameterInfo> DefaultColumnsInitialization(List<ParameterInfo> list)
        {
            BrinoNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter filterObj = null;
            ElementFilterSelected filterSort = null;
            List<ParameterInfo> listNew = null;
            ElementInfoControlerDl elController = new ElementInfoControlerDl();
            elController.GetFilter(out filterObj, out filterSort, out listNew);
            _selectedParametersInfoList = listNew;
            return listNew;
        }
        /// <summary>
        /// Returns the ungrouped element table, not the grouped one that the browser shows.
        /// </summary>
        public DataTable GetAllElements()
        {
            return this._allElementsTable;
        }
        public List<ParameterInfo> GetSelectedParametersInfoList()
        {
            return this._selectedParametersInfoList;
        }

        /// <summary>
        /// Asks for categories again and restores the saved UI state only if the user confirms.
        /// </summary>
        protected override void GenericButton1_Click(object sender, EventArgs e)
        {
            bidBrowser.CollectUiData();
            if(InitFromEmptySelection(_allDocuments, ref _allElements))
                bidBrowser.SetUiData();
        }

        /// <summary>
        /// Asks the user for legend categories and reloads elements from every document. IsLoaded
        /// stays false throughout and is set back to true on both the confirm and cancel paths. On
        /// confirm, the legend's category list and the element list are rebuilt and InitData
        /// regroups everything.
        /// </summary>
        protected override bool InitFromEmptySelection(List<Document> allDocuments, ref List<ElementInfoCS> elements)
        {
            GC.Collect();
            this._form.IsLoaded = false;
            var table = this._form.legendControl.comboBoxCategories.DataSource as DataTable;
            var hash = Legend.GetAllLegendCategories(this._form.Legend.DbDocument);
            Dictionary<string, Category> dictAll = new Dictionary<string, Category>();
            Dictionary<string, Category>  dict = new Dictionary<string, Category>();
            List<Element> elementsAll = new List<Element>();
            // Scans the non-type, view-independent elements of each document and keeps those whose
            // category id belongs to the legend's category set.
            foreach (Document doc in allDocuments)
            {
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                IList<Element> els = null;
                els =collector.WhereElementIsNotElementType().WhereElementIsViewIndependent().ToElements();
                foreach (Element e in els)
                {
                    if(e != null)
                    {
                        if (e.Category != null)
                        {
                            if (hash.Contains(e.Category.Id.IntegerValue))
                            {
                                if (!dict.ContainsKey(e.Category.Name))
                                    dict.Add(e.Category.Name, e.Category);
                                elementsAll.Add(e);
                            }
                        }
                    }
                }
            }
            dict = dict.OrderBy(kv => kv.Key).ToDictionary(k => k.Key, k => k.Value);
            DataTable dtAll = new DataTable();
            dtAll.Columns.Add("CategoryElement", typeof(Category));
            dtAll.Columns.Add("Category");
            foreach (var d in dict)
            {
                dtAll.Rows.Add(d.Value, d.Key);
            }
            GC.Collect();
            // The category dialog is restricted to the legend categories, starts with the current
            // selection and allows several categories to be picked.
            ModifyElementsCategories mec = new ModifyElementsCategories((Document)this._form.Legend.DbDocument);
            mec.CategoryIds = hash;
            mec.PreselectedCategories = this._selectedCategories;
            mec.MultiSelect = true;
            bool result = mec.PromptSelectCategory();
            var cats = mec.SelectedCategories;
            if(result)
            {
                this._form.Legend.DynamicLegend.Categories = new List<Serialization.CategoryDL>();
                this._selectedCategories = new List<Category>();
                elements = new List<ElementInfoCS>();
                // A category is added to _selectedCategories before its elements are gathered. If
                // gathering throws, the category stays selected but is not added to the legend.
                foreach (var cat in cats)
                {
                    try
                    {
                        this._selectedCategories.Add(cat);
                        ElementInfoCS.GetCategoryElementInfoCS(allDocuments, cat, ref elements);
                        this._form.Legend.DynamicLegend.AddCategory(cat);
                    }
                    catch
                    {
                    }
                }

                this._form.legendControl.SetCategoriesDataSource();
                InitData(elements, allDocuments);
                this._form.IsLoaded = true;
                return true;
            }
            this._form.IsLoaded = true;
            return false;
        }

        
    }
}
