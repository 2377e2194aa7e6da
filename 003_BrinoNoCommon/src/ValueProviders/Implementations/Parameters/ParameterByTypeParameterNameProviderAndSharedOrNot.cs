using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.ValueProviders.Implementations.Parameters
{
    /// <summary>
    /// The parameter of the element's type with the given name that is shared, or not shared, as asked.
    /// </summary>
    public class ParameterByTypeParameterNameProviderAndSharedOrNot : IValueProvider<Element, Parameter>
    {
        private readonly string _name;
        private readonly bool _shared;

        public ParameterByTypeParameterNameProviderAndSharedOrNot(string name, bool shared)
        {
            _name = name;
            _shared = shared;
        }

        public Parameter Provide(Element item)
        {
            return RelatedElements.ByName(RelatedElements.TypeOf(item), _name, _shared);
        }
    }
}
