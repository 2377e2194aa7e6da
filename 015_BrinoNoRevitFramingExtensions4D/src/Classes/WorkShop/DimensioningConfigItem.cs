using System.Collections.Generic;
using System.Xml.Serialization;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The dimensioning configuration a configured view is dimensioned by ("-1" for none).
    /// </summary>
    public class DimensioningConfigItem
    {
        public GuidAndName DimensioningGUID { get; set; } = new GuidAndName("-1", string.Empty);

        [XmlIgnore]
        public List<GuidAndName> AllTemplates { get; set; } = new List<GuidAndName>();

        /// <summary>
        /// Offers the configurations; a chosen one that is not among them is looked up by name.
        /// </summary>
        public void SetAllTemplates(List<GuidAndName> allTemplates)
        {
            AllTemplates = allTemplates ?? new List<GuidAndName>();
            var byId = AllTemplates.Find(x => x.GUID == DimensioningGUID?.GUID);
            var byName = byId ?? AllTemplates.Find(x => x.Name == DimensioningGUID?.Name);
            if (byName != null)
            {
                DimensioningGUID = byName;
            }
        }
    }
}
