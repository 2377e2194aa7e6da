using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// A custom join layout: the members placed where a frame ends or meets another frame.
    /// </summary>
    public class CustomConnectionBase
    {
        public CustomJoinDefinition Definition { get; set; } = new CustomJoinDefinition();
    }

    /// <summary>
    /// The named list of the layout's items, in the order they are placed.
    /// </summary>
    public class CustomJoinDefinition
    {
        public string ConfigurationName { get; set; }

        public List<CustomJoinItemWithType> Items { get; set; } = new List<CustomJoinItemWithType>();

        /// <summary>
        /// The members the layout places: the sum of the items' counts.
        /// </summary>
        public int GetTotalBeamCount()
        {
            return Items?.Sum(x => System.Math.Max(0, x.JoinItemDefinition?.Count ?? 0)) ?? 0;
        }
    }
}
