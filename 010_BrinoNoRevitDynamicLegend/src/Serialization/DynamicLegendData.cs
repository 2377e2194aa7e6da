/*
 * Defines the stored data behind a legend. Page ties a page index and a view's name and UniqueId
 * to a DynamicLegend object. DynamicLegendSection keeps one selected UID and a list of element
 * UIDs without duplicates. The section resolves those UIDs to Revit elements through
 * CollectorUtils.GetElement, and it can delete from the document the elements that a parent
 * section does not also list. The parameterless constructor leaves UIDs null, and AddUid creates
 * the list on demand. The other methods iterate UIDs directly, so the list must exist before they
 * are called.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using Autodesk.Revit.DB;


namespace BrinoNo.Revit.DynamicLegend.Serialization
{
    /// <summary>
    /// DynamicLegend and Page
    /// </summary>
    public class Page
    {
        /// <summary>
        /// Index Page number
        /// </summary>
        public int PageNameIndex;
        /// <summary>
        /// Name of view of Page
        /// </summary>
        public string ViewName;
        /// <summary>
        /// UIdofView of Page
        /// </summary>
        public string ViewUid;
        public Serialization.DynamicLegend DynamicLegend;


        public Page()
        {
        }

    }
    /// <summary>
    /// DynamicLegend section/tab/slide in Form
    /// </summary>
    public class DynamicLegendSection
    {
        /// <summary>
        /// Single selection UID
        /// </summary>
        public string SelectedUID;
        /// <summary>
        /// Series of selection UID 
        /// </summary>
        public List<string> UIDs;


        public DynamicLegendSection()
        {
        }

        /// <summary>
        /// Passing false behaves like the parameterless constructor and leaves UIDs null until
        /// AddUid runs.
        /// </summary>
        public DynamicLegendSection(bool init)
        {
            if (init)
            {
                UIDs = new List<string>();
            }
        }

        public void AddUid(string uid)
        {
            if (UIDs == null)
            {
                UIDs = new List<string>();
            }

            // A linear Contains check keeps each UID at most once, so adding the same UID twice
            // leaves one entry.
            if (!UIDs.Contains(uid))
            {
                UIDs.Add(uid);
            }
        }

        /// <summary>
        /// Deletes only the owned elements whose UIDs are absent from parentSection.UIDs, so
        /// elements shared with the parent survive. UIDs and parentSection.UIDs must be non-null,
        /// because neither is checked here. With clear set, it also empties selectionSection.UIDs,
        /// which must then be non-null too.
        /// </summary>
        public void DeleteElements(Document document, DynamicLegendSection parentSection, DynamicLegendSection selectionSection, bool clear)
        {
            foreach (var sCurrentSelectionUid in UIDs)
            {
                if (!parentSection.UIDs.Contains(sCurrentSelectionUid))
                {
                    // A UID whose lookup or deletion fails is skipped silently, and the loop goes
                    // on to the next UID.
                    try
                    {
                        Element f = CollectorUtils.GetElement(document, sCurrentSelectionUid);
                        DocumentUtils.DeleteElement(document, f);
                    }
                    catch
                    {
                    }
                }
            }
            // Clearing runs after the loop because removing items from UIDs while the foreach is
            // iterating it would throw.
            if (clear)
            {
                selectionSection.UIDs.Clear();
                UIDs.Clear();
            }
        }
        /// <summary>
        /// Returns List of Element
        /// </summary>
        public List<Element> GetElements(Document document)
        {
            try
            {
                List<Element> elements = new List<Element>();
                foreach (string uid in UIDs)
                {
                    var element = CollectorUtils.GetElement(document, uid);
                    // UIDs that no longer resolve to an element are dropped, so the result can be
                    // shorter than UIDs.
                    if (element != null)
                    {
                        elements.Add(element);
                    }
                }

                return elements;
            }
            catch
            {
                // Any failure, including a null UIDs list, gives null rather than a partial list,
                // so callers must check for null as well as for empty.
                return null;
            }
        }

        /// <summary>
        /// Returns List of Element
        /// </summary>
        public List<Element> GetElementsAsElementSet(Document document)
        {
            // The body matches GetElements: it builds a List of the resolved elements and returns
            // null on any exception.
            try
            {
                List<Element> elements = new List<Element>();
                foreach (string uid in UIDs)
                {
                    var element = CollectorUtils.GetElement(document, uid);
                    if (element != null)
                    {
                        elements.Add(element);
                    }
                }

                return elements;
            }
            catch
            {
                return null;
            }
        }
    }
}
