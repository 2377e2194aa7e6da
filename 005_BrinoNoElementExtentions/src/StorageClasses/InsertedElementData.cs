using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementExtentions.StorageClasses
{
    /// <summary>
    /// The elements an insert placed, each with the element it was placed for.
    /// </summary>
    public class InsertedElementData
    {
        public List<InsertedElementDataItem> Items { get; } = new List<InsertedElementDataItem>();

        public InsertedElementDataItem AddItem(Element relatedElement, Element insertedElement)
        {
            var item = new InsertedElementDataItem(relatedElement, insertedElement);
            Items.Add(item);
            return item;
        }
    }

    public class InsertedElementDataItem
    {
        public InsertedElementDataItem(Element relatedElement, Element insertedElement)
        {
            RelatedElement = relatedElement;
            InsertedElement = insertedElement;
        }

        public Element RelatedElement { get; }

        public Element InsertedElement { get; }

        /// <summary>
        /// The connectors a fitting was joined by.
        /// </summary>
        public List<Connector> Connectors { get; set; }
    }
}
