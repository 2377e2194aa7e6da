using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.ValueProviders.Implementations.Parameters
{
    /// <summary>
    /// The built-in parameter of the element's family; elements that are not family instances give their own.
    /// </summary>
    public class ParameterByFamilyBuiltInProvider : IValueProvider<Element, Parameter>
    {
        private readonly BuiltInParameter _bip;

        public ParameterByFamilyBuiltInProvider(BuiltInParameter bip)
        {
            _bip = bip;
        }

        public Parameter Provide(Element item)
        {
            return (RelatedElements.FamilyOf(item) ?? item)?.get_Parameter(_bip);
        }
    }
}
