using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingDimensioning.Common.Providers
{
    /// <summary>
    /// The family name of the element's type.
    /// </summary>
    public class FamilyNameProvider : TypeNameProvider
    {
        protected override object ValueOf(Parameter parameter)
        {
            return (TypeOf(parameter) as ElementType)?.FamilyName;
        }
    }
}
