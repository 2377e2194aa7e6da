using System;
using System.Collections.Generic;

namespace BrinoNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories
{
    /// <summary>
    /// The dimensions one configuration put in a view.
    /// </summary>
    public class DimensionGroupEntity
    {
        public Guid ID { get; set; }

        public string Name { get; set; }

        public List<int> DimensionIds { get; set; } = new List<int>();
    }
}
