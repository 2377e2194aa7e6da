using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Common.ValueProviders.Implementations.Elements
{
    /// <summary>
    /// The elements of the inner provider that are of type T; the others are dropped.
    /// </summary>
    public class ElementProviderWithCast<T> : IValueProvider<Document, List<T>> where T : Element
    {
        private IValueProvider<Document, List<Element>> _elementsProvider;

        public ElementProviderWithCast(IValueProvider<Document, List<Element>> elementsProvider)
        {
            _elementsProvider = elementsProvider;
        }

        public List<T> Provide(Document doc)
        {
            return (_elementsProvider.Provide(doc) ?? new List<Element>()).OfType<T>().ToList();
        }
    }
}
