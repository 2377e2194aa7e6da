using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class HostUtils
    {
        /// <summary>
        /// The element a family instance is placed in or on; null for other elements.
        /// </summary>
        public static Element GetHost(Element element)
        {
            return (element as FamilyInstance)?.Host;
        }
    }
}
