using System.Collections.Generic;

namespace BrinoNo.Revit.Extentions.Common.Controls.DataSerializations
{
    /// <summary>
    /// The grouping fields chosen by the user, in order.
    /// </summary>
    public class ElementFilterSelected
    {
        public List<string> Fields = new List<string>();
    }
}
