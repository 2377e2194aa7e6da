/*
 * Holds a list of BraceGroupItem entries, with shared settings and a boundary, and passes beam
 * queries and removals on to each item for a Revit Document. GetAllBeams and RemoveAllBeams walk
 * Items in order and catch any exception per item, so one failing item does not stop the others.
 * IsValid depends only on whether the boundary's elements are still present.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Extentions;
using BrinoNo.Utilities;
using System.Collections.Generic;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    public class BraceGroup
    {
        public List<BraceGroupItem> Items { get; set; } = new List<BraceGroupItem>();

        /// <summary>
        /// Leaves Settings and Boundary null, so IsValid returns false until a boundary is
        /// assigned.
        /// </summary>
        public BraceGroup() { }

        public BraceGroup(BraceGroupSettings settings, BraceGroupBoundary boundary)
        {
            this.Settings = settings;
            Boundary = boundary;
        }

        public BraceGroupSettings Settings { get; set; }

        public BraceGroupBoundary Boundary { get; set; }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            // Stays empty when Items is null or when every item throws.
            List<FamilyInstance> allele = new List<FamilyInstance>();
            try
            {
                if (Items != null)
                {
                    foreach (BraceGroupItem item in Items)
                    {
                        try
                        {
                            // A throwing item adds nothing, but beams already added by earlier
                            // items are kept.
                            allele.AddRange(item.GetAllBeams(doc));
                        }
                        catch 
                        {

                        }
                    }
                }
            }
            catch 
            {
                
            }
            return allele;
        }

        public void RemoveAllBeams(Document doc)
        {
            try
            {
                if (Items != null)
                {
                    foreach (BraceGroupItem item in Items)
                    {
                        try
                        {
                            // Failures are caught per item, so removal goes on with the next item
                            // and the caller cannot tell which items failed.
                            item.RemoveAllBeams(doc);
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {
                
            }
        }

        public bool IsValid(Document doc)
        {
            // A null Boundary gives false through the null-coalescing fallback.
            return Boundary?.IsBoundaryElementsPresent(doc) ?? false;
        }
    }

}
