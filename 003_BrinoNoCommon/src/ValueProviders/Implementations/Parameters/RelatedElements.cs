using Autodesk.Revit.DB;

namespace BrinoNo.Common.ValueProviders.Implementations.Parameters
{
    /// <summary>
    /// The elements a parameter may be read from instead of the element itself: its type, its
    /// host (the host of a family instance) and its family.
    /// </summary>
    internal static class RelatedElements
    {
        public static Element TypeOf(Element element)
        {
            ElementId typeId = element?.GetTypeId();
            if (typeId == null || typeId == ElementId.InvalidElementId)
                return null;
            return element.Document?.GetElement(typeId);
        }

        public static Element HostOf(Element element)
        {
            return (element as FamilyInstance)?.Host;
        }

        public static Element FamilyOf(Element element)
        {
            return (element as FamilyInstance)?.Symbol?.Family ?? (element as FamilySymbol)?.Family ?? element as Family;
        }

        public static Parameter ByName(Element element, string name, bool shared)
        {
            if (element == null || string.IsNullOrEmpty(name))
                return null;
            foreach (Parameter parameter in element.GetParameters(name))
            {
                if (parameter.IsShared == shared)
                    return parameter;
            }
            return null;
        }
    }
}
