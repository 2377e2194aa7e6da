/*
 * Finds the element that hosts another: reinforcement types give a host id that is looked up in
 * the element's own document, while a family instance gives its Host directly.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Profile
{
    public static class CalculatedParams
    {
        /// <summary>
        /// The element that hosts a reinforcement or a hosted instance; null when there is none.
        /// </summary>
        public static Element GetHost(Element element)
        {
            ElementId hostId = null;
            switch (element)
            {
                case Rebar rebar: hostId = rebar.GetHostId(); break;
                case RebarInSystem rebarInSystem: hostId = rebarInSystem.GetHostId(); break;
                case AreaReinforcement area: hostId = area.GetHostId(); break;
                case PathReinforcement path: hostId = path.GetHostId(); break;
                // Family instances return here and skip the id lookup below.
                case FamilyInstance instance: return instance.Host;
            }
            // Any other kind of element leaves hostId null, so it gets null instead of a lookup.
            return hostId == null ? null : element.Document.GetElement(hostId);
        }
    }
}
