/*
 * Supplies the data and element selection behind the dynamic legend. It builds the tables the
 * legend forms bind to. It gathers elements into _allElements and _selectedElements, either fully
 * for every stored category across _allDocuments or partially from family types the user picks in
 * a dialog. It places raster images along an array direction and checks a picked row selection
 * against the columns block. It also finds legend views holding only legend components, matching
 * detail items and dimensions, and handles line and window picks. The methods share the
 * DynamicLegend sections (Columns, ColumnsBlock, Rows, RowsBlock, StartBlock), its RasterData and
 * its PreselectedFamilies. SetPreselectedFamiliesDataExtraction must run before GetElements,
 * because GetElements dispatches on the DataExtraction value it sets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementExtentions.StorageClasses;
using BrinoNo.ElementUtils;
using BrinoNo.ElementUtils.SelectionFilter;
using BrinoNo.Global;
using BrinoNo.Revit.Extentions.Common.Controls;
using BrinoNo.Revit.Extentions.Common.Forms;
using BrinoNo.Revit.UnitUtilities.Extensions;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Category = BrinoNo.Revit.DynamicLegend.Serialization.CategoryDL;
using GroupDL = BrinoNo.Revit.DynamicLegend.Serialization.DynamicLegendSection;
using View = Autodesk.Revit.DB.View;
using Ac.Gui;
using Ac.Mui;

namespace BrinoNo.Revit.DynamicLegend
{
    public partial class Legend
    {
        /// <summary>
        /// Data table - legend component views
        /// </summary>
        public static DataTable GetLegenComponentViews()
        {
            // Each row pairs an integer Value with a localized Name. The rows keep the order they
            // are added in (-8, -7, -6, -10, -9, -5, -4), not numeric order.
            DataTable dt = new DataTable("LegenComponentViews");
            dt.Columns.Add("Value", typeof(int));
            dt.Columns.Add("Name", typeof(string));
            dt.Rows.Add(new object[] { -8, Ac.Mui.Localization.GetString("comboBoxItemLegenComponentViews_FloorPlan") });
            dt.Rows.Add(new object[] { -7, Ac.Mui.Localization.GetString("comboBoxItemLegenComponentViews_ElevationFront") });
            dt.Rows.Add(new object[] { -6, Ac.Mui.Localization.GetString("comboBoxItemLegenComponentViews_ElevationBack") });
            dt.Rows.Add(new object[] { -10, Ac.Mui.Localization.GetString("comboBoxItemLegenComponentViews_ElevationLeft") });
            dt.Rows.Add(new object[] { -9, Ac.Mui.Localization.GetString("comboBoxItemLegenComponentViews_ElevationRight") });
            dt.Rows.Add(new object[] { -5, Ac.Mui.Localization.GetString("comboBoxItemLegenComponentViews_Section") });
            dt.Rows.Add(new object[] { -4, Ac.Mui.Localization.GetString("comboBoxItemLegenComponentViews_CeilingPlan") });
            return dt;
        }

        /// <summary>
        /// Get list element types by category
        /// </summary>
        /// <param name="categoryIdValue">Category</param>
        public DataTable GetElementTypesData(int categoryIdValue)
        {
            // Any failure in collecting or building the table returns null, so callers must handle
            // a null table.
            try
            {
                // The collector utility takes a set of category ids, so a one-item set limits the
                // result to the single requested category; the element list comes back through the
                // ref argument.
                HashSet<int> ids = new HashSet<int>();
                ids.Add(categoryIdValue);
                List<Element> elements = null;
                CollectorUtils.GetAllCategories(ids, DbDocument, true, true, ref elements);

                // The element object itself is stored in the ZALTEZAElementHid column, so a bound
                // row leads straight back to its Element.
                DataTable dtLegenComponentSymbols = new DataTable("Symbols");
                dtLegenComponentSymbols.Columns.Add("ZALTEZAElementHid", typeof(Element));
                dtLegenComponentSymbols.Columns.Add("Name", typeof(string));
                dtLegenComponentSymbols.Columns.Add("IsInGroups", typeof(bool));

                // If the collector leaves elements null, this foreach throws and the outer catch
                // returns null.
                foreach (Element elem in elements)
                {
                    // The per-element try means an element whose parameter lookup fails is dropped
                    // without stopping the rest of the table.
                    try
                    {
                        DataRow row = dtLegenComponentSymbols.NewRow();
                        row["ZALTEZAElementHid"] = elem;
                        string text = elem.Name;
                        // Name comes from the type-name parameter SYMBOL_NAME_PARAM, not from
                        // Element.Name.
                        row["Name"] = ParameterUtilsAc.GetParameterValue(elem, BuiltInParameter.SYMBOL_NAME_PARAM);
                        dtLegenComponentSymbols.Rows.Add(row);
                    }
                    catch { }
                }
                // Only DefaultView is sorted; the Rows collection stays in collector order, so
                // binding must go through DefaultView to show the names alphabetically.
                dtLegenComponentSymbols.DefaultView.Sort = "Name";
                return dtLegenComponentSymbols;
            }
            catch { return null; }
        }

        /// <summary>
        /// Rows are deleted first while RowsBlock still holds UIDs, before the column elements are
        /// removed. All four sections are then replaced, so the legend is left with no rows or
        /// columns.
        /// </summary>
        public void DeleteColumns()
        {
            if (DynamicLegend.RowsBlock != null)
            {
                if (DynamicLegend.RowsBlock.UIDs.Count > 0)
                {
                    this.DeleteRows();
                }
            }
            DynamicLegend.DeleteElements(DbDocument, DynamicLegend.ColumnsBlock, DynamicLegend.StartBlock);
            // Each section gets a fresh object with an empty UIDs list, so later AddUid, Contains
            // and Count calls work on an empty list rather than on stale ids.
            DynamicLegend.Columns = new BrinoNo.Revit.DynamicLegend.Serialization.DynamicLegendSection();
            DynamicLegend.Columns.UIDs = new List<string>();
            DynamicLegend.ColumnsBlock = new BrinoNo.Revit.DynamicLegend.Serialization.DynamicLegendSection();
            DynamicLegend.ColumnsBlock.UIDs = new List<string>();
            DynamicLegend.Rows = new BrinoNo.Revit.DynamicLegend.Serialization.DynamicLegendSection();
            DynamicLegend.Rows.UIDs = new List<string>();
            DynamicLegend.RowsBlock = new BrinoNo.Revit.DynamicLegend.Serialization.DynamicLegendSection();
            DynamicLegend.RowsBlock.UIDs = new List<string>();
            DynamicLegend.SetNull(_view);
            // The refresh comes last so the view redraws after both the deletions and the reset.
            UiDocument.RefreshActiveView();
        }

        /// <summary>
        /// Rebuilds the columns from the line stored in Columns.SelectedUID. Length and direction
        /// are recomputed by SetPickedLineData, with no button, and the work goes to the overload
        /// below.
        /// </summary>
        public void RegenerateCollumns(DataGridView dataGridView)
        {
            // The cast yields null when the stored UID no longer resolves to a detail line; the
            // line is passed by ref, so SetPickedLineData sees that value.
            DetailLine line = CollectorUtils.GetElement(DbDocument, DynamicLegend.Columns.SelectedUID) as DetailLine;
            ArrayDirection arrayDirection = new ArrayDirection();
            double length = 0.0;
            SetPickedLineData(ref line, null, ref length, ref arrayDirection);
            RegenerateCollumns(line, dataGridView, arrayDirection, length);
        }

        public void RegenerateCollumns(DetailLine line, DataGridView dataGridView, ArrayDirection arrayDirection, double length)
        {
            // A null line makes this a no-op. Otherwise the line's UniqueId is stored so a later
            // call to the one-argument overload finds the same line again.
            if (line != null)
            {
                this.DynamicLegend.Columns.SelectedUID = line.UniqueId;
                // The elements the Columns section already tracks are fetched and laid out again
                // along the given direction and length.
                List<Element> elementSet = this.DynamicLegend.Columns.GetElementsAsElementSet(DbDocument);
                this.ArrayColumns(dataGridView, arrayDirection, length, elementSet);
            }
        }

        /// <summary>
        /// Get LegendPagesData data
        /// </summary>
        /// <param name="type">LegendPagesDataExtractionType</param>
        public LegendPagesData GetPagesData(ref LegendPagesDataExtractionType type)
        {
            // SetPagesData must run first because the result and the extraction type are read from
            // the fields afterward. On an exception, type keeps the caller's value and null is
            // returned.
            try
            {
                SetPagesData();
                type = _legendPagesDataExtractionType;
                return _legendPagesData;
            }
            catch (System.Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// Places one raster image. With a grid row, the file is looked up for that row's element
        /// and the image is offset along the array direction by length for each step of
        /// rasterObjectNum. Without a row, the single file in RasterData goes to the stored base
        /// location. The counter advances even when nothing is placed or placement fails, so later
        /// images stay on their slots.
        /// </summary>
        private void ProceedRaster(View view, DataGridViewRow dr, double length, ArrayDirection arrayDirection, GroupDL section, ref int rasterObjectNum)
        {
            try
            {
                BrinoNo.Revit.DynamicLegend.Serialization.RasterData rasterData = this.DynamicLegend.RasterData;
                ElementInfoCS ec = null;
                string fullFileName = null;
                XYZ arrayDirectionPnt = null; ;

                if (dr != null)
                {
                    // The cell must hold an ElementInfoCS; otherwise ec is null, ec.Element
                    // throws, and the catch skips the image while the counter still advances.
                    ec = dr.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                    fullFileName = rasterData.GetFileName(ec.Element);
                    // The step is the direction vector scaled by length. For example, with the
                    // vector (1,0,0) and length 0.5 the step is (0.5,0,0), so the image for
                    // rasterObjectNum 2 lands at the base point plus (1.0,0,0).
                    arrayDirectionPnt = this.GetArrayDirectionVector(arrayDirection) * length;
                }
                else
                {
                    fullFileName = rasterData.FullFilePath;
                }

                // A null or empty file name creates nothing; only the counter below moves on.
                if (!string.IsNullOrEmpty(fullFileName))
                {
                    XYZ lp = rasterData.LocationPoint.GetXYZ();

                    if (arrayDirectionPnt != null)
                    {
                        lp = rasterData.LocationPoint.GetXYZ() + arrayDirectionPnt * rasterObjectNum;
                    }

                    Element element = this.CreateRasterImage(view, fullFileName, lp);

                    // The parameter written false here is written again further down with
                    // rasterData.MaintainAspectRatio, so the width and height writes happen
                    // between those two writes.
                    ParameterUtilsAc.SetParameterValue(element, (BuiltInParameter)(-1007705), 0);

                    ParameterUtilsAc.SetParameterValue(element, (BuiltInParameter)(-1007752), false);

                    Element elementType = ElementInfoUtils.GetObjectTypeAsElement(element, null);

                    // The base sizes are read from the image's type and cast to double; a missing
                    // or non-double value throws and the catch skips the rest of this image.
                    double orginalWidth = (double)ParameterUtilsAc.GetParameterValue(elementType, (BuiltInParameter)(-1007765));
                    double orginalHeight = (double)ParameterUtilsAc.GetParameterValue(elementType, (BuiltInParameter)(-1007766));

                    // Each axis is scaled on its own. For example, a base width of 2.0 with
                    // ScaleHorizontal 1.5 gives 3.0, whatever the vertical scale.
                    double newSizeWidth = orginalWidth * rasterData.ScaleHorizontal;
                    double newSizeHeight = orginalHeight * rasterData.ScaleVertical;

                    ParameterUtilsAc.SetParameterValue(element, (BuiltInParameter)(-1007750), newSizeWidth);
                    ParameterUtilsAc.SetParameterValue(element, (BuiltInParameter)(-1007751), newSizeHeight);

                    ParameterUtilsAc.SetParameterValue(element, (BuiltInParameter)(-1007752), rasterData.MaintainAspectRatio);

                    // Images placed for a section are tracked in that section. The single
                    // unsectioned image instead records its UID in RasterData, which
                    // CheckPickRowsSelection later matches against a picked selection.
                    if (section != null)
                    {
                        section.AddUid(element.UniqueId);
                    }
                    else
                    {
                        rasterData.UID = element.UniqueId;
                    }
                }
            }
            catch (System.Exception)
            {
            }
            rasterObjectNum++;
        }

        /// <summary>
        /// Each call creates a new ImageType from the file, even for a file already imported, and
        /// places one instance at lp in the given view. Like any document change through the Revit
        /// API, this needs an open transaction.
        /// </summary>
        private Element CreateRasterImage(View v, string fullFileName, XYZ lp)
        {
            // Create new file
            ImageType imageType = ImageType.Create(DbDocument, new ImageTypeOptions(fullFileName, false, ImageTypeSource.Import));
            // Place new file
            Element e = ImageInstance.Create(DbDocument, v, imageType.Id, new ImagePlacementOptions() { Location = lp });
            return e;
        }

        /// <summary>
        /// Setting the visibility of the columns
        /// </summary>
        /// <param name="bidBrowser">BidBrowser</param>
        public static void bidBrowserTreeAfterSelect4Browser(BidBrowser bidBrowser)
        {
            // For every column X that has a partner column named with FormatedFieldPrefix plus X,
            // X is hidden and the partner is shown under X's header text. The formatted values are
            // thus displayed under the original caption, and a null browser does nothing.
            if (bidBrowser != null)
            {
                foreach (DataGridViewColumn cell in bidBrowser.dataGridView.Columns)
                {
                    string columnN = GlobalConstantsDL.FormatedFieldPrefix + cell.Name;
                    if (bidBrowser.dataGridView.Columns.Contains(columnN))
                    {
                        cell.Visible = false;
                        bidBrowser.dataGridView.Columns[columnN].Visible = true;
                        bidBrowser.dataGridView.Columns[columnN].HeaderText = cell.HeaderText;
                    }
                }
            }
        }

        /// <summary>
        /// Moves a picked selection into the legend. The stored raster is taken out of the set and
        /// StartBlock and deleted; every other element's UID goes to Rows, and text notes also go
        /// to ColumnsBlock. It returns false when the selection has fewer legend components,
        /// annotation symbols or detail items than ColumnsBlock. The Rows and ColumnsBlock updates
        /// happen before the count checks, so they remain even when false is returned, and any
        /// exception also gives false.
        /// </summary>
        private bool CheckPickRowsSelection(List<Element> elementSet)
        {
            try
            {
                string _rasterUID = null;
                Element _rasterElement = null;
                // The raster UID is only matched when its file still exists; otherwise the raster
                // element stays in the set and is handled like any other element.
                if (this.DynamicLegend.RasterData != null)
                {
                    try
                    {
                        if (File.Exists(this.DynamicLegend.RasterData.FullFilePath))
                        {
                            _rasterUID = this.DynamicLegend.RasterData.UID;
                        }
                    }
                    catch { }
                }
                // Matches are collected in rm and removed after the loop, because elementSet
                // cannot be changed while foreach is enumerating it.
                List<Element> rm = new List<Element>();
                foreach (Element el in elementSet)
                {
                    if (_rasterUID != null)
                    {
                        if (_rasterUID == el.UniqueId)
                        {
                            rm.Add(el);
                            this.DynamicLegend.StartBlock.UIDs.Remove(el.UniqueId);
                            _rasterElement = el;
                            continue;
                        }
                    }

                    this.DynamicLegend.Rows.AddUid(el.UniqueId);

                    if (el != null && el is TextNote)
                    {
                        // The Contains check keeps a text note from being listed twice in
                        // ColumnsBlock when it is picked again.
                        if (this.DynamicLegend.ColumnsBlock.UIDs.Contains(el.UniqueId) == false)
                            this.DynamicLegend.ColumnsBlock.UIDs.Add(el.UniqueId);
                    }
                }
                if (CollectionUtils.IsNullOrEmptyIList(rm) == false)
                {
                    rm.ForEach(x => elementSet.Remove(x));
                    rm = null;
                }
                if (_rasterElement != null)
                {
                    DocumentUtils.DeleteElement(DbDocument, _rasterElement);
                }

                // The counts compare the existing columns block with the remaining selection. For
                // example, 3 legend components in ColumnsBlock against 2 selected returns false,
                // while 3 or more passes this check.
                List<Element> lcS0 = DynamicLegend.GetLegendComponents(this.DynamicLegend.ColumnsBlock);
                List<Element> lcS9 = DynamicLegend.GetLegendComponents(elementSet);
                if (lcS0.Count > lcS9.Count)
                {
                    return false;
                }

                // Annotation symbols are counted only for the family named by
                // _legendFamilyNameShort, and detail items below only for _legendDetailItemName.
                List<AnnotationSymbol> asS0 = DynamicLegend.GetAnnotationSymbols(this.DynamicLegend.ColumnsBlock, _legendFamilyNameShort);
                List<AnnotationSymbol> asS9 = DynamicLegend.GetAnnotationSymbols(elementSet, _legendFamilyNameShort);
                if (asS0.Count > asS9.Count)
                {
                    return false;
                }

                List<Element> diS0 = DynamicLegend.GetDetailItems(this.DynamicLegend.ColumnsBlock, _legendDetailItemName);
                List<Element> diS9 = DynamicLegend.GetDetailItems(elementSet, _legendDetailItemName);
                if (diS0.Count > diS9.Count)
                {
                    return false;
                }


                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Returns legend views, sorted by name, whose non-type elements are all legend components,
        /// detail items of the legend family, dimensions or elements without a category. needLC and
        /// needDI add the demand for exactly one legend component or exactly one matching detail
        /// item.
        /// </summary>
        private SortedDictionary<string, Element> GetEmptyViews(bool needLC, bool needDI)
        {
            int LCid = -2000575;
            int DIid = -2002000;     // -2002000	OST_DetailComponents		
            FilteredElementCollector collector = new FilteredElementCollector(DbDocument);
            collector.OfCategory(BuiltInCategory.OST_Views);

            SortedDictionary<string, Element> viewWithoutLabels = new SortedDictionary<string, Element>();

            // Only views with ViewType.Legend are examined; every other view in OST_Views is
            // ignored.
            var viewNameList = collector.Cast<View>().Select(v => new { v, name = v.Name }).Where(a => a.v.ViewType == ViewType.Legend)
            .Select(a => new { view = a.v, nameFull = a.name });

            foreach (var item in viewNameList)
            {
                View view = item.view;

                int _LCid = 0;
                int _DIid = 0;
                int _DMid = 0;

                bool skip = true;

                ElementId elementId = item.view.Id;

                List<Element> elementSet = null;
                // A view whose elements cannot be collected is treated as empty. It is then kept
                // unless needLC or needDI demands a count of one.
                try
                {
                    elementSet = new FilteredElementCollector(DbDocument, elementId)
                                .WhereElementIsNotElementType().ToList();
                }
                catch (Exception)
                {
                    elementSet = new List<Element>();
                }

                foreach (Element el in elementSet)
                {
                    // Elements with no category neither count toward a total nor rule the view
                    // out.
                    if (el.Category == null)
                    { }
                    else if (el.Category.Id.IntegerValue == LCid)
                    {
                        _LCid++;
                    }
                    else if (el.Category.Id.IntegerValue == DIid)
                    {
                        FamilyInstance inst = el as FamilyInstance;
                        if (inst != null)
                        {
                            // Only family instances whose family name matches
                            // _legendDetailItemName through CompareByLeft are counted. Other
                            // elements of that category fall through, neither counted nor ruling
                            // the view out.
                            if (BrinoNo.Utilities.StringUtils.CompareByLeft(inst.Symbol.Family.Name, this._legendDetailItemName))
                            {
                                _DIid++;
                            }
                        }
                    }
                    else if (el is Dimension)
                    {
                        _DMid++;
                    }
                    else
                    {
                        // Any other element rules the view out, so the scan stops at the first
                        // one.
                        skip = false;
                        break;
                    }
                }

                if (needLC == true)
                {
                    // An exact count is required. For example, a view with two legend components
                    // fails needLC even though both are allowed kinds.
                    if (_LCid != 1)
                    {
                        continue;
                    }
                }
                if (needDI == true)
                {
                    if (_DIid != 1)
                    {
                        continue;
                    }
                }

                if (skip == true)
                {
                    // The dictionary is keyed by view name, so the result enumerates the views in
                    // sorted name order.
                    viewWithoutLabels.Add(view.Name, view);
                }
            }

            return viewWithoutLabels;
        }

        /// <summary>
        /// Window select elements for analysis
        /// </summary>
        /// <returns></returns>
        private List<Element> WindowSelect()
        {
            // Clears the current selection and prompts for a window selection. It returns the
            // selected elements only when the prompt reports success, and null on a declined
            // prompt or any exception.
            try
            {
                SelectionUtils.ClearSelection(UiDocument);
                if (SelectionUtils.WindowSelect(UiDocument, Ac.Mui.Localization.GetString("globalCaptionSelectElements")))
                    return SelectionUtils.GetSelectionElements(UiDocument);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Select the base plan of the column layout: any layout
        /// </summary>
        /// <param name="button">Button</param>
        /// <param name="arrayDirection">ArrayDirection</param>
        /// <param name="length">Length</param>
        private DetailLine PickLine(Button button, ref ArrayDirection arrayDirection, ref double length)
        {
            // The prompt only offers OST_Lines elements, but just a DetailLine is accepted; any
            // other picked line gives null. On a valid pick, SetPickedLineData fills length and
            // arrayDirection, with the button passed through.
            try
            {
                SelectionUtils.ClearSelection(UiDocument);
                bool res = false;
                Element e = SelectionUtils.PromptUserToSelectInModel(_uiApp, ObjectType.Element,
                new BrinoNo.ElementUtils.SelectionFilter.ElementCategoryFilter(new BuiltInCategory[] { BuiltInCategory.OST_Lines }, false, null),
                Ac.Mui.Localization.GetString("messagePickLine"), out res);
                // The picked element is used only when the out flag res comes back false.
                if (res == false)
                {
                    DetailLine detailLine = e as DetailLine;
                    if (detailLine != null)
                    {
                        SetPickedLineData(ref detailLine, button, ref length, ref arrayDirection);

                        return detailLine;
                    }
                }
            }
            catch { }
            return null;
        }

        private bool GetElements()
        {
            // Full extraction always reports success, Partial reports whether the user confirmed
            // the type dialog, and any other value returns false.
            switch (this.DataExtraction)
            {
                case DataExtractionType.Full:

                    this.GetElementsFull();
                    return true;
                case DataExtractionType.Partial:

                    return this.GetElementsPartial();
                default:
                    return false;
            }
        }

        private bool GetElementsPartial()
        {
            // In auto-update mode, the dialog is skipped and the existing element collections are
            // refreshed instead.
            if (_autoUpdate == true)
            {
                System.GC.Collect();
                this.UpdateElementInfoCS2Collections();
                System.GC.Collect();
                return true;
            }

            // The first legend component in StartBlock fixes the category by replacing Categories
            // with its category alone. With no such component, the stored Categories stay, and
            // partial extraction needs exactly one.
            List<Element> lSymbols = this.DynamicLegend.GetLegendComponentsComponents(this.DynamicLegend.StartBlock);
            if (lSymbols.Count > 0)
            {
                Element element = lSymbols[0];
                if (element.Category != null)
                {
                    this.DynamicLegend.Categories = new List<Category>();
                    this.DynamicLegend.AddCategory(element.Category);
                }
            }
            if (this.DynamicLegend.Categories.Count != 1)
            {
                return false;
            }
            // The category is looked up in the host document, and its id is then used to collect
            // instances in every document of _allDocuments.
            ElementId cId = CollectorUtils.GetCategory(this.DbDocument, this.DynamicLegend.Categories[0].Id).Id;

            SortedDictionary<string, ElementType> types = new SortedDictionary<string, ElementType>();
            foreach (Document document in this._allDocuments)
            {
                System.GC.Collect();
                FilteredElementCollector collector = new FilteredElementCollector(document);
                collector.OfCategoryId(cId).WhereElementIsNotElementType();
                foreach (Element el in collector)
                {
                    try
                    {
                        // Each instance is reduced to its type, and types with no type name are
                        // skipped; an element whose lookup throws is ignored.
                        ElementType ot = ElementInfoUtils.GetObjectTypeAsElementType(el);
                        string parameterValueString = ParameterUtilsAc.GetParameterValueString(ot as Element, BuiltInParameter.SYMBOL_NAME_PARAM);
                        if (!string.IsNullOrEmpty(parameterValueString))
                        {
                            // Types are keyed by their family and type name across all documents,
                            // so a same-named type in a linked document is dropped and only the
                            // first found is offered.
                            string typeKey = parameterValueString + ": " + ot.FamilyName;
                            if (!types.ContainsKey(typeKey))
                            {
                                types.Add(typeKey, ot);
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            System.GC.Collect();

            // Rows follow the sorted type keys. The FamilyType column shows only the type name, so
            // two rows can read the same when their families differ.
            DataTable dt = new DataTable();
            dt.Columns.Add("Element", typeof(ElementType));
            dt.Columns.Add("FamilyType");
            dt.Columns.Add("Document", typeof(Document));

            foreach (KeyValuePair<string, ElementType> pair in types)
            {
                dt.Rows.Add(new object[] { pair.Value, pair.Value.Name, pair.Value.Document });
            }

            System.GC.Collect();

            string strCaption = Localization.GetString("globalCaptionSelectFamilyType");
            string strFamilyType = Localization.GetString("globalCaptionFamilyType");

            FormShowData formShowData = new FormShowData(dt.DefaultView,
                strCaption, DataGridViewSelectionMode.FullRowSelect,
                new bool[3] { false, true, false }, new int[3] { 10, 500, 10 }, new string[3] { "Element", strFamilyType, "Document" });
            // The handler is attached before ShowDialog so the previously chosen types are already
            // selected when the dialog appears.
            formShowData.ShowDataAfterShown += FormShowData_FormAfterShown;
            formShowData.ShowDialog();
            // Confirming with OK returns true even if no row was selected; any other dialog result
            // returns false and leaves the stored choice unchanged.
            if (formShowData.DialogResult == DialogResult.OK)
            {
                DataGridViewSelectedRowCollection selected = formShowData.dataGrid.SelectedRows;
                if (selected != null)
                {
                    // The stored choice is rebuilt from this selection. Each entry pairs the
                    // type's UniqueId with its document path, so equal ids from different
                    // documents stay distinct.
                    this.DynamicLegend.PreselectedFamilies = new List<KeyValue>();

                    foreach (DataGridViewRow dr in selected)
                    {
                        try
                        {
                            ElementType et = dr.Cells["Element"].Value as ElementType;
                            KeyValue.AddItemIfBothUnique(ref this.DynamicLegend.PreselectedFamilies, et.UniqueId, et.Document.PathName);

                            // Only FamilySymbol types pull in elements: instances of the type's
                            // category in the type's own document are kept when their type's full
                            // id equals the selected type's. Other element types are remembered
                            // but add no elements.
                            string fullETid = ElementInfoUtils.GetFullId(et as Element);
                            FilteredElementCollector fec = new FilteredElementCollector(et.Document);
                            if (et is FamilySymbol)
                            {
                                FamilySymbol fs = (et as FamilySymbol);
                                FamilySymbolFilter cloning = new FamilySymbolFilter(fs.Family.Id);
                                fec.OfCategoryId(et.Category.Id).WhereElementIsNotElementType();
                                var res = fec.Select(elem =>  new { elem, fullId = ElementInfoUtils.GetFullId( ElementInfoUtils.GetObjectTypeAsElementType(elem) ) }).
                                    Where(a => a.fullId == fullETid).Select(a => a.elem);
                                foreach (Element elem in res)
                                {
                                    AddElementInfoCS2Collections(elem);
                                }

                            }
                        }
                        catch (Exception)
                        {

                        }

                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Selects every dialog row whose type UniqueId and document path match a stored
        /// PreselectedFamilies pair.
        /// </summary>
        private void FormShowData_FormAfterShown(object sender, EventArgs e)
        {
            FormShowData formShowData = sender as FormShowData;
            if (formShowData != null)
            {
                if (this.DynamicLegend.PreselectedFamilies != null)
                {
                    if (this.DynamicLegend.PreselectedFamilies.Count > 0)
                    {
                        foreach (DataGridViewRow dr in formShowData.dataGrid.Rows)
                        {
                            ElementType et = dr.Cells["Element"].Value as ElementType;
                            if (et != null)
                            {
                                var found = KeyValue.GetItem(this.DynamicLegend.PreselectedFamilies, et.UniqueId, et.Document.PathName);
                                if (found != null)
                                {
                                    dr.Selected = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any stored preselected family switches extraction to Partial; with none, or a null list,
        /// extraction stays Full.
        /// </summary>
        private void SetPreselectedFamiliesDataExtraction(BrinoNo.Revit.DynamicLegend.Serialization.DynamicLegend dl)
        {
            this.DataExtraction = Legend.DataExtractionType.Full;
            if (dl.PreselectedFamilies != null && dl.PreselectedFamilies.Count > 0)
            {
                this.DataExtraction = Legend.DataExtractionType.Partial;
            }
        }

        /// <summary>
        /// Double-clicking a LastAutoUpdate cell shows its full text in a message box, with the
        /// column header as caption. A header click (row index -1) or an empty cell throws and is
        /// silently ignored.
        /// </summary>
        private void ShowData_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridView dataGrid = sender as DataGridView;
                if (dataGrid != null)
                {
                    if (dataGrid.Columns[e.ColumnIndex].Name == "LastAutoUpdate")
                    {
                        MessageBox.Show(dataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), dataGrid.Columns[e.ColumnIndex].HeaderText);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Leaves only the Select column editable and hides the form's message. Each row's
        /// LastAutoUpdate cell is filled from its DynamicLegend's LastUpdate and colored red when
        /// that update's Code is "F". A row whose legend is missing throws and is skipped.
        /// </summary>
        private void UpdateLegend_FormShowData(object sender, EventArgs e)
        {
            FormShowData formShowData = sender as FormShowData;
            if (formShowData != null)
            {
                formShowData.dataGrid.ReadOnly = false;
                formShowData.dataGrid.RowHeadersVisible = false;
                foreach (DataGridViewColumn dc in formShowData.dataGrid.Columns)
                {
                    dc.ReadOnly = true;
                }
                formShowData.dataGrid.Columns["Select"].ReadOnly = false;
                formShowData._msg.Visible = false;
                foreach (DataGridViewRow dr in formShowData.dataGrid.Rows)
                {
                    try
                    {
                        var f = dr.Cells["DynamicLegend"].Value as BrinoNo.Revit.DynamicLegend.Serialization.DynamicLegend;
                        if (f.LastUpdate == null)
                        {
                            dr.Cells["LastAutoUpdate"].Value = Localization.GetString("globalCaptionNoUpdate");
                        }
                        else
                        {
                            dr.Cells["LastAutoUpdate"].Value = f.LastUpdate.ToString();

                            if (f.LastUpdate.Code == "F")
                            {
                                dr.Cells["LastAutoUpdate"].Style.BackColor = System.Drawing.Color.Red;
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Collects every non-type element of each stored category from each document in
        /// _allDocuments. The category id is resolved once in the host document and reused for all
        /// documents.
        /// </summary>
        private void GetElementsFull()
        {
            foreach (var item in this.DynamicLegend.Categories)
            {
                ElementId cId = CollectorUtils.GetCategory(this.DbDocument, item.Id).Id;
                foreach (Document document in this._allDocuments)
                {
                    FilteredElementCollector collector = new FilteredElementCollector(document);
                    collector.OfCategoryId(cId).WhereElementIsNotElementType();
                    foreach (Element el in collector)
                    {
                        AddElementInfoCS2Collections(el);
                    }
                }
            }
        }

        /// <summary>
        /// Elements from a document whose path differs from the host's are marked read-only. Each
        /// wrapper goes into both _allElements and _selectedElements, so every collected element
        /// starts out selected.
        /// </summary>
        private void AddElementInfoCS2Collections(Element element)
        {
            ElementInfoCS elementInfoCS = new ElementInfoCS(element, true);
            if (this.DbDocument.PathName != element.Document.PathName)
            {
                elementInfoCS.ReadOnly = true;
            }

            this._allElements.Add(elementInfoCS);
            this._selectedElements.Add(elementInfoCS);
        }

        /// <summary>
        /// Scans elements in order for the first one whose parameter with that id holds an element
        /// id that resolves in document. It returns the resolved element and gives back the element
        /// that held the parameter through legendComponent. With no match or on an exception, both
        /// are null.
        /// </summary>
        private Element GetLegendComponentElement(Document document, List<Element> elements, ref Element legendComponent)
        {
            try
            {
                legendComponent = null;
                IEnumerator<Element> enumerator = elements.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Element el = (Element)enumerator.Current;
                    Parameter param = ParameterUtilsAc.GetParameter(el, (BuiltInParameter)(-1133750));
                    if (param != null)
                    {
                        Element tryed = CollectorUtils.GetElement(document, param.AsElementId());
                        if (tryed != null)
                        {
                            legendComponent = el;
                            return tryed;
                        }
                    }
                }
            }
            catch { }
            legendComponent = null;
            return null;
        }
    }
}
