/*
 * Lays out a dynamic legend in a Revit view from the rows of a DataGridView and removes the parts
 * the data does not fill. SetPagesData splits the grid rows into pages.
 * SetSectionElementsInNewLegend copies one template section's text notes, detail lines and
 * annotation symbols into a view, writing row numbers, cell values, page totals and grand totals
 * into the symbols' legend parameter. DeleteRedundantElements then measures positions along the
 * legend's array direction and deletes the elements lying past the rows that received data. Other
 * helpers pick which detail-item parameters match grid columns. The methods share the class's
 * DbDocument, DynamicLegend settings, _view, _form and _legendPagesData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementExtentions.StorageClasses;
using BrinoNo.ElementUtils;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.DynamicLegend.Serialization;
using BrinoNo.Geometry;
using BrinoNo.Global;
using BrinoNo.Revit.Extentions;
using System.Windows.Forms;
using Ac;
using Mui = Ac.Mui;
using View = Autodesk.Revit.DB.View;

namespace BrinoNo.Revit.DynamicLegend
{
    public partial class Legend
    {
        /// <summary>
        /// Uses the detail line selected in sectionRows to find the array direction, projects the
        /// block's elements onto an unbounded line through the origin along that direction, and
        /// then deletes elements beyond a cut-off distance. Example: the first annotation symbol
        /// projects to 0, the first symbol still holding the empty caption projects to 10, and the
        /// detail line is 4 long. stepValue is then 10 − 4/2 = 8. Text notes and symbols more than
        /// 8 from their first instance are deleted, and detail curves more than 12 from the rows
        /// line's start point are deleted.
        /// </summary>
        private void DeleteRedundantElements(View view, DynamicLegendSection sectionRows, DynamicLegendSection sectionRowsBlock)
        {
            // Placeholder text that a legend symbol keeps until data is written into it; here it
            // marks the first symbol left unfilled.
            var empty = Mui.Localization.GetString("globalCaptionEmpty");
            var detailLine = CollectorUtils.GetElement(DbDocument, sectionRows.SelectedUID) as DetailLine;
            if (detailLine == null) return;
            var arrayDirection = GetArrayDirection(view, detailLine);

            var elements = sectionRowsBlock.GetElements(DbDocument);

            // If the selected line is neither horizontal nor vertical, no direction vector exists,
            // and nothing is deleted.
            var vector = GetArrayDirectionVector(arrayDirection);
            if (vector == null) return;
            var ed = new List<ElementData>();

            var line = LineUtils.NewLineUnbound(new XYZ(0, 0, 0), vector);

            foreach (var e in elements)
            {
                var bb = e.get_BoundingBox(view);
                if (bb == null) continue;
                var ptg = bb.Min;
                // Only the position along the array direction matters, so the box corner is
                // flattened onto the line. Distances between projected points are then distances
                // along the legend.
                var pg = line.GetPointProjected(ptg);
                ed.Add(new ElementData(pg, e));
                // Detail curves can be long, so both box corners are recorded. A curve is judged
                // by each end separately.
                if (e is DetailCurve)
                {
                    var ptg1 = bb.Max;
                    var pg1 = line.GetPointProjected(ptg1);
                    ed.Add(new ElementData(pg1, e));
                }
            }

            // Reference point for the cut-off: the projected position of the first annotation
            // symbol in collection order. First throws if the block has no annotation symbol.
            var navvPoint = ed.Where(o => o.Element.GetType() == typeof(AnnotationSymbol)).Select(o => o.Point).First();

            // Keeps only annotation symbols that have a location point and whose legend parameter
            // still equals the empty caption, with each location projected onto the direction
            // line.
            var firstBlockItemsDistance = ed.Select(o => new
            {
                o,
                text = ParameterUtilsAc.GetParameterValueString(o.Element, GlobalConstantsDL.DynamicLegend_ParameterName)
            }).Select(a => new { a, lp = LocationUtils.GetLocationPointPoint(a.o.Element) })
            .Select(a => new { a, locationProjected = a.lp == null ? null : line.GetPointProjected(a.lp) })
            .Where(a => a.a.a.o.Element.GetType() == typeof(AnnotationSymbol) && a.locationProjected != null && a.a.a.text == empty).Select(a => new
            {
                o1 = a.a.a.o,
                locationProjected = a.locationProjected
            });

            if (detailLine != null && firstBlockItemsDistance != null && firstBlockItemsDistance.Count() > 0)
            {
                var detailLineCurve = detailLine.GetLocationCurveCurve();
                // Subtracting half the detail line's length gives the cut-off distance used below.
                var stepValue =
                    firstBlockItemsDistance.First().locationProjected.DistanceTo(navvPoint) -
                    detailLineCurve.Length / 2;

                DeleteRedundantElementsByFirstElement(typeof(TextNote), ed, stepValue);
                DeleteRedundantElementsByFirstElement(typeof(AnnotationSymbol), ed, stepValue);
                DeleteRedundantDetailCurve(ed, stepValue + detailLineCurve.Length, line);
            }
        }

        /// <summary>
        /// Deletes detail curves whose recorded projected point lies farther than maxLength from
        /// the rows line's start point. A curve with two recorded points is selected if either end
        /// is too far.
        /// </summary>
        private void DeleteRedundantDetailCurve(List<ElementData> ed, double maxLength, Line line)
        {
            var startPoint = GetRowsDetailLineStartPoint();
            startPoint = line.GetPointProjected(startPoint);
            var deleted = from o in ed
                          where o.Element is DetailCurve && o.Point.DistanceTo(startPoint) > maxLength
                          select o.Element;
            var elementSet = new ElementSet();
            foreach (var e in deleted)
            {
                elementSet.Insert(e);
            }
            DocumentUtils.DeleteElement(DbDocument, elementSet);
        }

        /// <summary>
        /// Start of the rows detail line in the legend's reading order. For a horizontal layout
        /// this is the bounding box minimum, the left end. For a vertical layout, which runs toward
        /// negative Y, it is the maximum, the top end. It returns null when the line is missing,
        /// the direction is undefined, or reading the bounding box throws.
        /// </summary>
        private XYZ GetRowsDetailLineStartPoint()
        {
            var detailLine = CollectorUtils.GetElement(DbDocument, DynamicLegend.Rows.SelectedUID) as DetailLine;
            if (detailLine == null) return null;
            var arrayDirection = GetArrayDirection(_view, detailLine);
            try
            {
                switch (arrayDirection)
                {
                    case ArrayDirection.Horizontal:
                        return detailLine.get_BoundingBox(_view).Min;
                    case ArrayDirection.Vertical:
                        return detailLine.get_BoundingBox(_view).Max;
                }
            }
            catch { }
            return null;
        }


        /// <summary>
        /// Classifies the line by its bounding box: zero width in X (within 0.001) means vertical,
        /// otherwise zero height in Y means horizontal. X is tested first, so a near-zero-size box
        /// counts as vertical. A line that is both wide and tall, or any exception, leaves
        /// Undefined.
        /// </summary>
        private ArrayDirection GetArrayDirection(View view, DetailLine detailLine)
        {
            var arrayDirection = ArrayDirection.Undefined;
            try
            {
                var bb = detailLine.get_BoundingBox(view);
                if (Math.Abs(bb.Min.X - bb.Max.X) < 0.001) arrayDirection = ArrayDirection.Vertical;
                else if (Math.Abs(bb.Min.Y - bb.Max.Y) < 0.001) arrayDirection = ArrayDirection.Horizontal;
            }
            catch { }
            return arrayDirection;
        }

        /// <summary>
        /// For one exact element type (subclasses do not match), deletes every instance farther
        /// than maxLength from the first instance in list order. First throws if the list holds no
        /// element of that type.
        /// </summary>
        private void DeleteRedundantElementsByFirstElement(Type type, List<ElementData> ed, double maxLength)
        {
            var bp = ed.Where(o => o.Element.GetType() == type).Select(o => o.Point).First();
            var startPoint = bp;
            var deleted = from o in ed
                          where o.Element.GetType() == type && o.Point.DistanceTo(startPoint) > maxLength
                          select o.Element;
            var elementSet = new ElementSet();
            foreach (var e in deleted)
            {
                elementSet.Insert(e);
            }
            DocumentUtils.DeleteElement(DbDocument, elementSet);
        }

        /// <summary>
        /// Horizontal arrays run along +X and vertical arrays run downward along −Y, so distance
        /// grows in the direction the rows are laid out.
        /// </summary>
        private XYZ GetArrayDirectionVector(ArrayDirection arrayDirection)
        {
            switch (arrayDirection)
            {
                case ArrayDirection.Horizontal:
                    return new XYZ(1, 0, 0);
                case ArrayDirection.Vertical:
                    return new XYZ(0, -1, 0);
            }
            return null;
        }

        /// <summary>
        /// Copies each element of sectionFrom into the view and records every new element's
        /// UniqueId in sectionTo. Annotation symbols are filled in reading order, one column per
        /// symbol. First come the data rows, then one page-totals row, then a grand-totals row.
        /// rowNumber is passed by ref so numbering continues across calls. redundantAS receives the
        /// first copied symbol still left empty.
        /// </summary>
        private void SetSectionElementsInNewLegend(View view, DynamicLegendSection sectionFrom, ref DynamicLegendSection sectionTo, DataGridView dataGridView, List<DataGridViewRow> rows, List<DataGridViewColumn> columns,
            Dictionary<string, double> totals, Dictionary<string, double> totalsPage, bool writeGrandTotal, ref int rowNumber, ref AnnotationSymbol redundantAS)
        {
            var elements = DynamicLegend.GetElements(DbDocument, sectionFrom);
            var scale = view.Scale;

            int n = 0;
            int valuesRowIndex = 0;
            // When row numbers are off, the number slot counts as already used, so every symbol
            // goes to a column.
            bool rowNumberInserted = !DynamicLegend.AddRowNumber;
            int cellIndex = 0;
            var rowsCount = rows.Count;
            var columnsCount = columns.Count;

            var empty = Mui.Localization.GetString("globalCaptionEmpty");

            foreach (var element in elements)
            {
                if (element is TextNote te)
                {
                    // Re-creates the note with centre alignment at the template's coordinate, then
                    // copies the template's instance parameters onto it.
                    var tn = TextNoteUtils.NewTextNote(DbDocument, view, te.Coord, TextAlignFlags.TEF_ALIGN_CENTER, te.Text, te.TextNoteType, 0);

                    if (tn != null)
                    {
                        te.CopyAllInstanceParameters(tn, false, false, false);
                        tn.FixWidthToFit();
                        // Fitting the width can shift the note's coordinate, so it is moved back
                        // by the difference whenever the shift is larger than 0.001.
                        if (te.Coord.DistanceTo(tn.Coord) > 0.001)
                        {
                            var v = te.Coord - tn.Coord;
                            var moveResult = TransformationUtils.Move(DbDocument, tn, v);
                        }
                        sectionTo.AddUid((tn as Element).UniqueId);
                    }
                }
                else if (element is DetailLine dl)
                {
                    var dcNew = DbDocument.Create.NewDetailCurve(view, dl.GeometryCurve.Clone());
                    try
                    {
                        // Copies the template line's line style only when both curves expose the
                        // style parameter as an ElementId and the template's value is set. Any
                        // failure leaves the new curve's default style.
                        if (element.GetParameter(BuiltInParameter.BUILDING_CURVE_GSTYLE) is Parameter parameterLineStyleSB && dcNew.GetParameter(BuiltInParameter.BUILDING_CURVE_GSTYLE) is Parameter parameterLineStyleRow2 &&
                            parameterLineStyleRow2.StorageType == StorageType.ElementId && parameterLineStyleSB.StorageType == StorageType.ElementId)
                        {
                            if (parameterLineStyleSB.HasValue)
                            {
                                parameterLineStyleRow2.Set(parameterLineStyleSB.AsElementId());
                            }
                        }
                    }
                    catch { }
                    sectionTo.AddUid(dcNew.UniqueId);
                    n++;
                    // Points the new section's selection at the copy of the selected template
                    // line, which the deletion step later reads through SelectedUID.
                    if (dl.UniqueId == sectionFrom.SelectedUID)
                    {
                        sectionTo.SelectedUID = dcNew.UniqueId;
                    }
                }
                else if (element is AnnotationSymbol avsb)
                {
                    if (avsb.Location is LocationPoint lp)
                    {
                        var avsbNew = AnnotationUtils.NewAnnotationSymbol(DbDocument, lp.Point, avsb.AnnotationSymbolType, view);
                        sectionTo.AddUid(avsbNew.UniqueId);
                        // Every new symbol starts with the empty caption, so symbols past the last
                        // filled row keep it and can be found and deleted later.
                        ParameterUtilsAc.SetParameterValue(avsbNew, GlobalConstantsDL.DynamicLegend_ParameterName, empty);
                        avsbNew.Document.Regenerate();
                        // valuesRowIndex from 0 to rowsCount − 1 addresses a data row. rowsCount
                        // is the page-totals row, and rowsCount + 1 is the grand-totals row.
                        if (valuesRowIndex < rowsCount)
                        {
                            // should place text note with rownumber
                            if (!rowNumberInserted)
                            {
                                // The first symbol of each data row takes the next row number. The
                                // continue skips the column advance, so this symbol does not use
                                // up a column.
                                rowNumber++;
                                ParameterUtilsAc.SetParameterValue(avsbNew, GlobalConstantsDL.DynamicLegend_ParameterName, rowNumber.ToString());
                                avsbNew.Document.Regenerate();
                                rowNumberInserted = true;
                                continue;
                            }
                            else
                            {
                                // should place text note with column values
                                var colName = columns[cellIndex].Name;
                                // Reads the cell by the column's Name, so column order comes from
                                // the columns list rather than the grid's display order.
                                var cellValue = Convert.ToString(rows[valuesRowIndex].Cells[colName].Value);
                                ParameterUtilsAc.SetParameterValue(avsbNew, GlobalConstantsDL.DynamicLegend_ParameterName, cellValue);
                                avsbNew.Document.Regenerate();
                                try // When the legend is empty, there are no cell values.
                                {
                                    AddTotal(ref totals, columns[cellIndex], rows[valuesRowIndex], dataGridView);
                                    AddTotal(ref totalsPage, columns[cellIndex], rows[valuesRowIndex], dataGridView);
                                }
                                catch { }
                            }
                        }
                        else if (valuesRowIndex == rowsCount)
                        {
                            // should place text with totals by pages
                            if (totalsPage != null)
                            {
                                // In the page-totals row (when totalsPage is given), the
                                // row-number slot shows "-" and does not use up a column.
                                if (!rowNumberInserted)
                                {
                                    ParameterUtilsAc.SetParameterValue(avsbNew, GlobalConstantsDL.DynamicLegend_ParameterName, "-");
                                    avsbNew.Document.Regenerate();
                                    rowNumberInserted = true;
                                    continue;
                                }
                                else
                                {
                                    // A column without an accumulated page total shows "-".
                                    if (totalsPage.ContainsKey(columns[cellIndex].Name))
                                    {
                                        UpdateTotal(avsbNew, totalsPage, columns[cellIndex].Name, dataGridView);
                                        avsbNew.Document.Regenerate();
                                    }
                                    else
                                    {
                                        var setParameterValueResult = ParameterUtilsAc.SetParameterValue(avsbNew, GlobalConstantsDL.DynamicLegend_ParameterName, "-");
                                        avsbNew.Document.Regenerate();
                                    }
                                }
                            }
                        }
                        else if (valuesRowIndex == rowsCount + 1)
                        {
                            // should place text with total
                            if (writeGrandTotal)
                            {
                                if (totals != null)
                                {
                                    if (!rowNumberInserted)
                                    {
                                        ParameterUtilsAc.SetParameterValue(avsbNew, GlobalConstantsDL.DynamicLegend_ParameterName, "-");
                                        avsbNew.Document.Regenerate();
                                        rowNumberInserted = true;
                                        continue;
                                    }
                                    else
                                    {
                                        if (totals.ContainsKey(columns[cellIndex].Name))
                                        {
                                            UpdateTotal(avsbNew, totals, columns[cellIndex].Name, dataGridView);
                                            avsbNew.Document.Regenerate();
                                        }
                                        else
                                        {
                                            var setParameterValueResult = ParameterUtilsAc.SetParameterValue(avsbNew, GlobalConstantsDL.DynamicLegend_ParameterName, "-");
                                            avsbNew.Document.Regenerate();
                                        }
                                    }
                                }
                            }
                        }

                        // After the last column, the next symbol starts a new row, and the
                        // row-number slot is reopened when numbering is on. Example: with 2
                        // columns and numbering on, each row takes 3 symbols.
                        cellIndex++;
                        if (cellIndex >= columnsCount)
                        {
                            cellIndex = 0;
                            rowNumberInserted = !DynamicLegend.AddRowNumber;
                            valuesRowIndex++;
                        }
                        n++;
                    }
                }
            }

            try
            {
                // The first copied symbol still holding the empty caption is returned through
                // redundantAS. It stays null when every symbol was filled. An exception leaves the
                // incoming value unchanged.
                var legendElements = sectionTo.GetElements(DbDocument);
                redundantAS = legendElements.Select(o => new { o, text = ParameterUtilsAc.GetParameterValueString(o, GlobalConstantsDL.DynamicLegend_ParameterName) }).
                    Where(a => a.o.GetType() == typeof(AnnotationSymbol) && a.text == empty).Select(a => a.o).FirstOrDefault() as AnnotationSymbol;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Makes the section's elements visible again in the view. A failure is ignored and leaves
        /// them as they were.
        /// </summary>
        private void UnhideSectionElements(View view, DynamicLegendSection section)
        {
            try
            {
                var elements = section.GetElementsAsElementSet(DbDocument);
                ViewUtils.UnHideElements(view, elements);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Collects integer, string and non-yes/no double parameters from the given elements,
        /// keeping one entry per name and only names that exist as grid columns. It returns null as
        /// soon as any collected name is a selected parameter marked "Total".
        /// </summary>
        private List<ParameterInfo> GetDetailItemsDestinationParameters(List<Element> detailItemsSB, DataGridView dataGridView)
        {
            var result = new List<ParameterInfo>();
            foreach (var element in detailItemsSB)
            {
                var parameters = element.ParametersSet();
                foreach (Parameter parameter in parameters)
                {
                    if (parameter.StorageType == StorageType.Integer || parameter.StorageType == StorageType.String)
                    {
                        AddParameterInfo(ref result, parameter, dataGridView);
                    }
                    if (parameter.StorageType == StorageType.Double)
                    {
                        if (parameter.Definition.GetDataType() != SpecTypeId.Boolean.YesNo)
                        {
                            AddParameterInfo(ref result, parameter, dataGridView);
                        }
                    }
                }
            }
            foreach (var parameterInfo in result)
            {
                var total = GetSelectedParameterInfoTotal(parameterInfo.Name);
                if (total)
                {
                    return null;
                }
            }

            // When exactly one of Height or Width is present, its partner is added for every
            // element; elements lacking it are skipped, and duplicates are not filtered here.
            if (result.Where(p => p.Name == "Height" || p.Name == "Width").Count() == 1)
            {
                var hasHeight = result.Exists(p => p.Name == "Height");
                foreach (var element in detailItemsSB)
                {
                    var partner = GetDetailItemsDestinationParameter(element, hasHeight ? "Width" : "Height");
                    if (partner != null)
                    {
                        result.Add(partner);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first parameter on the element whose definition name matches, or null if
        /// none matches. Unlike AddParameterInfo, it does not check the grid columns.
        /// </summary>
        private ParameterInfo GetDetailItemsDestinationParameter(Element detailItemsSB, string parameterName)
        {
            foreach (Parameter p in detailItemsSB.ParametersSet())
            {
                if (p.Definition.Name == parameterName) return new ParameterInfo(p, true, true);
            }
            return null;
        }

        /// <summary>
        /// True when any selected parameter with this name has its "Total" flag set.
        /// </summary>
        bool GetSelectedParameterInfoTotal(string name)
        {
            foreach (var pinfo in DynamicLegend.SelectedParameters)
            {
                if (pinfo.Name == name)
                {
                    if (KeyValue.GetItemValueAsBoolean(pinfo.KeyValueList, "Total"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the parameter only if no entry with the same name exists, so the first element seen
        /// wins. It must also match a grid column by name.
        /// </summary>
        private void AddParameterInfo(ref List<ParameterInfo> list, Parameter p, DataGridView dataGridView)
        {
            var parameter = new ParameterInfo(p, true, true);
            foreach (var pi in list)
            {
                if (pi.Name == parameter.Name)
                {
                    return;
                }
            }
            if (dataGridView.Columns.Contains(parameter.Name))
            {
                list.Add(parameter);
            }
        }

        /// <summary>
        /// Rebuilds the page list from scratch. Page-break parameters (flag "Page") take
        /// precedence, then a positive RowsPerPage, and otherwise all rows go on one page. The
        /// extraction type is recorded even when no form or grid is available. In that case Pages
        /// stays empty.
        /// </summary>
        private void SetPagesData()
        {
            _legendPagesData = new LegendPagesData();
            _legendPagesData.Pages = new List<LegendPageData>();
            _legendPagesDataExtractionType = LegendPagesDataExtractionType.Undefined;
            DataGridView dgv = null;
            if (_form != null)
            {
                dgv = _form.GetDataGridView();
            }
            var breakParameters = DynamicLegend.SelectedParameters.Select(sp => new { sp, isPageBreak = KeyValue.GetItemValueAsBoolean(sp.KeyValueList, "Page") }).
                Where(a => a.isPageBreak).Select(a => a.sp).ToList();
            if (breakParameters.Count > 0)
            {
                if (dgv != null)
                {
                    // Delegates to the overload that splits rows by the values of the page-break
                    // parameters.
                    SetPagesData(dgv, breakParameters);
                }
                _legendPagesDataExtractionType = LegendPagesDataExtractionType.ParameterList;
                return;
            }

            if (DynamicLegend.RowsPerPage > 0)
            {
                var rowsPerPage = Convert.ToInt32(DynamicLegend.RowsPerPage);
                if (dgv != null)
                {
                    SetPagesData(dgv, rowsPerPage);
                }
                _legendPagesDataExtractionType = LegendPagesDataExtractionType.RowsPerPage;
                return;
            }

            if (dgv != null)
            {
                // The row count is used as the page size, so every row lands on a single page. An
                // empty grid produces no page at all.
                SetPagesData(dgv, dgv.RowCount);
            }
            _legendPagesDataExtractionType = LegendPagesDataExtractionType.OnePage;
        }

        /// <summary>
        /// Splits the grid rows, in grid order, into consecutive pages of at most rowsPerPage rows.
        /// Example: 5 rows with 2 per page gives pages of 2, 2 and 1.
        /// </summary>
        void SetPagesData(DataGridView dgv, int rowsPerPage)
        {
            int n = -1;
            LegendPageData currentLegendPageData = null;
            foreach (DataGridViewRow dataGridViewRow in dgv.Rows)
            {
                n++;
                // The null check opens the first page. After that, a new page starts once the
                // counter reaches rowsPerPage, and the counter resets to 0 for the row being
                // added.
                if (n >= rowsPerPage || currentLegendPageData == null)
                {
                    currentLegendPageData = new LegendPageData();
                    currentLegendPageData.Rows = new List<DataGridViewRow>();
                    _legendPagesData.Pages.Add(currentLegendPageData);
                    n = 0;
                }
                currentLegendPageData.Rows.Add(dataGridViewRow);
            }
        }
    }
}
