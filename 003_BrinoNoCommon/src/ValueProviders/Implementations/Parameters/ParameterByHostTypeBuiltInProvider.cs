/*
 * Reads a built-in parameter from the type of a family instance's host; a non-instance, an
 * unhosted instance or a host without a type gives null.
 */
using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.ValueProviders.Implementations.Parameters
{
    /// <summary>
    /// The built-in parameter of the type of the element's host.
    /// </summary>
    public class ParameterByHostTypeBuiltInProvider : IValueProvider<Element, Parameter>
    {
        private readonly BuiltInParameter _bip;

        public ParameterByHostTypeBuiltInProvider(BuiltInParameter bip)
        {
            _bip = bip;
        }

        public Parameter Provide(Element item)
        {
            // For a door hosted in a wall, this returns the parameter of the wall's type.
            return RelatedElements.TypeOf(RelatedElements.HostOf(item))?.get_Parameter(_bip);
        }
    }
}
