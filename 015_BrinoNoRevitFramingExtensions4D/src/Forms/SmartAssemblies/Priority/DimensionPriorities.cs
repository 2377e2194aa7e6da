using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    /// <summary>
    /// The order in which the kinds of items get their dimension lines, and how notes are placed.
    /// </summary>
    public class DimensionPriorities
    {
        public List<DimensionPriorityItem> Priority { get; set; } = Enum.GetValues(typeof(DimensionableItemType)).Cast<DimensionableItemType>()
            .Where(x => x != DimensionableItemType.Unknown).Select(x => new DimensionPriorityItem { Item = x }).ToList();

        public NotePositioningSettings NotePositioningSettings { get; set; } = new NotePositioningSettings();
    }
}
