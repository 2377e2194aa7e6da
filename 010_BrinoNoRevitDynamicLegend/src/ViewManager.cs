/*
 * Finds which of the given elements lie inside a rectangular region of a view. For each element it
 * draws a temporary detail line along the element's bounding-box diagonal. It then runs Revit's
 * bounding-box intersection filter over the view and maps the detail curves that match back to
 * their source elements. All of this happens inside a SubTransaction that is rolled back, so the
 * temporary lines never remain in the document. The private ViewManagerData holds the
 * line-to-element mapping, and lookups match on the line's UniqueId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrinoNo.Geometry;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.DynamicLegend
{
    public class ViewManager
    {
        private class ViewManagerData
        {
            public List<ViewManagerDataItem> Items;

            public ViewManagerData()
            {
                Items = new List<ViewManagerDataItem>();
            }

            public void AddItem(DetailCurve DetailCurve, Element Element)
            {
                Items.Add(new ViewManagerDataItem(DetailCurve, Element));
            }

            /// <summary>
            /// Uses a linear scan, and returns null for any detail curve that was not registered
            /// through AddItem.
            /// </summary>
            public Autodesk.Revit.DB.Element GetElement(Element eElement)
            {
                var uid = eElement.UniqueId;
                foreach (var item in Items)
                {
                    if (item.DetailCurve.UniqueId == uid) return item.Element;
                }
                return null;
            }
        }

        private class ViewManagerDataItem
        {
            public DetailCurve DetailCurve;
            public Element Element;

            public ViewManagerDataItem(DetailCurve DetailCurve, Element Element)
            {
                this.DetailCurve = DetailCurve;
                this.Element = Element;
            }
        }
        #region Static methods
        /// <summary>
        /// Returns the input elements whose proxy line intersects the outline from minPoint to
        /// maxPoint. Results follow the collector's order, not the input order. Returns null when
        /// the subtransaction cannot start or an outer step throws.
        /// </summary>
        public static List<Element> GetElements(View view, List<Element> elements, XYZ minPoint, XYZ maxPoint)
        {
            try
            {

                // Revit only allows a SubTransaction inside a transaction that is already open, so
                // the caller must have one running.
                using (SubTransaction subTransaction = new SubTransaction(view.Document))
                {
                    if (subTransaction.Start() != TransactionStatus.Started)
                    {
                        return null;
                    }
                    ViewManagerData oViewManagerData = new ViewManagerData();
                    // Every proxy line lies at the view origin's Z, which flattens the element's
                    // bounding box onto the view plane.
                    var z = view.Origin.Z;
                    foreach (var e in elements)
                    {
                        if (e != null)
                        {
                            try
                            {
                                // Detail curves already exist in the view, so each one maps to
                                // itself and needs no proxy line.
                                if (e is DetailCurve)
                                {
                                    oViewManagerData.AddItem(e as DetailCurve, e);
                                }
                                else
                                {
                                    // The line runs from the box's Min corner to its Max corner.
                                    // Its own bounding box therefore covers the element's X and Y
                                    // extent. An element that throws here, for example because it
                                    // has no bounding box in the view, is left out.
                                    var boundingBoxXYZ = e.get_BoundingBox(view);
                                    var move = LineUtils.NewLineBound(new XYZ(boundingBoxXYZ.Min.X, boundingBoxXYZ.Min.Y, z), new XYZ(boundingBoxXYZ.Max.X, boundingBoxXYZ.Max.Y, z));
                                    var detailCurve = view.Document.Create.NewDetailCurve(view, move);
                                    oViewManagerData.AddItem(detailCurve, e);
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                    // The collector only sees elements owned by or visible in this view, filtered
                    // to those whose bounding box meets the outline.
                    FilteredElementCollector elementsFElementCollector = new FilteredElementCollector(view.Document, view.Id);
                    Outline oOutline = new Outline(minPoint, maxPoint);
                    BoundingBoxIntersectsFilter oBoundingBoxIntersectsFilter = new BoundingBoxIntersectsFilter(oOutline);
                    var all = elementsFElementCollector.WherePasses(oBoundingBoxIntersectsFilter).ToList();
                    var lines = all.Where(el => el is DetailCurve);
                    List<Element> lElements = new List<Element>();
                    foreach (var item in lines)
                    {
                        // Detail curves that belong to the view itself, and not to the mapping,
                        // return null here and are skipped.
                        var e = oViewManagerData.GetElement(item);
                        if (e != null)
                        {
                            lElements.Add(e);
                        }
                    }
                    // The rollback removes every proxy line before the result is returned.
                    subTransaction.RollBack();
                    return lElements;
                }
            }
            catch
            {
                return null;
            }
        }
        #endregion Static methods
    }
}
