/*
 * Builds and tears down the Revit legend views for a dynamic legend. EmptyViews makes a run of
 * numbered copies of a legend view, with EmptyView stripping each copy down to a page template.
 * DeleteRows removes the generated page views, rows and raster output and puts the start block's
 * legend components back on their saved views. TransferLegendComponentParams copies a legend
 * component's view and length onto another component. The methods share DbDocument, DynamicLegend
 * and _view, and they change the document, so they run while _transaction is open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrinoNo.Geometry;
using BrinoNo.Global;
using BrinoNo.Revit.DynamicLegend.Serialization;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.UnitUtilities;
using ElementId = Autodesk.Revit.DB.ElementId;
using View = Autodesk.Revit.DB.View;

namespace BrinoNo.Revit.DynamicLegend
{
    public partial class Legend
    {
        private List<ElementInfoCS> _allElements = new List<ElementInfoCS>();
        private DataTable _allElementsDataTable = null;


        public enum DataExtractionType
        {
            Undefined=0,
            Full=1,
            Partial=2,
        };
        /// <summary>
        /// Defaults to Full; Undefined is the zero value an unset field would otherwise hold.
        /// </summary>
        public DataExtractionType DataExtraction = DataExtractionType.Full;

        /// <summary>
        /// Pairs a serialized legend definition with the Revit view it is drawn in.
        /// </summary>
        public class LegendViewData
        {
            public Serialization.DynamicLegend DynamicLegend;
            public View View;
            public LegendViewData()
            {
            }
            public LegendViewData(Serialization.DynamicLegend DynamicLegend, View View)
            {
                this.DynamicLegend = DynamicLegend;
                this.View = View;
            }
        }

        public enum LegendPagesDataExtractionType
        {
            Undefined=0,
            OnePage=1,
            RowsPerPage=2,
            ParameterList=3,
        };

        public class LegendPagesData
        {
            public List<LegendPageData> Pages;
        }
        public class LegendPageData
        {
            public List<DataGridViewRow> Rows;
        }

        /// <summary>
        /// Holds an element together with the placement point it is paired with.
        /// </summary>
        private class ElementData
        {
            public XYZ Point;
            public Element Element;
            public ElementData()
            {
            }
            public ElementData(XYZ Point, Element Element)
            {
                this.Point = Point;
                this.Element = Element;
            }
        }

        private Transaction _transaction = null;

        private HashSet<ElementInfoCS> _selectedElements = new HashSet<ElementInfoCS>();
        private List<Document> _allDocuments = null;
        private HashSet<Element> _legendBlockSelectedElements = null;
        private List<Element> _arrayedElements = null;
        /// <summary>
        /// The prefix length is cached once so formatted field names can be cut without measuring
        /// the prefix again.
        /// </summary>
        private int _formatedFieldPrefixLength = GlobalConstantsDL.FormatedFieldPrefix.Length;

        private bool _proceedCrashed = false;
        private bool _proceedEmptyElements = false;
        private Dictionary<Type, List<Element>> _elementTypesDictionary = new Dictionary<Type, List<Element>>();

        /// <summary>
        /// Fills views with count stripped copies of view, keyed 2 to count+1 and named after it.
        /// For example, count 2 on a view named "Legend" adds "Legend-2" under key 2 and "Legend-3"
        /// under key 3. Returns false when count is below 1, a name can't be freed, the first copy
        /// keeps nothing, or anything throws. Copies added before a failure stay in views.
        /// </summary>
        private bool EmptyViews(View view, int count, ref SortedDictionary<int, View> views)
        {
            try
            {
                if (count < 1) return false;
                var baseViewName = view.Name;
                var newViewName = baseViewName + "-2";
                // Only this first copy is made from the original view and then emptied; every
                // later page is a copy of the emptied one.
                var emptyView = ViewUtils.DuplicateWithDetailing(view);
                var delete = false;
                while (true)
                {
                    try
                    {
                        // Renaming throws when the name is already taken, for example by an
                        // earlier run.
                        emptyView.Name = newViewName;
                        break;
                    }
                    catch
                    {
                        // One retry only: the clash is resolved by deleting a legend view with
                        // that name, and a second failure gives up. If the clash isn't a legend
                        // view, nothing is deleted and the method returns false.
                        if (!delete)
                        {
                            delete = true;
                            DocumentRefreshUtils.RegenerateDocument(DbDocument);
                            var vw = CollectorUtils.GetView(DbDocument, newViewName, ViewType.Legend);
                            if (vw == null) return false;
                            DocumentUtils.DeleteElement(vw);
                            DocumentRefreshUtils.RegenerateDocument(DbDocument);
                            continue;
                        }

                        return false;
                    }
                }

                DocumentRefreshUtils.RegenerateDocument(DbDocument);
                // The copy has to be stripped before more copies are taken from it, so that the
                // later pages start empty too.
                if (!EmptyView(emptyView)) return false;
                // Keys start at 2, which leaves 1 for the original view. A key already in the
                // dictionary makes Add throw, so the method returns false.
                views.Add(2, emptyView);
                for (var i = 3; i <= count + 1; i++)
                {
                    var del = false;
                    newViewName = baseViewName + "-" + i;
                    var empty = ViewUtils.DuplicateWithDetailing(emptyView);
                    while (true)
                    {
                        try
                        {
                            empty.Name = newViewName;
                            break;
                        }
                        catch
                        {
                            if (!del)
                            {
                                del = true;
                                DocumentRefreshUtils.RegenerateDocument(DbDocument);
                                var vw = CollectorUtils.GetView(DbDocument, newViewName, ViewType.Legend);
                                if (vw == null) return false;
                                DocumentUtils.DeleteElement(vw);
                                DocumentRefreshUtils.RegenerateDocument(DbDocument);
                                continue;
                            }

                            return false;
                        }
                    }

                    // Same renaming with one retry as for the first copy, with its own flag, so
                    // each page name gets one chance to delete a clashing legend view.
                    views.Add(i, empty);
                }

                DocumentRefreshUtils.RegenerateDocument(DbDocument);
                return true;
            }
            catch (Exception)
            {
                return false;}
        }

        /// <summary>
        /// Strips a duplicated page view down to the template of a page: its first legend
        /// component, its first legend detail item and its dimensions stay, everything else drawn
        /// in the view is deleted. True when a legend component is left (or the legend places
        /// raster images instead).
        /// </summary>
        private bool EmptyView(View view)
        {
            try
            {
                bool legendComponentKept = false;
                bool detailItemKept = false;
                var redundant = new ElementSet();
                foreach (Element element in new FilteredElementCollector(DbDocument).OwnedByView(view.Id).ToElements())
                {
                    // An element with no category gets 0, which matches no built-in category, so
                    // it is deleted unless it is a dimension.
                    int categoryId = element.Category?.Id.IntegerValue ?? 0;
                    if (categoryId == (int)BuiltInCategory.OST_LegendComponents && !legendComponentKept)
                    {
                        legendComponentKept = true;
                        continue;
                    }
                    // Every dimension stays, not just the first.
                    if (element is Dimension)
                        continue;
                    if (categoryId == (int)BuiltInCategory.OST_DetailComponents && !detailItemKept && element is FamilyInstance instance
                        && StringUtils.CompareByLeft(instance.Symbol?.Family?.Name ?? string.Empty, _legendDetailItemName))
                    {
                        detailItemKept = true;
                        continue;
                    }
                    redundant.Insert(element);
                }
                // All deletions go through one call after the scan is finished.
                if (!redundant.IsEmpty)
                    DocumentUtils.DeleteElement(DbDocument, redundant);
                return legendComponentKept || DynamicLegend.RasterData != null;
            }
            catch (Exception)
            {
                return false;
            }
        }


        public void DeleteRows()
        {
            // Each generated page is its own view, found by its stored id; a view that no longer
            // exists is skipped.
            if (DynamicLegend.Pages != null && DynamicLegend.Pages.Count > 0)
            {
                foreach (var page in DynamicLegend.Pages)
                {
                    var pageView = CollectorUtils.GetElement(DbDocument, page.ViewUid) as View;
                    if (pageView != null) DocumentUtils.DeleteElement(pageView);
                }
            }

            // Removes the row and column block elements drawn in the document.
            DynamicLegend.DeleteElements(DbDocument, DynamicLegend.RowsBlock, DynamicLegend.ColumnsBlock);

            // In auto-update mode the row list is kept, so the legend can be rebuilt from the same
            // rows; otherwise it is cleared.
            if (!_autoUpdate)
            {
                DynamicLegend.Rows = new DynamicLegendSection { UIDs = new List<string>() };
            }
            DynamicLegend.RowsBlock = new DynamicLegendSection { UIDs = new List<string>() };

            // Clears the page list after its views were deleted, so a later DeleteRows finds no
            // pages to remove.
            DynamicLegend.Pages = null;
            SetTagsEmpty(DynamicLegend.ColumnsBlock);
            DynamicLegend.SetNull(_view);
            // Runs the raster step again with no data and zero counts so the legend's raster
            // output is reset too.
            if (DynamicLegend.RasterData != null)
            {
                var ir = 0;
                ProceedRaster(_view, null, 0, ArrayDirection.Rows, null, ref ir);
            }


            UnhideSectionElements(_view, DynamicLegend.StartBlock);

            // StartBlockViews hold, by position, the views the start block's legend components
            // showed. Each is written back to the component at the same index. An error for one
            // component, such as a list shorter than StartBlockViews, is ignored and the rest are
            // still restored.
            if (DynamicLegend.StartBlockViews != null)
            {
                var elements = DynamicLegend.GetLegendComponents(DynamicLegend.StartBlock);
                for (var i = 0; i < DynamicLegend.StartBlockViews.Count; i++)
                {
                    try
                    {
                        var f = ParameterUtilsAc.SetParameterValue(elements[i],
                            BuiltInParameter.LEGEND_COMPONENT_VIEW, DynamicLegend.StartBlockViews[i]);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // Regenerates and refreshes the active view so the deletions and restored views show
            // up, then forces a garbage collection.
            DocumentRefreshUtils.RegenerateWithRefreshActiveView(DbDocument);
            GC.Collect();
        }
        /// <summary>
        /// Makes to show the same view as from and, when from's length can be read, gives it the
        /// same length.
        /// </summary>
        private void TransferLegendComponentParams(Element from, Element to)
        {
            var x = GetLegendComponentView(from);
            // -1 is the fallback when the length parameter can't be read.
            var y = ParameterUtilsAc.GetParameterValueAsDouble(from, BuiltInParameter.LEGEND_COMPONENT_LENGTH, -1);
            var _f = SetLegendComponentView(to, x);
            // The length is written only when a real value was read, so to keeps its own length
            // otherwise.
            if (y!=-1)
            {
                ParameterUtilsAc.SetParameterValue(to, BuiltInParameter.LEGEND_COMPONENT_LENGTH, y);
            }
        }
    }
}
