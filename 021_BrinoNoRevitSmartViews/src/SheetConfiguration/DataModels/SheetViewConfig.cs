using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.SmartViews.SheetConfiguration.DataModels
{
    /// <summary>
    /// A view of the document offered for the sheets, by unique id, and whether it is to be placed.
    /// </summary>
    public class SheetViewConfig
    {
        public string ViewUniqueId { get; set; }

        public string ViewName { get; set; }

        public bool IsChecked { get; set; }

        /// <summary>
        /// The view is in the document and not on a sheet yet.
        /// </summary>
        [XmlIgnore]
        public bool IsAvailable { get; set; }

        [XmlIgnore]
        public View ViewInProject { get; set; }
    }
}
