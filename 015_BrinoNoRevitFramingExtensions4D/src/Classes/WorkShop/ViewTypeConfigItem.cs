using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The view family type a configured view is made with, by element id (-1 for the document's
    /// first type of the view's family).
    /// </summary>
    public class ViewTypeConfigItem
    {
        private Document _doc;

        public int RevitElementId { get; set; } = -1;

        [XmlIgnore]
        public List<ElementAndIdAndName> AllTemplates { get; set; } = new List<ElementAndIdAndName>();

        public void InitDocument(Document doc)
        {
            _doc = doc;
        }

        public Document GetDocument()
        {
            return _doc;
        }

        public void SetTemplates(List<ElementAndIdAndName> allTemplates, Document doc)
        {
            AllTemplates = allTemplates ?? new List<ElementAndIdAndName>();
            _doc = doc;
        }

        /// <summary>
        /// The chosen type when it is a type of the family in the document, else the first type of
        /// the family; null when the document has none.
        /// </summary>
        public ViewFamilyType GetViewFamilyType(Document doc, ViewFamily family)
        {
            var chosen = RevitElementId < 0 ? null : doc.GetElement(new ElementId(RevitElementId)) as ViewFamilyType;
            if (chosen != null && chosen.ViewFamily == family)
            {
                return chosen;
            }
            foreach (var type in new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)))
            {
                if (((ViewFamilyType)type).ViewFamily == family)
                {
                    return (ViewFamilyType)type;
                }
            }
            return null;
        }
    }
}
