using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.ValueProviders.Implementations.Parameters
{
    /// <summary>
    /// The parameter of the type of the element's host with the given name that is shared, or not shared, as asked.
    /// </summary>
    public class ParameterByHostTypeParameterNameProviderAndSharedOrNot : IValueProvider<Element, Parameter>
    {
        private readonly string _name;
        private readonly bool _shared;

        public ParameterByHostTypeParameterNameProviderAndSharedOrNot(string name, bool shared)
        {
            _name = name;
            _shared = shared;
        }

        public Parameter Provide(Element item)
        {
            return RelatedElements.ByName(RelatedElements.TypeOf(RelatedElements.HostOf(item)), _name, _shared);
        }
    }
}
