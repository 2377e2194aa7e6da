using System.Xml.Serialization;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig
{
    /// <summary>
    /// The chosen element of a list of the document's elements by unique id and name ("-1" for
    /// none, also when none is given), such as a title block or a viewport type.
    /// </summary>
    public class GuidAndNameElementSelector : TaggingTemplate
    {
        [XmlIgnore]
        public GuidAndName SelectedGUID
        {
            get => TaggingGUID;
            set => TaggingGUID = value ?? new GuidAndName("-1", string.Empty);
        }
    }
}
