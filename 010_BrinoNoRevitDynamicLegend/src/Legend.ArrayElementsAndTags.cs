/*
 * Builds and tidies the rows of a dynamic legend in a Revit view, working through the shared
 * DbDocument and the DynamicLegend serialization data. ArrayNewPage is the main path: it prepares
 * a target view, copies parameters from the start block's legend components, moves elements to
 * their stored locations, and arrays them once per data grid row. It then fills each row and
 * records the result as a new Page. The helpers find or clear annotation symbols whose family name
 * starts with _legendFamilyNameShort, filter supported element types and delete elements past a
 * limit along the array direction. Each stage of ArrayNewPage runs in its own sub-transaction,
 * followed by a regenerate, so later stages read updated bounding boxes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using BrinoNo.ElementExtentions;
using BrinoNo.Global;
using BrinoNo.Geometry;
using BrinoNo.Revit.DynamicLegend.Serialization;
using BrinoNo.ElementUtils;
using BrinoNo.Utilities;
using BrinoNo.Revit.UnitUtilities;
using View=Autodesk.Revit.DB.View;
using XYZSerializable=BrinoNo.Revit.Extentions.Serialization.XYZ;
using Ac;
using ElementId=Autodesk.Revit.DB.ElementId;
using Ac.Mui;

namespace BrinoNo.Revit.DynamicLegend
{
    public partial class Legend
    {
        #region Private Methods.
        /// <summary>
        /// Correct Frame Position.
        /// </summary>
        private void CorrectFramePosition(View view, Element frameDetailItem)
        {
            // Any failure is swallowed and the frame stays where it is, so a missing box or
            // parameter never stops the caller.
            try
            {
                // The frame's box is raised by its "Sill Height" (when present) before its
                // midpoint is used to find the legend component lying under it.
                var boundingBox = frameDetailItem.get_BoundingBox(view);
                var defaultElevation = frameDetailItem.GetParameterValue("Sill Height");
                boundingBox.Min = new XYZ(boundingBox.Min.X,
                    boundingBox.Min.Y + (defaultElevation == null ? 0 : (double)defaultElevation),
                    boundingBox.Min.Z);
                var boundingBoxMidPoint = (boundingBox.Min + boundingBox.Max) / 2.0;
                // Only elements owned by this view whose bounding box contains the frame's
                // midpoint are collected.
                var boundingBoxFilter = new BoundingBoxContainsPointFilter(boundingBoxMidPoint);
                var collector = new FilteredElementCollector(DbDocument);
                var elements = collector.OwnedByView(view.Id).WherePasses(boundingBoxFilter).ToElements();

                // The frame is aligned only when exactly one element contains the midpoint and it
                // is a legend component; with zero or several matches nothing moves.
                if (elements != null && elements.Count == 1 && elements[0].Category != null &&
                    elements[0].Category.Id != null &&
                    elements[0].Category.Id.IntegerValue == (int)BuiltInCategory.OST_LegendComponents)
                {
                    // The comparison point keeps the midpoint's X and Z but uses the raised bottom
                    // Y, so the two bases are matched rather than the centres.
                    boundingBoxMidPoint = new XYZ(boundingBoxMidPoint.X, boundingBox.Min.Y, boundingBoxMidPoint.Z);

                    var frameBoundingBox = elements[0].get_BoundingBox(view);
                    defaultElevation = elements[0].GetParameterValue("Sill Height");
                    // The component's box is raised by its own sill height, so both bases are
                    // compared at the raised level.
                    frameBoundingBox.Min = new XYZ(frameBoundingBox.Min.X,
                        frameBoundingBox.Min.Y + (defaultElevation == null ? 0 : (double)defaultElevation),
                        frameBoundingBox.Min.Z);
                    var frameMidPoint = (frameBoundingBox.Min + frameBoundingBox.Max) / 2.0;
                    frameMidPoint = new XYZ(frameMidPoint.X, frameBoundingBox.Min.Y, frameMidPoint.Z);
                    // Example: frame Min (0,0,0), Max (4,2,0), sill 0.5 gives base point
                    // (2,0.5,0); a component Min (1,0,0), Max (5,3,0) with no sill gives (3,0,0),
                    // so the frame moves by (1,-0.5,0).
                    if (!boundingBoxMidPoint.IsTwoPointsEqual(frameMidPoint))
                    {
                        var transformationVector = frameMidPoint - boundingBoxMidPoint;
                        DbDocument.Move(frameDetailItem, transformationVector);
                    }
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Arrays elementSet i times in the view without associating the copies, spaced by length,
        /// and returns the copies; the result is also kept in _arrayedElements.
        /// </summary>
        private List<Element> ArrayElements(List<Element> elementSet, int i, double length,
            ArrayDirection arrayDirection, View view)
        {
            try
            {
                // An empty set or a count of one needs no copies, so the input list itself is
                // returned.
                if (elementSet.Count == 0 || i == 1)
                {
                    return elementSet;
                }

                switch (arrayDirection)
                {
                    // Horizontal copies step to the right along +X by length.
                    case ArrayDirection.Horizontal:
                        _arrayedElements = DbDocument.ArrayWithoutAssociate(elementSet, i, false, new XYZ(length, 0, 0), view);
                        break;
                    // Vertical copies step down the view, so the Y offset is negated.
                    case ArrayDirection.Vertical:
                        _arrayedElements = DbDocument.ArrayWithoutAssociate(elementSet, i, false, new XYZ(0, length * (-1), 0), view);
                        break;
                }

                return _arrayedElements;
            }
            catch (Exception)
            {
                // Failures show the localized "message003" text and are then rethrown to the
                // caller.
                UtilitiesDynamicLegend.ShowMessage("message003");
                throw;
            }
        }

        /// <summary>
        /// Writes value into the first string parameter of an annotation symbol from the legend
        /// family and returns what Set returns; any other element, or one that fails a check,
        /// returns false.
        /// </summary>
        private bool SetAnnotationSymbol(Element element, string value)
        {
            var symbol = element;
            if (symbol is AnnotationSymbol)
            {
                var paramKeynote = symbol.GetParameter(BuiltInParameter.ELEM_TYPE_PARAM);
                if (paramKeynote != null)
                {
                    var type = DbDocument.GetElement(paramKeynote.AsElementId());
                    var paramFamily = type.GetParameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
                    if (paramFamily != null)
                    {
                        // Padding to one character past the prefix length keeps Substring from
                        // throwing on short names; e.g. with a prefix "ABC", "AB" becomes "AB "
                        // and fails, while "ABCDEF" gives "ABC" and matches.
                        if (paramFamily.AsString().PadRight(_legendFamilyNameShort.Length + 1)
                                .Substring(0, _legendFamilyNameShort.Length) == _legendFamilyNameShort)
                        {
                            foreach (var oParameter in symbol.ParametersSet())
                            {
                                if (oParameter is Parameter oPa)
                                {
                                    if (oPa.StorageType == StorageType.String)
                                    {
                                        // Only the first string parameter found is set; later
                                        // string parameters are left as they are.
                                        return oPa.Set(value);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Collects the legend family annotation symbols listed in DynamicLegend.RowsBlock, using
        /// the same type and family prefix checks as SetAnnotationSymbol.
        /// </summary>
        private List<AnnotationSymbol> GetAnnotationSymbols1()
        {
            List<AnnotationSymbol> elements = new List<AnnotationSymbol>();
            foreach (var uid in DynamicLegend.RowsBlock.UIDs)
            {
                var element = DbDocument.GetElement(uid);
                if (element is AnnotationSymbol)
                {
                    var paramKeynote = element.GetParameter(BuiltInParameter.ELEM_TYPE_PARAM);
                    if (paramKeynote != null)
                    {
                        var type = DbDocument.GetElement(paramKeynote.AsElementId());
                        var paramFamily = type.GetParameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
                        if (paramFamily != null)
                        {
                            if (paramFamily.AsString().PadRight(_legendFamilyNameShort.Length + 1)
                                    .Substring(0, _legendFamilyNameShort.Length) == _legendFamilyNameShort)
                            {
                                foreach (var oParameter in element.ParametersSet())
                                {
                                    if (oParameter is Parameter oPa)
                                    {
                                        if (oPa.StorageType == StorageType.String)
                                        {
                                            // The symbol is added once for each string parameter
                                            // it has, so a symbol with several string parameters
                                            // appears several times.
                                            elements.Add(element as AnnotationSymbol);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return elements;
        }

        /// <summary>
        /// Sets every string parameter of each selected legend family annotation symbol to the
        /// localized empty caption.
        /// </summary>
        private void SetTagsEmpty()
        {
            var emptyString = Localization.GetString("globalCaptionEmpty");

            foreach (var element in _legendBlockSelectedElements)
            {
                // Each element gets its own try block, so one failing element does not stop the
                // others from being cleared.
                try
                {
                    var element2 = element;
                    if (element2 is AnnotationSymbol)
                    {
                        var paramKeynote = element2.GetParameter(BuiltInParameter.ELEM_TYPE_PARAM);
                        if (paramKeynote != null)
                        {
                            var type = DbDocument.GetElement(paramKeynote.AsElementId());
                            var paramFamily = type.GetParameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
                            if (paramFamily != null)
                            {
                                if (paramFamily.AsString().PadRight(_legendFamilyNameShort.Length + 1)
                                        .Substring(0, _legendFamilyNameShort.Length) == _legendFamilyNameShort)
                                {
                                    foreach (var oParameter in element.ParametersSet())
                                    {
                                        if (oParameter is Parameter oPa)
                                        {
                                            if (oPa.StorageType == StorageType.String)
                                            {
                                                oPa.Set(emptyString);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Clears the section's legend symbols by setting the named dynamic legend parameter to the
        /// localized empty caption, found through DynamicLegend.GetAnnotationSymbols rather than by
        /// scanning parameters.
        /// </summary>
        private void SetTagsEmpty(DynamicLegendSection section)
        {
            var emptyString = Localization.GetString("globalCaptionEmpty");
            var symbols = DynamicLegend.GetAnnotationSymbols(section, _legendFamilyNameShort);
            foreach (var symbol in symbols)
            {
                var isSet = symbol.SetParameterValue(GlobalConstantsDL.DynamicLegend_ParameterName, emptyString);
            }
        }

        /// <summary>
        /// Returns true for family instances, walls, floors and roofs, and for ceiling category
        /// elements other than HostObjAttributes; null and everything else return false.
        /// </summary>
        private bool IsTypeSupported(Element oElement)
        {
            if (oElement is FamilyInstance || oElement is Wall || oElement is Floor || oElement is RoofBase)
                return true;
            if (oElement?.Category != null)
            {
                if (oElement.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Ceilings)
                {
                    if (oElement is HostObjAttributes)
                        return false;
                    return true;
                }
            }

            return false;
        }

        private bool ArrayNewPage(View view, double length, ArrayDirection arrayDirection,
            DataGridView dataGridView, List<DataGridViewRow> rows, List<DataGridViewColumn> columns,
            Dictionary<string, double> totals, Dictionary<string, double> totalsPage, bool writeGrandTotal,
            ref int rowNumber, int pageIndex)
        {
            // Without exactly one legend component in the target view the page can only be built
            // from raster data; with neither, false is returned before anything is created.
            var legendComponent = GetLegendComponents(view);
            if (legendComponent.Count != 1)
            {
                if (DynamicLegend.RasterData == null)
                {
                    return false;
                }
            }

            AnnotationSymbol redundantAS = null;
            List<Dimension> dimList = null;
            var detailItem = GetDetailItems(view, ref dimList);
            var elementsToArray = new List<Element>();
            var legendCompomentsSource = DynamicLegend.GetLegendComponents(DynamicLegend.StartBlock);
            var detailItemsStart = GetDetailItems(DynamicLegend.StartBlock);

            // When the source start block has no detail items, any detail items already in the
            // target view are deleted and the list is read again, so they are not carried into the
            // rows.
            if (detailItemsStart.Count == 0)
            {
                if (detailItem.Count > 0)
                {
                    var detailItemSet = new ElementSet();
                    foreach (var item in detailItem)
                    {
                        detailItemSet.Insert(item);
                    }

                    DbDocument.DeleteElement(detailItemSet);
                    detailItem = GetDetailItems(view, ref dimList);
                }
            }

            // The same clean-up applies to legend components: none in the source means those in
            // the target view are removed.
            if (legendCompomentsSource.Count == 0)
            {
                if (legendComponent.Count > 0)
                {
                    var legendComponentSet = new ElementSet();
                    foreach (var item in legendComponent)
                    {
                        legendComponentSet.Insert(item);
                    }

                    DbDocument.DeleteElement(legendComponentSet);
                    legendComponent = GetLegendComponents(view);
                }
            }

            if (DynamicLegend.Pages == null)
            {
                DynamicLegend.Pages = new List<Page>();
            }

            var page = new Page();
            // PageNameIndex is one-based, so pageIndex 0 gives page 1.
            page.PageNameIndex = pageIndex + 1;
            page.ViewName = view.Name;
            page.ViewUid = view.UniqueId;
            page.DynamicLegend = new Serialization.DynamicLegend();
            page.DynamicLegend.StartBlock = new DynamicLegendSection();
            page.DynamicLegend.RowsBlock = new DynamicLegendSection();
            if (legendComponent.Count == 1)
            {
                page.DynamicLegend.AddSectionUid(page.DynamicLegend.StartBlock, legendComponent[0].UniqueId);
            }

            var elements = new List<Element>();
            // When the source has more legend components than the view, the first view component
            // is arrayed diff + 1 times, one unit apart along X, and only copies with a category
            // are kept.
            int diff = legendCompomentsSource.Count - legendComponent.Count;
            if (diff > 0)
            {
                var copy = view.ArrayWithoutAssociate(new List<Element>() { legendComponent[0] }, diff + 1, false, new XYZ(1, 0, 0));
                foreach (var item in copy)
                {
                    if (item.Category != null)
                    {
                        elements.Add(item);
                    }
                }
            }
            else
            {
                if (legendComponent.Count == 1)
                    elements.Add(legendComponent[0]);
            }

            var subTransaction = new SubTransaction(view.Document);
            var status = subTransaction.Start();
            //Copy and set selected items.
            for (int i = 0; i < legendCompomentsSource.Count; i++)
            {
                var elementFrom = legendCompomentsSource[i];
                var elementTo = elements[i];
                TransferLegendComponentParams(elementFrom, elementTo);
                page.DynamicLegend.RowsBlock.AddUid(elementTo.UniqueId);
                elementsToArray.Add(elementTo);
            }

            if (detailItem != null)
            {
                // A detail item is taken only when exactly one is found; dimensions are all added,
                // and both go into the start and rows blocks as well as the array list.
                if (detailItem.Count == 1)
                {
                    elements.Add(detailItem[0]);
                    page.DynamicLegend.RowsBlock.AddUid(detailItem[0].UniqueId);
                    page.DynamicLegend.StartBlock.AddUid(detailItem[0].UniqueId);
                    elementsToArray.Add(detailItem[0]);
                }

                if (dimList != null)
                {
                    foreach (var dim in dimList)
                    {
                        elements.Add(dim);
                        page.DynamicLegend.RowsBlock.AddUid(dim.UniqueId);
                        page.DynamicLegend.StartBlock.AddUid(dim.UniqueId);
                        elementsToArray.Add(dim);
                    }
                }
            }

            // Committing and regenerating here makes the bounding boxes read in the next stage
            // reflect the parameter changes.
            subTransaction.Commit();
            view.Document.Regenerate();

            subTransaction = new SubTransaction(view.Document);
            status = subTransaction.Start();
            for (int i = 0; i < legendCompomentsSource.Count; i++)
            {
                var element = elements[i];
                var boundingBox = element.get_BoundingBox(view);
                var position = (DynamicLegend.LegendComponentsLocations[i] as XYZSerializable).GetXYZ();
                var boundingBoxMidPoint = boundingBox.GetBoundingBoxMidPoint();
                // Each component is moved so its bounding box midpoint lands on the stored
                // location of the same index; offsets of 0.001 or less are ignored.
                if (position.DistanceTo(boundingBoxMidPoint) > 0.001)
                {
                    XYZ transformationVector = position - boundingBoxMidPoint;
                    var success = DbDocument.Move(element, transformationVector);
                }
            }

            if (detailItem != null)
            {

                // Detail items are placed the same way, indexed by the start block's detail item
                // count against DetailItemsLocations.
                for (int i = 0; i < detailItemsStart.Count; i++)
                {
                    var element = detailItem[i];
                    var boundingBox = element.get_BoundingBox(view);
                    var position = (DynamicLegend.DetailItemsLocations[i] as XYZSerializable).GetXYZ();
                    var boundingBoxMidPoint = boundingBox.GetBoundingBoxMidPoint();
                    if (position.DistanceTo(boundingBoxMidPoint) > 0.001)
                    {
                        XYZ transformationVector = position - boundingBoxMidPoint;
                        var success = DbDocument.Move(element, transformationVector);
                    }
                }
            }

            subTransaction.Commit();
            view.Document.Regenerate();

            subTransaction = new SubTransaction(view.Document);
            status = subTransaction.Start();

            // The prepared set is arrayed once per grid row, and every copy is registered in the
            // page's rows block.
            int rowsCount = rows.Count;
            var legendCompomentsNew = ArrayElements(elementsToArray, rowsCount, length, arrayDirection, view);
            foreach (var item in legendCompomentsNew)
            {
                page.DynamicLegend.RowsBlock.AddUid(item.UniqueId);
            }

            // Fills the arrayed elements from the grid rows and totals; rowNumber advances across
            // pages and redundantAS may be set for the clean-up below.
            SetSectionElementsInNewLegend(view, DynamicLegend.RowsBlock, ref page.DynamicLegend.RowsBlock, dataGridView,
                rows, columns, totals, totalsPage, writeGrandTotal, ref rowNumber, ref redundantAS);

            List<Element> legendelementNew = DynamicLegend.GetLegendComponents(page.DynamicLegend.RowsBlock);
            List<Element> detailItemNew = GetDetailItems(page.DynamicLegend.RowsBlock);
            List<Element> detailItemSource = GetDetailItems(DynamicLegend.StartBlock);

            List<ParameterInfo> detailItemSupplementaryParameters = null;
            int detailItemCount = 0;
            if (detailItemSource != null)
            {
                detailItemCount = detailItemSource.Count;
                // Supplementary parameters are read through the first row's grid, so rows must not
                // be empty here.
                detailItemSupplementaryParameters =
                    GetDetailItemsDestinationParameters(detailItemSource, rows[0].DataGridView);
            }

            var countLegendComponent = 0;
            var countDetailItem = 0;
            // The two counters carry the position within the arrayed components and detail items
            // from one row to the next; raster data is used only when the rows block holds no
            // legend components.
            foreach (var row in rows)
            {
                if (legendelementNew.Count > 0)
                {
                    SetLegendComponetsComponent(view, columns, legendCompomentsSource.Count, row, legendelementNew,
                        ref countLegendComponent);
                    if (detailItemCount > 0)
                    {
                        SetLegendDetailItem(view, detailItemSource.Count, row, detailItemNew, ref countDetailItem,
                            detailItemSupplementaryParameters);
                    }
                }
                else if (DynamicLegend.RasterData != null)
                {
                    ProceedRaster(view, row, length, arrayDirection, page.DynamicLegend.RowsBlock,
                        ref countLegendComponent);
                }
            }

            subTransaction.Commit();
            view.Document.Regenerate();

            // When a redundant annotation symbol was reported, elements beyond it along the array
            // direction are deleted after the last commit.
            if (redundantAS != null)
            {
                List<Element> elementsNew = page.DynamicLegend.RowsBlock.GetElements(DbDocument);
                DeleteRedundantElements(view, arrayDirection, elementsNew, ref redundantAS);
            }

            DynamicLegend.Pages.Add(page);

            //Save data in new view.
            var oDynamicLegend = new Serialization.DynamicLegend();
            // The new view's data points back to the source view by name and unique id.
            oDynamicLegend.PageData = new PageData(_view.Name, _view.UniqueId);
            oDynamicLegend.Serialize(view);

            return true;
        }

        /// <summary>
        /// Projects each element's bounding box onto a line through the origin along the array
        /// direction, then deletes text notes and annotation symbols against maxLength and detail
        /// curves against maxLengthLine.
        /// </summary>
        private void DeleteRedundantElements(View view, ArrayDirection arrayDirection, List<Element> elements, double maxLength, double maxLengthLine)
        {
            // With no direction vector nothing is projected or deleted.
            var arrayVectorOffset = GetArrayDirectionVector(arrayDirection);
            if (arrayVectorOffset != null)
            {
                List<ElementData> elementsData = new List<ElementData>();
                var persistentArrayDirection = LineUtils.NewLineUnbound(new XYZ(0, 0, 0), arrayVectorOffset);
                foreach (var item in elements)
                {
                    var bBoxXYZ = item.get_BoundingBox(view);
                    var point = ProjectionUtils.GetPointProjected(persistentArrayDirection, bBoxXYZ.Min);
                    elementsData.Add(new ElementData(point, item));
                    // Detail curves get two entries, for their box Min and Max, so both ends are
                    // tested.
                    if (item is DetailCurve)
                    {
                        var point2 = ProjectionUtils.GetPointProjected(persistentArrayDirection, bBoxXYZ.Max);
                        elementsData.Add(new ElementData(point2, item));
                    }
                }
                DeleteRedundantElementsByFirstElement(typeof(TextNote), elementsData, maxLength);
                DeleteRedundantElementsByFirstElement(typeof(AnnotationSymbol), elementsData, maxLength);
                DeleteRedundantDetailCurve(elementsData, maxLengthLine, persistentArrayDirection);
            }
        }

        /// <summary>
        /// Same projection as the overload above, but the limits are worked out from the reported
        /// redundant symbol and the selected row line.
        /// </summary>
        private void DeleteRedundantElements(View view, ArrayDirection arrayDirection, List<Element> elements, ref AnnotationSymbol redundantAS)
        {
            var arrayVectorOffset = GetArrayDirectionVector(arrayDirection);
            if (arrayVectorOffset != null)
            {
                var elementsData = new List<ElementData>();
                var persistentArrayDirection = BrinoNo.Geometry.LineUtils.NewLineUnbound(new XYZ(0, 0, 0), arrayVectorOffset);
                foreach (var item in elements)
                {
                    // An element whose box cannot be projected is logged and skipped instead of
                    // ending the loop.
                    try
                    {
                        var bBoxXYZ = item.get_BoundingBox(view);
                        var point = ProjectionUtils.GetPointProjected(persistentArrayDirection, bBoxXYZ.Min);
                        elementsData.Add(new ElementData(point, item));
                        if (item is DetailCurve)
                        {
                            var point2 = ProjectionUtils.GetPointProjected(persistentArrayDirection, bBoxXYZ.Max);
                            elementsData.Add(new ElementData(point2, item));
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("DeleteRedundantElements ==> " + ex.Message);
                    }
                }
                // The first annotation symbol's projected point is the zero point from which the
                // limit distance is measured.
                XYZ firstAnnotationSymbol = elementsData.Where(o => o.Element.GetType() == typeof(AnnotationSymbol))
                    .Select(o => o.Point).First();
                var zeroPoint = firstAnnotationSymbol;
                var bBoxXYZRedundant = redundantAS.get_BoundingBox(view);
                var pointRedundant = ProjectionUtils.GetPointProjected(persistentArrayDirection, bBoxXYZRedundant.Min);

                // The limits need the detail line selected for the rows; if that UID is not a
                // detail line, nothing is deleted.
                var detailLine = DbDocument.GetElement(DynamicLegend.Rows.SelectedUID) as DetailLine;
                if (detailLine != null)
                {
                    var element = detailLine.GetLocationCurveCurve();
                    var lengthMax = zeroPoint.DistanceTo(pointRedundant);
                    // Example: zero point at 0, redundant symbol at 10 and a line of length 4 give
                    // a limit of 8 for text notes and symbols and 12 for detail curves.
                    var lengthMaxIncLine = (lengthMax - (element.Length / 2.0));
                    DeleteRedundantElementsByFirstElement(typeof (TextNote), elementsData, lengthMaxIncLine);
                    DeleteRedundantElementsByFirstElement(typeof (AnnotationSymbol), elementsData, lengthMaxIncLine);
                    DeleteRedundantDetailCurve(elementsData, lengthMaxIncLine + element.Length, persistentArrayDirection);
                }
            }
        }
        #endregion Private methods.
    }
}
