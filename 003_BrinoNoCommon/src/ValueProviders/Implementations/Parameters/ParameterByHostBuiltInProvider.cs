/*
 * Looks up one built-in parameter on the host of a family instance via RelatedElements.HostOf.
 * Null elements, elements that are not family instances and instances without a host give null.
 */
using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.ValueProviders.Implementations.Parameters
{
    /// <summary>
    /// The built-in parameter of the element's host.
    /// </summary>
    public class ParameterByHostBuiltInProvider : IValueProvider<Element, Parameter>
    {
        private readonly BuiltInParameter _bip;

        public ParameterByHostBuiltInProvider(BuiltInParameter bip)
        {
            _bip = bip;
        }

        public Parameter Provide(Element item)
        {
            return RelatedElements.HostOf(item)?.get_Parameter(_bip);
        }
    }
}
