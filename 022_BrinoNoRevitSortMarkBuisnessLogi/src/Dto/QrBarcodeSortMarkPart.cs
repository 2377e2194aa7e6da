using System.Xml.Serialization;
using BrinoNo.CommonControls.DTO;

namespace BrinoNo.Revit.SortMark.Dto
{
    /// <summary>
    /// A stored part of the encoded text: the parameter it reads is kept by its Guid.
    /// </summary>
    public class QrBarcodeSortMarkPart : NumberingPart<string>
    {
        [XmlIgnore]
        public string Guid { get => Parameter; set => Parameter = value; }
    }
}
