/*
 * Places Revit linear dimensions along an ordered chain of elements, each carrying a short list of
 * point-and-reference entries, and decides for every pair of neighbours which entries to join
 * based on a per-category creation mode. InsertDimensionsForElements first prunes duplicate or
 * off-line entries with RemoveWrongCenterLines. It then walks the list, remembering the previous
 * element and its mode, and dispatches to helpers that pick one entry from each side. Every helper
 * ends in InsertDimensionBetweenPoints. That method and CreateNewLineResetNeededCoordinate both
 * ask ResetXorYorZ which world axis the active view looks along, so they know which coordinate of
 * the dimension line to replace. The form fields _uiApp, _startPoint, _endPoint,
 * _modifiedStartPoint, _modifiedEndPoint and checkBoxKilnoti are shared state read by these
 * methods.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Geometry.DataClasses;
namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm
    {
        /// <summary>
        /// Drops Z from both points and compares the rest with IsAlmostEqualTo's tolerance, so
        /// (1,2,0) and (1,2,7) count as equal.
        /// </summary>
        public static bool IsXAndYEqual(XYZ _startPoint, XYZ _endPoint)
        {
           XYZ _startPoint2d = new XYZ(_startPoint.X, _startPoint.Y, 0);
            XYZ _endPoint2d = new XYZ(_endPoint.X, _endPoint.Y, 0);
            if (_startPoint2d.IsAlmostEqualTo(_endPoint2d))
                
            {
                return true;
            }
            else return false;
        }
        
        /// <summary>
        /// Zeroes X and Z on both points so only Y is compared; for example (4,2,0) and (9,2,3)
        /// count as equal.
        /// </summary>
        public static bool IsYEqual(XYZ _startPoint, XYZ _endPoint)
        {
            XYZ _startPointY = new XYZ(0, _startPoint.Y,0);
            XYZ _endPointY = new XYZ(0, _endPoint.Y,0);
            if (_startPointY.IsAlmostEqualTo(_endPointY))
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Compares only X; InsertDimensionBetweenPoints uses this on _startPoint and _endPoint to
        /// decide whether to keep Z in side views.
        /// </summary>
        public static bool IsXEqual(XYZ _startPoint, XYZ _endPoint)
        {
            XYZ _startPointY = new XYZ(_startPoint.X, 0,0);
            XYZ _endPointY = new XYZ(_endPoint.X,0,0);
            if (_startPointY.IsAlmostEqualTo(_endPointY))
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Compares only Z by zeroing X and Y on both points; (1,1,5) and (8,3,5) count as equal.
        /// </summary>
        public static bool IsZEqual(XYZ _startPoint, XYZ _endPoint)
        {
            XYZ _startPointY= new XYZ(0,0,_startPoint.Z);
            XYZ _endPointY = new XYZ(0,0,_endPoint.Z);
            if (_startPointY.IsAlmostEqualTo(_endPointY))
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Builds a line between the two modified points and replaces the coordinate along the
        /// view's axis with the one from locLinePoint1, so the line lies at that element's depth.
        /// </summary>
        private Line CreateNewLineResetNeededCoordinate(XYZ _modifiedStartPoint, XYZ _modifiedEndPoint, XYZ locLinePoint1)
        {
           
            var resetX = false;
            var resetY = false;
            var resetZ = false;
            // The flags start false because ResetXorYorZ only ever sets them true. At most one can
            // come back true, since a view direction cannot match two different axes.
            ResetXorYorZ(ref resetX, ref resetY, ref resetZ);
            // A view looking along ±Z takes Z from locLinePoint1. For example, points (1,2,0) and
            // (5,2,0) with locLinePoint1.Z = 3 give the line (1,2,3)–(5,2,3).
            if (resetZ)
            {
              return LineUtils.NewLineBound (
                    new XYZ(_modifiedStartPoint.X, _modifiedStartPoint.Y, locLinePoint1.Z),
                    new XYZ(_modifiedEndPoint.X, _modifiedEndPoint.Y, locLinePoint1.Z));
            }
            else if (resetY)
            {
                // A view looking along ±Y takes Y from locLinePoint1, and each end keeps its own X
                // and Z.
                return LineUtils.NewLineBound(
                    new XYZ(_modifiedStartPoint.X, locLinePoint1.Y, _modifiedStartPoint.Z),
                    new XYZ(_modifiedEndPoint.X, locLinePoint1.Y, _modifiedEndPoint.Z)
                );
            }
            else if (resetX)
            {
                // X comes from locLinePoint1; each end keeps its own Y and Z.
                return LineUtils.NewLineBound(
                    new XYZ(locLinePoint1.X, _modifiedStartPoint.Y, _modifiedStartPoint.Z),
                    new XYZ(locLinePoint1.X, _modifiedEndPoint.Y, _modifiedEndPoint.Z)
                );
            }
            else if (!resetX && !resetY && !resetZ)
            {
                // When no axis matched, as in a tilted 3D view, the code falls back to the same Z
                // replacement as the ±Z case.
                return LineUtils.NewLineBound(
                    new XYZ(_modifiedStartPoint.X, _modifiedStartPoint.Y, locLinePoint1.Z),
                    new XYZ(_modifiedEndPoint.X, _modifiedEndPoint.Y, locLinePoint1.Z));
            }
            else return null;
        }

        /// <summary>
        /// Sets center-line entries in pr through GetCenterLines only for walls. Non-wall elements,
        /// and walls whose structural usage is NonBearing, leave pr as it was.
        /// </summary>
        private void GetWallCenterLine(Element el, Line myLine, ref PointAndReference pr)
        {
            if (el is Wall)
            {
                var wall = (Wall)el;
                var curve = wall.StructuralUsage;

                if(curve != Autodesk.Revit.DB.Structure.StructuralWallUsage.NonBearing) 
                { 
                GetCenterLines(el, myLine, ref pr);
                }
            }
        }

        /// <summary>
        /// Returns the subset of foundElements that the collector finds in the view, keeping their
        /// original order.
        /// </summary>
        private List<Element> IsElementVisibleInView(Document doc, View view, IList<Element> foundElements)
        {
            // Passing view.Id limits the collector to elements visible in that view. Element types
            // and view-specific elements are excluded.
            var elements = new FilteredElementCollector(doc, view.Id)
                .WhereElementIsNotElementType()
                .WhereElementIsViewIndependent()
                .ToElements();
            var founds = new List<Element>();
            foreach (var element in foundElements)
            {
                // Detail lines are view-specific, so the collector above never returns them. They
                // are therefore let through by type instead. Each element is checked with Any
                // against the whole collected set.
                if (elements.Any(x => x.Id == element.Id)||element is DetailLine)
                {
                    founds.Add(element);
                }
            }

            return founds;
        }

        /// <summary>
        /// Draws the chain of dimensions. Each element's mode comes from dimInfo by its category,
        /// and it is linked to the element before it according to both modes.
        /// </summary>
        private void InsertDimensionsForElements(List<DimensionedElement> sortedDimensionElements,
            Dictionary<ElementId, DimensionCreationMode> dimInfo)
        {
            // Any exception ends the remaining walk silently. Dimensions already created stay in
            // the document.
            try
            {
                
                RemoveElementsNotSuitableForLinearDimension(ref sortedDimensionElements);
                RemoveWrongCenterLines(ref sortedDimensionElements);
                // previousDimensionedElement and previousMode carry the link target from one loop
                // pass to the next.
                DimensionedElement previousDimensionedElement = null;
                DimensionCreationMode previousMode = DimensionCreationMode.None;

                foreach (var dimElement in sortedDimensionElements)
                {
                    var dimCreationMode = getDimensionMode(dimInfo, dimElement.CategoryId);
                    // The first element has no neighbour yet. It only gets its own dimension in
                    // FaceToFace and OnlyOnElements modes, and then becomes the anchor for the
                    // next element.
                    if (previousDimensionedElement == null)
                    {
                        previousDimensionedElement = dimElement;
                        previousMode = getDimensionMode(dimInfo, dimElement.CategoryId);
                        switch (dimCreationMode)
                        {
                            case DimensionCreationMode.FaceToFace:
                                {
                                    InsertDimensionOnElement(dimElement);
                                }
                                break;
                            case DimensionCreationMode.OnlyOnElements:
                                {
                                    InsertDimensionOnElement(dimElement);
                                }
                                break;
                            // A first element in CenterLine mode draws nothing here. Its entries
                            // are only used once the next element links back to it.
                            case DimensionCreationMode.CenterLine:
                                {
                                    break;
                                }
                        }

                        continue;
                    }

                    // A mode with no case below, such as None, leaves previousDimensionedElement
                    // unchanged. The next element then links past the skipped one.
                    switch (dimCreationMode)
                    {
                        case DimensionCreationMode.FaceToFace:
                            {
                                // After a center-line element, a FaceToFace element dimensions to
                                // that center line instead of getting its own face-to-face
                                // dimension.
                                if (previousMode == DimensionCreationMode.CenterLine)
                                {
                                    InsertDimensionToPreviousCenterLine(previousDimensionedElement, dimElement);
                                }
                                else
                                {
                                    InsertDimensionOnElement(dimElement);
                                    InsertDimensionToPreviousElement(previousDimensionedElement, dimElement);
                                }

                                previousDimensionedElement = dimElement;
                                previousMode = DimensionCreationMode.FaceToFace;
                                break;
                            }
                        case DimensionCreationMode.BetweenElements:
                            {
                                if (previousMode == DimensionCreationMode.CenterLine)
                                {
                                    InsertDimensionToPreviousCenterLine(previousDimensionedElement, dimElement);
                                }
                                else
                                {
                                    // The same-category and different-category branches both join
                                    // the previous element's last entry to this element's first
                                    // entry.
                                    if (previousDimensionedElement.CategoryId == dimElement.CategoryId)
                                    {
                                        InsertDimensionBetweenTwoCategoryElements(previousDimensionedElement, dimElement);
                                    }
                                    else
                                    {
                                        InsertDimensionToPreviousElement(previousDimensionedElement, dimElement);
                                    }
                                }

                                previousDimensionedElement = dimElement;
                                previousMode = DimensionCreationMode.BetweenElements;
                                break;
                            }
                        // OnlyOnElements never links back to the previous element, but still
                        // becomes the anchor for the next one.
                        case DimensionCreationMode.OnlyOnElements:

                            InsertDimensionOnElement(dimElement);
                            previousDimensionedElement = dimElement;
                            previousMode = DimensionCreationMode.OnlyOnElements;
                            break;

                        case DimensionCreationMode.OnlyAutoDimension:
                            {
                                if (previousMode == DimensionCreationMode.CenterLine)
                                {
                                    InsertDimensionToPreviousCenterLine(previousDimensionedElement, dimElement);
                                }
                                else
                                {
                                    // In OnlyAutoDimension, neighbours of the same category get no
                                    // dimension between them. Only a change of category produces a
                                    // link.
                                    if (previousDimensionedElement.CategoryId != dimElement.CategoryId)
                                    {
                                        InsertDimensionToPreviousElement(previousDimensionedElement, dimElement);
                                    }
                                }

                                previousDimensionedElement = dimElement;
                                previousMode = DimensionCreationMode.OnlyAutoDimension;
                                break;
                            }

                        case DimensionCreationMode.CenterLine:
                            {
                                // Two consecutive center-line elements are joined center to
                                // center. A center line that follows any other mode is joined to
                                // that element's last entry.
                                if (previousMode == dimCreationMode)
                                {
                                    InsertDimensionBetweenCenterLines(previousDimensionedElement, dimElement);
                                }
                                else
                                {
                                    InsertDimensionFormCenterLineToPreviousElement(previousDimensionedElement, dimElement);
                                }

                                previousDimensionedElement = dimElement;
                                previousMode = DimensionCreationMode.CenterLine;
                                break;
                            }
                    }
                }
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Cleans the entries of elements that have exactly three entries, in two steps. First it
        /// drops entries not lying on the picked line. Then, where two entries share a point, it
        /// drops the one whose geometry is a Line.
        /// </summary>
        private void RemoveWrongCenterLines(ref List<DimensionedElement> sortedDimensionElements)
        {
            // An exception here skips the final reassignment. Removals already made on an
            // element's entries remain.
            try
            {
                var modifiedDimElement = new List<DimensionedElement>();
                foreach (var sortedDimensionElement in sortedDimensionElements)
                {
                    // Elements with any other entry count pass through untouched.
                    if (sortedDimensionElement.PointAndReference.Count == 3)
                    {
                        var p0 = sortedDimensionElement.PointAndReference[0].Point;
                        var p1 = sortedDimensionElement.PointAndReference[1].Point;
                        var p2 = sortedDimensionElement.PointAndReference[2].Point;

                        var r0= sortedDimensionElement.PointAndReference[0].ReferenceAPI;
                        var r1 = sortedDimensionElement.PointAndReference[1].ReferenceAPI;
                        var r2 = sortedDimensionElement.PointAndReference[2].ReferenceAPI;

                        var e1 = sortedDimensionElement.PointAndReference[1];
                        var e2 = sortedDimensionElement.PointAndReference[2];

                        // Elements of the category with id -2009000, or any element when
                        // checkBoxKilnoti is checked, skip the on-line filter.
                        if (sortedDimensionElement.CategoryId.IntegerValue != -2009000)
                        {

                            if (!checkBoxKilnoti.Checked)
                            {
                                // The test line runs between _modifiedStartPoint and
                                // _modifiedEndPoint, so entries beyond its ends also count as off
                                // the line.
                                var myrLine = LineUtils.NewLineBound(_modifiedStartPoint, _modifiedEndPoint);
                                if (!IsPointOnLine(p0, myrLine))
                                {
                                    // Removing by value shifts later items down. The removals
                                    // below use the entries read before any removal, so they
                                    // still target the original slots.
                                    sortedDimensionElement.PointAndReference.Remove(sortedDimensionElement.PointAndReference[0]);
                                }

                                if (!IsPointOnLine(p1, myrLine))
                                {
                                    sortedDimensionElement.PointAndReference.Remove(e1);
                                }

                                if (!IsPointOnLine(p2, myrLine))
                                {
                                    sortedDimensionElement.PointAndReference.Remove(e2);
                                }
                            }
                        }
                        // Removals here go by the entry's current position, while p0–p2 and r0–r2
                        // hold the values read before any removal.
                        if (p0.IsAlmostEqualTo(p1))
                        {
                            // Of two coinciding entries, the one whose referenced geometry is a
                            // Line is removed. Entry 0 is checked first, and if neither is a Line
                            // both stay.
                            var item = GetGeometryObjectFromReference(r0, _uiApp);
                            if (item is Line)
                            {
                                sortedDimensionElement.PointAndReference.Remove(sortedDimensionElement.PointAndReference[0]);
                            }
                            else
                            {
                                var item2 = GetGeometryObjectFromReference(r1, _uiApp);
                                if (item2 is Line)
                                {
                                    sortedDimensionElement.PointAndReference.Remove(sortedDimensionElement.PointAndReference[1]);
                                }
                            }
                        }
                        // The same rule applies to entries 0 and 2.
                        if (p0.IsAlmostEqualTo(p2))
                        {
                            var item = GetGeometryObjectFromReference(r0, _uiApp);
                            if (item is Line)
                            {
                                sortedDimensionElement.PointAndReference.Remove(sortedDimensionElement.PointAndReference[0]);
                            }
                            else
                            {
                                var item2 = GetGeometryObjectFromReference(r2, _uiApp);
                                if (item2 is Line)
                                {
                                    sortedDimensionElement.PointAndReference.Remove(sortedDimensionElement.PointAndReference[2]);
                                }
                            }
                        }
                        // The same rule applies to entries 1 and 2. If all three points coincide,
                        // several of these checks can fire in turn.
                        if (p1.IsAlmostEqualTo(p2))
                        {
                            var item = GetGeometryObjectFromReference(r1, _uiApp);
                            if (item is Line)
                            {
                                sortedDimensionElement.PointAndReference.Remove(sortedDimensionElement.PointAndReference[1]);
                            }
                            else
                            {
                                var item2 = GetGeometryObjectFromReference(r2, _uiApp);
                                if (item2 is Line)
                                {
                                    sortedDimensionElement.PointAndReference.Remove(sortedDimensionElement.PointAndReference[2]);
                                }
                            }
                        }
                    }

                    // Every element is kept in its original order. Only its entries may have been
                    // trimmed.
                    modifiedDimElement.Add(sortedDimensionElement);
                }

                sortedDimensionElements = modifiedDimElement;
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Projects the point onto the bounded line and accepts it within 0.0001. For example, on
        /// (0,0,0)–(10,0,0), the point (5,0.00005,0) is on the line, while (12,0,0) projects to
        /// (10,0,0) at distance 2 and is not.
        /// </summary>
        private bool IsPointOnLine(XYZ p0, Line myLine)
        {
            var result = myLine.Project(p0);

            if (Math.Abs(result.XYZPoint.DistanceTo(p0)) < 0.0001)
            {
                return true;
            }
            else return false;
        }

        private void RemoveElementsNotSuitableForLinearDimension(ref List<DimensionedElement> sortedDimensionElements)
        {
        }

        /// <summary>
        /// Joins a center-line element to the element that follows it, always using the current
        /// element's first entry. From the previous element it uses its single entry, its middle
        /// entry of three, or its last entry of two. Other counts draw nothing.
        /// </summary>
        private void InsertDimensionToPreviousCenterLine(
            DimensionedElement previousElement,
            DimensionedElement dimElement)
        {
            if (previousElement.PointAndReference.Count == 1)
            {
                InsertDimensionBetweenPoints(previousElement.PointAndReference[0].Point,
                    dimElement.PointAndReference.First().Point,
                    previousElement.PointAndReference[0].ReferenceAPI,
                    dimElement.PointAndReference.First().ReferenceAPI);
            }
            else if (previousElement.PointAndReference.Count == 3)
            {
                InsertDimensionBetweenPoints(previousElement.PointAndReference[1].Point,
                    dimElement.PointAndReference.First().Point,
                    previousElement.PointAndReference[1].ReferenceAPI,
                    dimElement.PointAndReference.First().ReferenceAPI);
            }
            else if (previousElement.PointAndReference.Count == 2)
            {
                // With two entries on the previous side, the dimension is drawn only when the
                // current element has one to three entries. All three branches pair the same
                // entries.
                if (dimElement.PointAndReference.Count == 1)
                {
                    InsertDimensionBetweenPoints(previousElement.PointAndReference.Last().Point,
                        dimElement.PointAndReference.First().Point,
                        previousElement.PointAndReference.Last().ReferenceAPI,
                        dimElement.PointAndReference.First().ReferenceAPI);
                }

                if (dimElement.PointAndReference.Count == 2)
                {
                    InsertDimensionBetweenPoints(previousElement.PointAndReference.Last().Point,
                        dimElement.PointAndReference.First().Point,
                        previousElement.PointAndReference.Last().ReferenceAPI,
                        dimElement.PointAndReference.First().ReferenceAPI);
                }

                if (dimElement.PointAndReference.Count == 3)
                {
                    InsertDimensionBetweenPoints(previousElement.PointAndReference.Last().Point,
                        dimElement.PointAndReference.First().Point,
                        previousElement.PointAndReference.Last().ReferenceAPI,
                        dimElement.PointAndReference.First().ReferenceAPI);
                }
            }
        }

        /// <summary>
        /// Joins the previous element's last entry to a center-line element. From the current
        /// element it uses its single entry, its middle entry of three, or its first entry of two.
        /// Other counts draw nothing.
        /// </summary>
        private void InsertDimensionFormCenterLineToPreviousElement(
            DimensionedElement previousElement,
            DimensionedElement dimElement)
        {
            if (dimElement.PointAndReference.Count == 1)
            {
                InsertDimensionBetweenPoints(previousElement.PointAndReference.Last().Point,
                    dimElement.PointAndReference[0].Point,
                    previousElement.PointAndReference.Last().ReferenceAPI,
                    dimElement.PointAndReference[0].ReferenceAPI);
            }
            else if (dimElement.PointAndReference.Count == 3)
            {
                InsertDimensionBetweenPoints(previousElement.PointAndReference.Last().Point,
                    dimElement.PointAndReference[1].Point,
                    previousElement.PointAndReference.Last().ReferenceAPI,
                    dimElement.PointAndReference[1].ReferenceAPI);
            }
            else if (dimElement.PointAndReference.Count == 2)
            {
                InsertDimensionBetweenPoints(previousElement.PointAndReference.Last().Point,
                    dimElement.PointAndReference.First().Point,
                    previousElement.PointAndReference.Last().ReferenceAPI,
                    dimElement.PointAndReference.First().ReferenceAPI);
            }
        }

        /// <summary>
        /// Joins two center-line elements center to center. Each side uses its single entry or its
        /// middle entry of three, and a two-entry current element uses its first entry.
        /// </summary>
        private void InsertDimensionBetweenCenterLines(
            DimensionedElement previousElement,
            DimensionedElement dimElement)
        {
            if (previousElement.PointAndReference.Count == 1)
            {
                if (dimElement.PointAndReference.Count == 3)
                {
                    InsertDimensionBetweenPoints(previousElement.PointAndReference[0].Point,
                        dimElement.PointAndReference[1].Point,
                        previousElement.PointAndReference[0].ReferenceAPI,
                        dimElement.PointAndReference[1].ReferenceAPI);
                }
                else if (dimElement.PointAndReference.Count == 1)
                {
                    InsertDimensionBetweenPoints(previousElement.PointAndReference[0].Point,
                        dimElement.PointAndReference[0].Point,
                        previousElement.PointAndReference[0].ReferenceAPI,
                        dimElement.PointAndReference[0].ReferenceAPI);
                }
                else if (dimElement.PointAndReference.Count == 2)
                {
                    InsertDimensionBetweenPoints(previousElement.PointAndReference[0].Point,
                        dimElement.PointAndReference.First().Point,
                        previousElement.PointAndReference[0].ReferenceAPI,
                        dimElement.PointAndReference.First().ReferenceAPI);
                }
            }
            else if (previousElement.PointAndReference.Count == 3)
            {
                if (dimElement.PointAndReference.Count == 3)
                {
                    InsertDimensionBetweenPoints(previousElement.PointAndReference[1].Point,
                        dimElement.PointAndReference[1].Point,
                        previousElement.PointAndReference[1].ReferenceAPI,
                        dimElement.PointAndReference[1].ReferenceAPI);
                }
                else if (dimElement.PointAndReference.Count == 1)
                {
                    InsertDimensionBetweenPoints(previousElement.PointAndReference[1].Point,
                        dimElement.PointAndReference[0].Point,
                        previousElement.PointAndReference[1].ReferenceAPI,
                        dimElement.PointAndReference[0].ReferenceAPI);
                }
                else if (dimElement.PointAndReference.Count == 2)
                {
                    InsertDimensionBetweenPoints(previousElement.PointAndReference[1].Point,
                        dimElement.PointAndReference[0].Point,
                        previousElement.PointAndReference[1].ReferenceAPI,
                        dimElement.PointAndReference[0].ReferenceAPI);
                }
            }
            else if (previousElement.PointAndReference.Count == 2)
            {
                // A two-entry previous element has no middle entry, so its last entry is used
                // through the general center-line helper.
                InsertDimensionFormCenterLineToPreviousElement(previousElement, dimElement);
            }
        }

        /// <summary>
        /// Joins the previous element's last entry to the current element's second entry when the
        /// current element has at least two entries, and to its first entry otherwise.
        /// </summary>
        private void TestBEAMCenter(DimensionedElement previousElement, DimensionedElement dimElement)
        {
            if (dimElement.PointAndReference.Count >= 2)
            {
                InsertDimensionBetweenPoints(previousElement.PointAndReference.Last().Point,
                    dimElement.PointAndReference[1].Point,
                    previousElement.PointAndReference.Last().ReferenceAPI,
                    dimElement.PointAndReference[1].ReferenceAPI);
            }
            else
            {
                InsertDimensionBetweenPoints(previousElement.PointAndReference.Last().Point,
                    dimElement.PointAndReference.First().Point,
                    previousElement.PointAndReference.Last().ReferenceAPI,
                    dimElement.PointAndReference.First().ReferenceAPI);
            }
        }

        /// <summary>
        /// Joins the second entries of both elements, so each must have at least two entries.
        /// </summary>
        private void TestPOINTCenter(DimensionedElement previousElement, DimensionedElement dimElement)
        {
            InsertDimensionBetweenPoints(previousElement.PointAndReference[1].Point,
                dimElement.PointAndReference[1].Point,
                previousElement.PointAndReference[1].ReferenceAPI,
                dimElement.PointAndReference[1].ReferenceAPI);
        }

        /// <summary>
        /// Joins the facing sides: the previous element's last entry and this element's first
        /// entry.
        /// </summary>
        private void InsertDimensionBetweenTwoCategoryElements(DimensionedElement previousElement,
            DimensionedElement dimElement)
        {
            InsertDimensionBetweenPoints(previousElement.PointAndReference.Last().Point,
                dimElement.PointAndReference.First().Point,
                previousElement.PointAndReference.Last().ReferenceAPI,
                dimElement.PointAndReference.First().ReferenceAPI);
        }


        /// <summary>
        /// Uses the same entry choice as InsertDimensionBetweenTwoCategoryElements: the previous
        /// element's last entry and this element's first entry.
        /// </summary>
        private void InsertDimensionToPreviousElement(DimensionedElement previousElement,
            DimensionedElement dimElement)
        {
            InsertDimensionBetweenPoints(previousElement.PointAndReference.Last().Point,
                dimElement.PointAndReference.First().Point,
                previousElement.PointAndReference.Last().ReferenceAPI,
                dimElement.PointAndReference.First().ReferenceAPI);
        }

        /// <summary>
        /// Creates one dimension between two references in the active view. The dimension line runs
        /// from p1 to p2 with the coordinate along the view axis flattened. Revit only accepts
        /// NewDimension inside an open transaction, so callers must supply one.
        /// </summary>
        private void InsertDimensionBetweenPoints(XYZ p1, XYZ p2, Reference r1, Reference r2)
        {
            // Failures are swallowed here, so one bad pair does not stop
            // InsertDimensionsForElements from continuing.
            try
            {
                var doc = _uiApp.ActiveUIDocument.Document;
                var ra = new ReferenceArray();
                ra.Append(r1);
                ra.Append(r2);

                var mystartPoint1 = p1;
                var myendPoint1 = p2;

                var resetX = false;
                var resetY = false;
                var resetZ = false;
                ResetXorYorZ(ref resetX, ref resetY, ref resetZ);
                // In a view along ±Z the line is moved to Z = 0. For example, p1 = (2,3,5) and p2
                // = (6,3,9) give (2,3,0)–(6,3,0).
                if (resetZ)
                {
                    mystartPoint1 = new XYZ(p1.X, p1.Y, 0);
                    myendPoint1 = new XYZ(p2.X, p2.Y, 0);
                }
                // In a view along ±Y, Y is set to 0. Z is kept when checkBoxKilnoti is unchecked
                // or when _startPoint and _endPoint share X, and is otherwise also set to 0.
                if (resetY)
                {
                    mystartPoint1 = new XYZ(p1.X, 0, 0);
                    myendPoint1 = new XYZ(p2.X, 0, 0);
                    if (!checkBoxKilnoti.Checked)
                    {
                        mystartPoint1 = new XYZ(p1.X, 0, p1.Z);
                        myendPoint1= new XYZ(p2.X, 0, p2.Z);
                    }
                    else if
                            (IsXEqual(_startPoint, _endPoint))
                    {
                        mystartPoint1 = new XYZ(p1.X, 0, p1.Z);
                        myendPoint1 = new XYZ(p2.X, 0, p2.Z);
                    }
                }
                // In a view along ±X, X is set to 0 and Y and Z are kept.
                if (resetX)
                {
                    mystartPoint1 = new XYZ(0, p1.Y, p1.Z);
                    myendPoint1 = new XYZ(0, p2.Y, p2.Z);
                }
                // With no axis-aligned view direction, the code flattens Z as in the ±Z case.
                if (!resetX && !resetY && !resetZ)
                {
                    mystartPoint1 = new XYZ(p1.X, p1.Y, 0);
                    myendPoint1 = new XYZ(p2.X, p2.Y, 0);
                }

                // Points that coincide after flattening cannot form a line, so no dimension is
                // made. For example, (2,3,5) and (2,3,9) in a ±Z view both become (2,3,0).
                if (!mystartPoint1.IsAlmostEqualTo(myendPoint1))
                {
                    var curve = LineUtils.NewLineBound(mystartPoint1, myendPoint1);
                    var dn = doc.Create.NewDimension(doc.ActiveView, curve, ra);
                    SetConiniousLineStyle(dn);
                    // After the line style is set, the new dimension is moved by a zero vector.
                    TransformationUtils.MoveElement(dn, XYZ.Zero, false);
                }
            }
            catch (Exception)
            {

            }
         }

        /// <summary>
        /// Sets the flag for the axis the active view's direction matches, positive or negative.
        /// For example, a view direction of (0,0,1) sets resetZ. Flags are only ever set true, so
        /// callers must start them false.
        /// </summary>
        private void ResetXorYorZ(ref bool resetX, ref bool resetY, ref bool resetZ)
        {
            
            var view = _uiApp.ActiveUIDocument.Document.ActiveView;

            bool resetY1 = view.ViewDirection.Subtract(new XYZ(0.0, 1.0, 0.0)).IsZeroLength();
            bool resetY2 = view.ViewDirection.Subtract(new XYZ(0.0, -1.0, 0.0)).IsZeroLength();
            // The non-short-circuit | evaluates both comparisons. Either match sets resetY.
            if (resetY1 | resetY2)
            {
                resetY = true;
            }

            bool resetX1 = view.ViewDirection.Subtract(new XYZ(1.0, 0.0, 0.0)).IsZeroLength();
            bool resetX2 = view.ViewDirection.Subtract(new XYZ(-1.0, 0.0, 0.0)).IsZeroLength();
            if (resetX1 | resetX2)
            {
                resetX= true;
            }

            bool resetZ1 = view.ViewDirection.Subtract(new XYZ(0.0, 0.0, 1.0)).IsZeroLength();
            bool resetZ2 = view.ViewDirection.Subtract(new XYZ(0.0, 0.0, -1.0)).IsZeroLength();
            if (resetZ1 | resetZ2)
            {
                resetZ = true;
            }
        }
    }
}
