using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// The chosen entry of a template list: a tag type of a tagging detail, or a tagging
    /// configuration of a view.
    /// </summary>
    public class TaggingTemplate
    {
        public GuidAndName TaggingGUID { get; set; } = new GuidAndName("-1", string.Empty);

        [XmlIgnore]
        public List<GuidAndName> AllTemplates { get; set; } = new List<GuidAndName>();

        /// <summary>
        /// Ids differ between documents, so a chosen entry whose id is not in AllTemplates is
        /// looked up by name. The entry found becomes the chosen one; true when the id did not match.
        /// </summary>
        public bool SetAndCheckIfTagFamilyIdMismatchOnDocument()
        {
            var byId = AllTemplates?.FirstOrDefault(x => x.GUID == TaggingGUID?.GUID);
            if (byId != null)
            {
                TaggingGUID = byId;
                return false;
            }

            var byName = AllTemplates?.FirstOrDefault(x => x.Name == TaggingGUID?.Name);
            if (byName != null)
                TaggingGUID = byName;

            return true;
        }
    }
}
