/*
 * Looks up one built-in parameter directly on the given element. A null element gives null instead
 * of throwing; otherwise the result is what get_Parameter returns for it.
 */
using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.ValueProviders.Implementations.Parameters
{
    /// <summary>
    /// The built-in parameter of the element itself.
    /// </summary>
    public class ParameterByBuiltInProvider : IValueProvider<Element, Parameter>
    {
        private readonly BuiltInParameter _bip;

        public ParameterByBuiltInProvider(BuiltInParameter bip)
        {
            _bip = bip;
        }

        public Parameter Provide(Element item)
        {
            return item?.get_Parameter(_bip);
        }
    }
}
