/*
 * Holds the ordered sort-and-numbering items and can reorder them so that the
 * SortStrConnectionsByMark entry comes last, leaving the other entries in their order.
 */
using System.Collections.Generic;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    public class SortAndNumberingConfiguration
    {
        public List<MultiSelectSortNumberItemModel> Items { get; set; } = new List<MultiSelectSortNumberItemModel>();

        /// <summary>
        /// Move SortStrConnectionsByMark to the end of items list
        /// </summary>
        public void FixItemsSort()
        {
            if (Items != null)
            {
                // The null-conditional skips null entries, and FindIndex returns only the first
                // match, so a later duplicate stays in place.
                int index = Items.FindIndex(
                    x => x?.Item == SortAndNumberingType.SortStrConnectionsByMark);
                
                if (index != -1 && index != Items.Count - 1)
                {
                    // Move the item to the end
                    MultiSelectSortNumberItemModel itemToMove = Items[index];
                    // Removing then appending shifts later items up one, so [A, S, B] becomes [A,
                    // B, S].
                    Items.RemoveAt(index);
                    Items.Add(itemToMove);
                }
            }
        }
    }
}
