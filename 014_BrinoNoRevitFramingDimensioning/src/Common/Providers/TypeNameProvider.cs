/*
 * Finds an element's type through the element's type-id built-in parameter and returns that type's
 * name. Subclasses override ValueOf to take a different value from the same type.
 */
using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Implementations.ParameterValues;
using BrinoNo.Common.ValueProviders.Implementations.Parameters;

namespace BrinoNo.Revit.FramingDimensioning.Common.Providers
{
    /// <summary>
    /// The name of the element's type.
    /// </summary>
    public class TypeNameProvider : ByParamValueProviderBase
    {
        public TypeNameProvider() : base(new ParameterByBuiltInProvider(BuiltInParameter.ELEM_TYPE_PARAM))
        {
        }

        protected override object ValueOf(Parameter parameter)
        {
            return TypeOf(parameter)?.Name;
        }

        protected static Element TypeOf(Parameter parameter)
        {
            // The parameter holds the type's element id, which is looked up in the element's own
            // document; when no element is found, ValueOf gives null.
            return parameter.Element.Document.GetElement(parameter.AsElementId());
        }
    }
}
