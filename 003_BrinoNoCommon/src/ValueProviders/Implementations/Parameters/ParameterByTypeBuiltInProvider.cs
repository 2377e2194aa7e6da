/*
 * Looks up one built-in parameter on the element's type via RelatedElements.TypeOf. A null
 * element, an invalid type id or an id the document cannot resolve gives null.
 */
using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.ValueProviders.Implementations.Parameters
{
    /// <summary>
    /// The built-in parameter of the element's type.
    /// </summary>
    public class ParameterByTypeBuiltInProvider : IValueProvider<Element, Parameter>
    {
        private readonly BuiltInParameter _bip;

        public ParameterByTypeBuiltInProvider(BuiltInParameter bip)
        {
            _bip = bip;
        }

        public Parameter Provide(Element item)
        {
            return RelatedElements.TypeOf(item)?.get_Parameter(_bip);
        }
    }
}
