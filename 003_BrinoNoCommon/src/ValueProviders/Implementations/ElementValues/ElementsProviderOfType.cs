/*
 * Returns, for a given Revit document, the elements that CollectorUtils.GetElementsOfCategoryClass
 * finds for a Type fixed at construction.
 */
using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementUtils;
using System;
using System.Collections.Generic;

namespace BrinoNo.Common.ValueProviders.Implementations.ElementValues
{
    public class ElementsProviderOfType : IValueProvider<Document, List<Element>>
    {
        private Type _type;

        public ElementsProviderOfType(Type type)
        {
            _type = type;
        }

        public List<Element> Provide(Document doc)
        {
            // Nothing is kept between calls; each Provide calls the helper again.
            return CollectorUtils.GetElementsOfCategoryClass(doc, _type);
        }
    }
}
