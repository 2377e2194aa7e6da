/*
 * Builds a Revit legend out of grid data by copying template element sets and writing grid values
 * into the copies. ArrayColumns copies the header set once per needed column and puts column
 * header texts into the copied text notes. It records the start block plus those copies as
 * ColumnsBlock, and ArrayRows4View later uses that as the base of RowsBlock. ArrayRows then lays
 * out the rows page by page, the first page in the current view and later pages through
 * ArrayNewPage, all inside one sub-transaction that any failure rolls back. For each row,
 * annotation symbols get cell values, legend components get their element type and view, and
 * detail items get their parameters. Page and grand totals build up in shared dictionaries along
 * the way.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using Ac.Mui;
using System.Linq;
using System.Windows.Forms;
using System;
using System.Collections;
using BrinoNo.Global;
using System.Text;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using System.Data;
using BrinoNo.Utilities;
using BrinoNo.Revit.UnitUtilities;
using BrinoNo.Revit.DynamicLegend.Serialization;
using View = Autodesk.Revit.DB.View;

namespace BrinoNo.Revit.DynamicLegend
{
    public partial class Legend
    {
        /// <summary>
        /// Copies elementSet along arrayDirection at step length in _view and labels the copied
        /// text notes with column headers. The work runs in its own sub-transaction: it returns at
        /// once if that cannot start, and any exception in the body rolls it back.
        /// </summary>
        private void ArrayColumns(DataGridView dataGridView, ArrayDirection arrayDirection, double length, List<Element> elementSet)
        {
            SubTransaction legendSubTransaction = new SubTransaction(DbDocument);
            TransactionStatus status = legendSubTransaction.Start();
            if (status != TransactionStatus.Started)
                return;
            try
            {
                List<DataGridViewColumn> columns = GetColumns(dataGridView);
                // Worked example: 5 grid columns and 2 tags already in the start block give 5 - 2
                // + 1 = 4 copies; a result below 1 means no copies are made.
                int numberColumnsNeeded = columns.Count - _legendBlockSelectedElementsTagsCount + 1;  //+1 for 'Arrows' tag
                if (numberColumnsNeeded < 1) return;
                Boolean addRownum_flag = true;
                // A false addRownum_flag marks a row-number header that still has to be written,
                // and one extra copy is made to hold it.
                if (DynamicLegend.AddRowNumber == true) { addRownum_flag = false; numberColumnsNeeded = numberColumnsNeeded + 1; }
                //Parameter values of LegendComponents are set to 'Empty' to avoids overlapping of sub details during creating of legend. After this values will be overieded in ArrayColumns function.
                SetTagsEmpty();
                ArrayElements(elementSet, numberColumnsNeeded, length, arrayDirection, _view);
                // The UID list is rebuilt from scratch, with start block UIDs first and then every
                // copy, so the columns block covers both the template and its copies.
                DynamicLegend.ColumnsBlock.UIDs = new List<string>();
                foreach (string uid in DynamicLegend.StartBlock.UIDs)
                {
                    DynamicLegend.ColumnsBlock.AddUid(uid);
                }
                foreach (Element ae in _arrayedElements)
                {
                    DynamicLegend.ColumnsBlock.AddUid(ae.UniqueId);
                }
                // Header assignment starts at the first column not already covered by a
                // start-block tag. With 2 tags, i starts at 1, so the first note gets columns[1]
                // and later notes get 2, 3 and so on.
                int i = _legendBlockSelectedElementsTagsCount - 1;
                foreach (Element arrayedElement in _arrayedElements)
                {
                    try
                    {
                        // Copies that are not text notes are passed over and do not move i on to
                        // the next column.
                        if (arrayedElement is TextNote)
                        {
                            if (addRownum_flag == false) //Add row numbers
                            {
                                // When row numbers are on, only the first text note takes this
                                // branch. With i at 0 it gets the row-number caption. Otherwise it
                                // gets the header of columns[i-1] (with i clamped at 0) and i is
                                // restored, so with i = 1 the note shows columns[0] and the next
                                // note still shows columns[1].
                                if (i == 0)
                                {
                                    (arrayedElement as TextNote).Text = Localization.GetString("globalCaptionRowNumber");
                                }
                                else
                                {
                                    i--;
                                    if (i < 0)
                                        i = 0;
                                    (arrayedElement as TextNote).Text = columns[i].HeaderText;
                                    i++;
                                }
                                addRownum_flag = true;
                            }
                            else
                            {
                                (arrayedElement as TextNote).Text = columns[i].HeaderText;
                                i++;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                // Regenerating after the commit makes later steps, such as the bounding-box reads
                // in ArrayRows4View, see the document with the new copies in place.
                legendSubTransaction.Commit();
                DbDocument.Regenerate();
            }
            catch
            {
                legendSubTransaction.RollBack();
            }
        }

        /// <summary>
        /// Fills every page of the legend. The first page is written into the current view by
        /// ArrayRows4View. Page n (counting from 0) is written by ArrayNewPage into views[n + 1],
        /// so views is keyed from 1. Either every page is kept or the outer sub-transaction
        /// discards them all.
        /// </summary>
        private void ArrayRows(DataGridView dataGridView, ArrayDirection arrayDirection, double length, List<Element> elementSet, SortedDictionary<int, View> views, int pagesNeeded)
        {
            // SetLegendDetailItem reads this table snapshot to find the data type of each
            // non-double column.
            _allElementsDataTable = _form.elementBrowser.GetAllElements();

            SubTransaction legendSubTransaction = new SubTransaction(DbDocument);
            SubTransaction subTransaction = null;
            TransactionStatus status = legendSubTransaction.Start();
            if (status != TransactionStatus.Started)
                return;
            try
            {
                List<DataGridViewColumn> columns = GetColumns(dataGridView);
                // Row counts per page, largest first. With pages of 10, 10 and 4 rows,
                // rowsCountOnPage1 is 10, so the first page reserves room for the largest page.
                // With no pages, First throws and the catch rolls everything back.
                IEnumerable<int> rowsCountOnPagesSortedList = _legendPagesData.Pages.Select(pag => new { pag, count = pag.Rows.Count }).OrderByDescending(a => a.count).Select(a => a.count);

                int rowsCountOnPage1 = rowsCountOnPagesSortedList.First();

                int legendRowsCounter = 0;
                int rowsAddedToExcel = 0;

                // totals collects grand totals across all pages, while totalsPage is recreated for
                // each page. Both are null when grand totals are off, and AddTotal then adds
                // nothing.
                Dictionary<string, double> totals = new Dictionary<string, double>();
                Dictionary<string, double> totalsPage = new Dictionary<string, double>();
                if (DynamicLegend.AddGrandTotals == false)
                {
                    totals = null;
                    totalsPage = null;
                }

                // The first page has its own inner sub-transaction so it can be committed and
                // regenerated before later pages are built.
                subTransaction = new SubTransaction(DbDocument);
                subTransaction.Start();
                // Stores each start-block component's view parameter (0 when missing) in
                // collection order. SetLegendComponetsComponent reads StartBlockViews[i] by the
                // same index, so both lists must come in the same order.
                DynamicLegend.StartBlockViews = new List<int>();
                List<Element> startBlockLegendComponents = DynamicLegend.GetLegendComponents(DynamicLegend.StartBlock);
                foreach (Element el in startBlockLegendComponents)
                {
                    //get component's view
                    int view = el.GetParameterValueAsInteger(BuiltInParameter.LEGEND_COMPONENT_VIEW, 0);
                    DynamicLegend.StartBlockViews.Add(view);
                }
                ArrayRows4View(DynamicLegend.StartBlock, DynamicLegend.RowsBlock, DynamicLegend.ColumnsBlock, elementSet,
                    length, arrayDirection, dataGridView, columns, _legendPagesData.Pages[0].Rows, totals, totalsPage, ref legendRowsCounter, rowsCountOnPage1);
                rowsAddedToExcel += _legendPagesData.Pages[0].Rows.Count;
                subTransaction.Commit();
                DbDocument.Regenerate();

                for (int pageNumber = 1; pageNumber < _legendPagesData.Pages.Count; pageNumber++)
                {
                    totalsPage = new Dictionary<string, double>();
                    if (DynamicLegend.AddGrandTotals == false)
                    {
                        totalsPage = null;
                    }

                    Boolean UpdateGrandTotals = false;
                    // Flags the page that reaches the last grid row. With 24 grid rows and 20
                    // already placed, a 4-row page gives 24 >= 24, so it updates grand totals.
                    if (rowsAddedToExcel + _legendPagesData.Pages[pageNumber].Rows.Count >= dataGridView.RowCount)
                    {
                        UpdateGrandTotals = true;
                    }
                    if (!ArrayNewPage(views[pageNumber + 1], length, arrayDirection, dataGridView, _legendPagesData.Pages[pageNumber].Rows,
                      columns, totals, totalsPage, UpdateGrandTotals, ref legendRowsCounter, pageNumber))
                    {
                        // Rolling back the outer sub-transaction also throws away the first page,
                        // which was committed only into it.
                        legendSubTransaction.RollBack();
                        return;
                    }
                    rowsAddedToExcel += _legendPagesData.Pages[pageNumber].Rows.Count;
                }

                // Runs once, after every page has been filled.
                DeleteRedundantElements(_view, DynamicLegend.Rows, DynamicLegend.RowsBlock);

                legendSubTransaction.Commit();
                DbDocument.Regenerate();
            }
            catch (Exception)
            {
                // An inner sub-transaction that is still open has to be closed before the outer
                // one can be rolled back.
                if (subTransaction != null && subTransaction.GetStatus() == TransactionStatus.Started)
                    subTransaction.RollBack();
                legendSubTransaction.RollBack();
            }
        }

        /// <summary>
        /// Reads the legend component's view parameter, with 0 as the default.
        /// </summary>
        private int GetLegendComponentView(Element element)
        {
            return element.GetParameterValueAsInteger(BuiltInParameter.LEGEND_COMPONENT_VIEW, 0);
        }

        /// <summary>
        /// Returns whatever SetParameterValue reports for writing the view parameter.
        /// </summary>
        private bool SetLegendComponentView(Element element, int value)
        {
            return element.SetParameterValue(BuiltInParameter.LEGEND_COMPONENT_VIEW, value);
        }

        /// <summary>
        /// Collects the legend component instances owned by the view. Returns null on any
        /// exception, so callers have to expect null.
        /// </summary>
        private List<Element> GetLegendComponents(View view)
        {
            try
            {
                FilteredElementCollector elementSet = new FilteredElementCollector(view.Document, view.Id);
                return elementSet.OfCategory(BuiltInCategory.OST_LegendComponents).WhereElementIsNotElementType().ToElements() as List<Element>;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same as GetLegendComponents but without excluding element types, and also null on
        /// failure.
        /// </summary>
        private List<Element> GetLegendComponentsWhereElementIsElementType(View view)
        {
            try
            {
                FilteredElementCollector elementSet = new FilteredElementCollector(view.Document, view.Id);
                return elementSet.OfCategory(BuiltInCategory.OST_LegendComponents).ToElements() as List<Element>;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Walks every non-type element owned by the view. Dimensions go into the ref list, which
        /// is always replaced with a new list. Detail-component family instances whose referenced
        /// family element has a type-name string matching _legendDetailItemName by CompareByLeft
        /// are returned. Any exception gives null, possibly after some dimensions were already
        /// added.
        /// </summary>
        private List<Element> GetDetailItems(View view, ref List<Dimension> dimentions)
        {
            try
            {
                FilteredElementCollector elementSet = new FilteredElementCollector(view.Document, view.Id);
                List<Element> elements = elementSet.WhereElementIsNotElementType().ToElements() as List<Element>;
                // The detail-components category id is read from the document settings and
                // compared as an integer with each element's category id.
                int catId_DetailComponents = DbDocument.Settings.Categories[BuiltInCategory.OST_DetailComponents].Id.IntegerValue;

                List<Element> detailItems = new List<Element>();
                dimentions = new List<Dimension>();
                foreach (Element element in elements)
                {
                    // Dimensions are checked first and skipped with continue, so they never reach
                    // the detail-item tests.
                    var dimension = element as Dimension;
                    if (dimension != null)
                    {
                        dimentions.Add(dimension);
                        continue;
                    }

                    if (element.Category == null) continue;
                    if (element.Category.Id.IntegerValue != catId_DetailComponents) continue;
                    if ((element is FamilyInstance) == false) continue;
                    Parameter param = element.GetParameter(BuiltInParameter.ELEM_FAMILY_PARAM);
                    if (param == null) continue;
                    // ELEM_FAMILY_PARAM holds an element id, and the type-name test runs against
                    // the element it points to rather than the instance.
                    Element element2 = CollectorUtils.GetElement(DbDocument, param.AsElementId());
                    Parameter param2 = element2.GetParameter(BuiltInParameter.ALL_MODEL_TYPE_NAME);
                    if (param2 == null) continue;
                    if (param2.StorageType != StorageType.String) continue;
                    if (param2.AsString().CompareByLeft(_legendDetailItemName))
                        detailItems.Add(element);
                }
                return detailItems;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Fills one page in _view. The row template is copied rowsCount times, RowsBlock becomes
        /// the columns-block UIDs plus the new copies, and the rows are then walked with three
        /// cursors: ln for annotation symbols, lb for legend components and di for detail items.
        /// Each cursor moves by a fixed amount per row, so block contents must come in the same
        /// order as the rows and columns. Components and detail items past the final cursors are
        /// deleted.
        /// </summary>
        private void ArrayRows4View(DynamicLegendSection startBlock, DynamicLegendSection rowsBlock, DynamicLegendSection columnsBlock, List<Element> elementSet, double length,
           ArrayDirection arrayDirection, DataGridView dataGridView, List<DataGridViewColumn> columns, List<DataGridViewRow> rows,
           Dictionary<string, double> totals, Dictionary<string, double> totalsPage, ref int rowNumber, int maxRowCount)
        {
            int rowsCount = rows.Count;
            // Worked example: a 4-row page with maxRowCount 10 makes 10 copies, and grand totals
            // add one more, giving 11.
            if (maxRowCount > rowsCount) { rowsCount = maxRowCount; }
            if (DynamicLegend.AddGrandTotals == true) { rowsCount = rowsCount + 1; }//Add 'Grand total' row
            _arrayedElements = ArrayElements(elementSet, rowsCount, length, arrayDirection, _view);
            rowsBlock.UIDs = new List<string>();
            foreach (string uid in columnsBlock.UIDs)
            {
                rowsBlock.AddUid(uid);
            }
            foreach (Element ae in _arrayedElements)
            {
                rowsBlock.AddUid(ae.UniqueId);
            }

            List<AnnotationSymbol> annotationSymbols = DynamicLegend.GetAnnotationSymbols(DynamicLegend.RowsBlock, _legendFamilyNameShort);

            List<Element> blockLegendComponents = DynamicLegend.GetLegendComponents(rowsBlock);
            List<Element> startBlockLegendComponents = DynamicLegend.GetLegendComponents(startBlock);
            // Stores the midpoint of each start-block component's bounding box in _view. For
            // example, Min (0,0,0) and Max (2,4,0) give (1,2,0).
            DynamicLegend.LegendComponentsLocations = new List<BrinoNo.Revit.Extentions.Serialization.XYZ>();
            foreach (Element el in startBlockLegendComponents)
            {
                BoundingBoxXYZ bb = el.get_BoundingBox(_view);
                XYZ center = (bb.Min + bb.Max) / 2;
                DynamicLegend.AddLegendComponentsLocation(center);
            }

            List<Element> blockDetailItems = GetDetailItems(rowsBlock);
            List<Element> startBlockDetailItems = GetDetailItems(startBlock);
            DynamicLegend.DetailItemsLocations = new List<BrinoNo.Revit.Extentions.Serialization.XYZ>();
            foreach (Element el in startBlockDetailItems)
            {
                BoundingBoxXYZ bb = el.get_BoundingBox(_view);
                XYZ center = (bb.Min + bb.Max) / 2;
                DynamicLegend.AddDetailItemsLocation(center);
            }

            int countStartBlockLegendComponents = startBlockLegendComponents.Count;
            int countStartBlockDetailItems = 0;
            List<ParameterInfo> detailItemsSBParameterInfo = null;  //DetailItem Source Block
            // When detail-item lookup returned null, the count stays 0 and no detail items are
            // filled for any row.
            if (startBlockDetailItems != null)
            {
                countStartBlockDetailItems = startBlockDetailItems.Count;
                // Destination parameters are worked out from the grid that owns the rows, through
                // rows[0], so this step needs the page to have at least one row.
                detailItemsSBParameterInfo = GetDetailItemsDestinationParameters(startBlockDetailItems, rows[0].DataGridView);
            }
            int ln = 0;
            int lb = 0;
            int di = 0;
            foreach (DataGridViewRow dr in rows)
            {
                rowNumber += 1;
                // With row numbers on, the first symbol of each row gets rowNumber. That number
                // counts across pages through ref, so page 2 continues where page 1 ended.
                Boolean updateRownumber_flag = !DynamicLegend.AddRowNumber;
                // Without raster data the legend components get element types; with raster data
                // ProceedRaster handles the row. Both paths move lb forward.
                if (DynamicLegend.RasterData == null)
                {
                    SetLegendComponetsComponent(_view, columns, countStartBlockLegendComponents, dr, blockLegendComponents, ref lb);
                }
                else
                {
                    ProceedRaster(_view, dr, length, arrayDirection, DynamicLegend.RowsBlock, ref lb);
                }
                if (countStartBlockDetailItems > 0)
                {
                    SetLegendDetailItem(_view, countStartBlockDetailItems, dr, blockDetailItems, ref di, detailItemsSBParameterInfo);
                }
                if (updateRownumber_flag == false)
                {
                    bool res = annotationSymbols[ln].SetParameterValue(GlobalConstantsDL.DynamicLegend_ParameterName, rowNumber.ToString());
                    ln++;
                }
                // A column is skipped when neither its Name nor its HeaderText matches a selected
                // parameter. Skipped columns use no symbol, so symbols must follow the order of
                // the selected columns.
                foreach (DataGridViewColumn dc in columns)
                {
                    if (DynamicLegend != null && DynamicLegend.ContainsParameterByColumnName(dc.Name) == false)
                    {
                        if (DynamicLegend != null && DynamicLegend.ContainsParameterByColumnName(dc.HeaderText) == false)
                        {
                            continue;
                        }
                    }
                    try
                    {
                        // Totals are added before the cell is written, and failures while adding
                        // them are swallowed so the cell still gets its text.
                        if (DynamicLegend.AddGrandTotals == true) { AddTotal(ref totals, dc, dr, dataGridView); AddTotal(ref totalsPage, dc, dr, dataGridView); }
                    }
                    catch
                    {
                    }
                    // Convert.ToString gives an empty string for null or DBNull cell values, so
                    // blank cells come out as empty text.
                    bool res = annotationSymbols[ln].SetParameterValue(GlobalConstantsDL.DynamicLegend_ParameterName, Convert.ToString(dr.Cells[dc.Name].Value));
                    ln++;
                }
            }
            // The element-type cache filled by SetLegendComponetsComponent is emptied after each
            // page.
            try { _elementTypesDictionary.Clear(); } catch { }
            if (DynamicLegend.AddGrandTotals == true)
            {
                // The total row puts "-" in the row-number slot. It then puts each column's page
                // total into the next symbol, or "-" when that column has no total. The ln < Count
                // check stops writing once the symbols run out.
                if (totalsPage != null)
                {
                    Boolean updateRownumber_flag = !DynamicLegend.AddRowNumber;
                    if (updateRownumber_flag == false)
                    {
                        bool res = annotationSymbols[ln].SetParameterValue(GlobalConstantsDL.DynamicLegend_ParameterName, "-");
                        ln++;
                    }

                    foreach (DataGridViewColumn dc in columns)
                    {
                        if (ln < annotationSymbols.Count)
                        {
                            if (totalsPage.ContainsKey(dc.Name))
                            {
                                UpdateTotal(annotationSymbols[ln], totalsPage, dc.Name, dataGridView);
                                ln++;
                            }
                            else
                            {
                                bool res = annotationSymbols[ln].SetParameterValue(GlobalConstantsDL.DynamicLegend_ParameterName, "-");
                                ln++;
                            }
                        }
                    }
                }
            }

            // Deletes the copies no row used. Worked example: with 2 components per row and 4
            // rows, lb ends at 8, and every block component from index 8 onward is deleted.
            for (int i = lb; i < blockLegendComponents.Count; i++)
            {
                DocumentUtils.DeleteElement(DbDocument, blockLegendComponents[i]);
            }

            for (int i = di; i < blockDetailItems.Count; i++)
            {
                DocumentUtils.DeleteElement(DbDocument, blockDetailItems[i]);
            }
        }

        /// <summary>
        /// Writes one page total into the symbol. By default the text is the raw double's ToString.
        /// In a metric document, a column name that starts with FormatedFieldPrefix and whose
        /// unprefixed name is also a grid column has its total converted from internal length units
        /// into display text.
        /// </summary>
        private void UpdateTotal(AnnotationSymbol annotationSymbol, Dictionary<string, double> totalsPage, string dcName, DataGridView dataGridView)
        {
            string totalHeader = dcName;
            string totalValue = totalsPage[totalHeader].ToString();
            if (DbDocument.DisplayUnitSystem == DisplayUnit.METRIC)
            {
                // The name has to be strictly longer than the prefix so that an unprefixed
                // remainder is left.
                if (totalHeader.Length > _formatedFieldPrefixLength)
                {
                    string suffix = totalHeader.Substring(0, _formatedFieldPrefixLength);
                    if (suffix == GlobalConstantsDL.FormatedFieldPrefix)
                    {
                        string totalHeader2 = totalHeader.Substring(_formatedFieldPrefixLength);
                        if (dataGridView.Columns.Contains(totalHeader2))
                        {
                            totalValue = MyUnit.ConvertLengthFromApiToVisibleStringValue(totalsPage[totalHeader], DbDocument);
                        }
                    }
                }
            }
            bool res = annotationSymbol.SetParameterValue(GlobalConstantsDL.DynamicLegend_ParameterName, totalValue);
        }

        /// <summary>
        /// Adds one cell to totals. In a metric document, a prefixed column whose unprefixed twin
        /// exists is read from the twin. For example, prefix+"Width" is read from "Width" but still
        /// summed under prefix+"Width", which is the key UpdateTotal looks up. Only numeric,
        /// non-DBNull values of parameters whose "Total" flag is true are added. Exceptions here
        /// are swallowed by the try in ArrayRows4View.
        /// </summary>
        private void AddTotal(ref Dictionary<string, double> totals, DataGridViewColumn dc, DataGridViewRow dr, DataGridView dataGridView)
        {
            string dcName = dc.Name;
            if (DbDocument.DisplayUnitSystem == DisplayUnit.METRIC)
            {
                if (dcName.Length > _formatedFieldPrefixLength)
                {
                    string suffix = dcName.Substring(0, _formatedFieldPrefixLength);
                    if (suffix == GlobalConstantsDL.FormatedFieldPrefix)
                    {
                        string dn = dcName.Substring(_formatedFieldPrefixLength);
                        if (dataGridView.Columns.Contains(dn))
                        {
                            dcName = dn;
                        }
                    }
                }
            }
            if (dr.Cells[dcName].Value.ToString().IsNumeric())
            {
                if (dr.Cells[dcName].Value is System.DBNull == false)
                {
                    double value = Convert.ToDouble(dr.Cells[dcName].Value);
                    if (totals != null)
                    {
                        ParameterInfo parameterInfo = DynamicLegend.GetSelectedParameter(dcName);
                        if (parameterInfo != null)
                        {
                            if (StorageClasses.KeyValue.GetItemValueAsBoolean(parameterInfo.KeyValueList, "Total") == true)
                            {
                                // The first value for a column creates its key, and later values
                                // are added to it.
                                if (totals.ContainsKey(dc.Name))
                                {
                                    totals[dc.Name] = totals[dc.Name] + value;
                                }
                                else
                                {
                                    totals.Add(dc.Name, value);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets countStartBlockLegendComponents components of one row, starting at nmrLC. Each one
        /// shows the row element's type, or is hidden when no type is found. Every branch moves
        /// nmrLC forward exactly once, so the cursor stays aligned with the next row's components.
        /// </summary>
        private void SetLegendComponetsComponent(View view, List<DataGridViewColumn> columns, int countStartBlockLegendComponents,
           DataGridViewRow row, List<Element> legendComponents, ref int nmrLC)
        {
            ElementInfoCS eactInfo;
            // The hidden info cell holds the row's element data. A missing or different object
            // gives null, and then every component of the row is hidden.
            eactInfo = row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;

            for (int i = 0; i < countStartBlockLegendComponents; i++)
            {
                if (eactInfo == null)
                {
                    view.HideElement(legendComponents[nmrLC]);
                    nmrLC += 1;
                    continue;
                }
                ElementType elementType = null;
                // When ReadOnly is false, the stored element is itself used as the type.
                if (eactInfo.ReadOnly == false)
                {
                    elementType = eactInfo.Element as ElementType;
                }
                else
                {
                    // Otherwise a family instance is matched by type name, family name and
                    // category. Any other element is matched by family-and-type name among all
                    // types of its runtime class, and that list is cached per class in
                    // _elementTypesDictionary until the page ends.
                    if ((eactInfo.Element is FamilyInstance))
                    {
                        var fs = DbDocument.GetFamilySymbolBySymbolNameFamilyNameAndCategory(eactInfo.Type, eactInfo.Family, eactInfo.Element.Category);
                        if (fs != null) { elementType = fs; }
                    }
                    else
                    {
                        try
                        {
                            var et = eactInfo.Element.GetType();
                            if (_elementTypesDictionary.ContainsKey(et) == false)
                            {
                                var ets = DbDocument.GetElementTypesOfClass(eactInfo.Element.GetType());
                                _elementTypesDictionary[et] = ets;
                            }
                            if (_elementTypesDictionary.ContainsKey(et) && _elementTypesDictionary[et] != null && _elementTypesDictionary[et].Count > 0)
                            {
                                Element fs = _elementTypesDictionary[et].Where(elementType_ => elementType_.GetFamilyAndTypeName() == eactInfo.Family_And_Type).FirstOrDefault();
                                if (fs != null) { elementType = fs as ElementType; }
                            }
                        }
                        catch
                        {
                            //ignored
                        }
                    }
                }

                if (elementType == null)
                {
                    view.HideElement(legendComponents[nmrLC]);
                    nmrLC += 1;
                    continue;
                }
                Element legendComponent = legendComponents[nmrLC];
                int componentView = DynamicLegend.StartBlockViews[i];
                legendComponent.SetParameterValue(BuiltInParameter.LEGEND_COMPONENT, elementType.Id);

                //Fixing issue which is appearing while creating door/window legend: If door/window is reversed, legend element will be always reversed
                if (componentView != 0)
                {
                    if (
                        (elementType.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Windows) ||
                        (elementType.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Doors)
                        )
                    {
                        if (componentView == -7 || componentView == -6) //Is current instance with view -7(Right) or -6(Left) switched.
                        {
                            //Correct direction of instace with 'Varies'.
                            string swingDirectionParameterName = null;
                            string swingDirectionValue = null;
                            DynamicLegend.GetSwingDirectionParameterValue(columns, _legendDetailItemName, ref swingDirectionParameterName, ref swingDirectionValue);
                            // The swing column overrides the view only when it exists and its
                            // value is not "Varies": a match gives -7, and anything else gives -6.
                            if (swingDirectionParameterName != null && swingDirectionValue != null)
                            {
                                if (row.DataGridView.Columns.Contains(swingDirectionParameterName))
                                {
                                    if (row.Cells[swingDirectionParameterName].Value.ToString() != Localization.GetString("globalCaptionVaries"))
                                    {
                                        if (row.Cells[swingDirectionParameterName].Value.ToString() == swingDirectionValue)
                                        {
                                            componentView = -7;
                                        }
                                        else
                                            componentView = -6;
                                    }
                                }
                            }
                        }
                    }

                    bool res = legendComponent.SetParameterValue(BuiltInParameter.LEGEND_COMPONENT_VIEW, componentView);
                }
                nmrLC += 1;
            }
        }

        /// <summary>
        /// Fills countStartBlockDetailItems detail items of one row, starting at currentIndex. An
        /// item is hidden when the row has no element data, no matching type, or no parameters to
        /// copy. Otherwise each destination parameter is written inside the item's own
        /// sub-transaction. currentIndex moves forward once per item in every branch.
        /// </summary>
        private void SetLegendDetailItem(View view, int countStartBlockDetailItems,
          DataGridViewRow dr, List<Element> detailItems, ref int currentIndex, List<ParameterInfo> detailItemsSBParameterInfo)
        {
            ElementInfoCS eactInfo;
            eactInfo = dr.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;

            // The cells are copied into a generic list so that Any can test their column names.
            List<DataGridViewCell> cells = new List<DataGridViewCell>();
            for (int i = 0; i < dr.Cells.Count; i++)
            {
                cells.Add(dr.Cells[i]);
            }

            for (int i = 0; i < countStartBlockDetailItems; i++)
            {
                if (eactInfo == null)
                {
                    view.HideElement(detailItems[currentIndex]);
                    currentIndex += 1;
                    continue;
                }
                ElementType elementType = null;
                if (eactInfo.ReadOnly == false)
                {
                    elementType = eactInfo.Element as ElementType;
                }
                else
                {
                    // Unlike legend components, read-only elements here are always looked up as
                    // family symbols, whatever class they are.
                    var fs = DbDocument.GetFamilySymbolBySymbolNameFamilyNameAndCategory(eactInfo.Type, eactInfo.Family, eactInfo.Element.Category);
                    if (fs != null) { elementType = fs; }
                }

                if (elementType == null)
                {
                    view.HideElement(detailItems[currentIndex]);
                    currentIndex += 1;
                    continue;
                }
                if (detailItemsSBParameterInfo == null || (detailItemsSBParameterInfo != null && detailItemsSBParameterInfo.Count == 0)) //All elements types have same parameters as legend_elements
                {
                    view.HideElement(detailItems[currentIndex]);
                    currentIndex += 1;
                    continue;
                }
                SubTransaction ssubTransaction = new SubTransaction(DbDocument);
                ssubTransaction.Start();
                bool ok = true;

                Element legendComponent = detailItems[currentIndex];

                foreach (ParameterInfo pi in detailItemsSBParameterInfo)
                {
                    try
                    {
                        if (pi.StorageType == StorageType.Double)
                        {
                            // In a metric document a double parameter with a prefixed grid column
                            // is written as that column's text, and the numeric paths are skipped.
                            if (DbDocument.DisplayUnitSystem == DisplayUnit.METRIC)
                            {
                                string cn = GlobalConstantsDL.FormatedFieldPrefix + pi.Name;
                                if (dr.DataGridView.Columns.Contains(cn))
                                {
                                    bool flag = legendComponent.SetParameterValueString(pi.Name, dr.Cells[cn].Value.ToString());
                                    continue;
                                }
                            }
                            double fieldValue = 0;
                            if (cells.Any(c => c.OwningColumn.Name == pi.Name))
                            {

                                // A numeric cell is parsed and converted with Parameter_DUT_ToApi
                                // for pi.P before writing. If parsing fails, the parameter is left
                                // unchanged.
                                if (double.TryParse(dr.Cells[pi.Name].Value.ToString(), out fieldValue) == true)
                                {
                                    double valueToApi = fieldValue.Parameter_DUT_ToApi(pi.P);
                                    bool flag = legendComponent.SetParameterValue(pi.Name, valueToApi);
                                }
                            }
                            else
                            {
                                // When the grid has no column for the parameter, its value is
                                // copied straight from the row's source element, if that element
                                // has one.
                                ElementInfoCS eactInfo1 = dr.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                                if (eactInfo1 != null)
                                {
                                    double? valueToApi = eactInfo1.Element.GetParameterValueAsDoubleNullable(pi.Name);
                                    if (valueToApi != null)
                                    {
                                        bool flag = legendComponent.SetParameterValue(pi.Name, (object)valueToApi);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Non-double values are written using the data type the element
                            // browser table gives that column.
                            Type fieldType = _allElementsDataTable.Columns[pi.Name].DataType;
                            bool flag = legendComponent.SetParameterValue(pi.Name, dr.Cells[pi.Name].Value, fieldType);
                        }
                    }
                    catch
                    {
                        // The first failed parameter rolls the sub-transaction back, hides the
                        // item and stops the loop. ok = false then prevents a commit of the
                        // rolled-back sub-transaction.
                        ssubTransaction.RollBack();
                        view.HideElement(detailItems[currentIndex]);
                        ok = false;
                        break;
                    }
                }
                try //At present Doors, Windows and Generic Annotation are corrected (based on legend element view) by 'CorrectFramePosition'.
                {
                    if (legendComponent != null)
                    {
                        // Regenerating first lets CorrectFramePosition work on the item with its
                        // new parameter values. It runs whether or not the parameters were
                        // written, and its errors are ignored.
                        DbDocument.Regenerate();
                        CorrectFramePosition(view, legendComponent);
                    }
                }
                catch
                {
                }
                if (ok == true)
                {
                    ssubTransaction.Commit();
                }
                currentIndex += 1;
            }
        }
    }
}
