using System.Collections.Generic;

using Autodesk.Revit.DB;

using BrinoNo.BimCore.Models.BimElement;

namespace BrinoNo.BimCore.Data
{
    /// <summary>
    /// What a manager starts with: the categories to show, the elements when they are already
    /// known, and the categories the user could have chosen from.
    /// </summary>
    public class ElementsAndCategories
    {
        public IEnumerable<BuiltInCategory> Categories { get; set; }

        public IEnumerable<IBimElement> Elements { get; set; }

        public IEnumerable<BuiltInCategory> AvailableCategories { get; set; }
    }
}
