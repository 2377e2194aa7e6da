using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class HostObjectUtilities
    {
        /// <summary>
        /// A host's bottom face may give its framing directions.
        /// </summary>
        public static bool Is_BottomFaceAllowedInVectorCalculations;

        /// <summary>
        /// The doors, windows and openings cut into the host, in id order.
        /// </summary>
        public static List<Element> GetHostOpenings(HostObject host)
        {
            var openings = new FilteredElementCollector(host.Document).WhereElementIsNotElementType()
                .Where(e => (e as FamilyInstance)?.Host?.Id == host.Id || (e as Opening)?.Host?.Id == host.Id);
            return openings.ToList();
        }
    }
}
