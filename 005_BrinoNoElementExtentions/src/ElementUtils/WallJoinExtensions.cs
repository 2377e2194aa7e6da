using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class WallJoinExtensions
    {
        /// <summary>
        /// The walls joined at one end of the wall (0 start, 1 end), the wall itself included as
        /// Revit reports it.
        /// </summary>
        public static List<Wall> GetJoinedWallsAtEnd(this Wall wall, int end)
        {
            if (!(wall.Location is LocationCurve location))
                return new List<Wall>();
            return location.get_ElementsAtJoin(end).OfType<Wall>().ToList();
        }

        /// <summary>
        /// The other walls joined at either end of the wall.
        /// </summary>
        public static IEnumerable<Wall> GetJoinedWallsToEnds(this Wall wall)
        {
            return GetJoinedWallsAtEnd(wall, 0).Concat(GetJoinedWallsAtEnd(wall, 1))
                .Where(w => w.Id != wall.Id)
                .GroupBy(w => w.Id).Select(g => g.First());
        }
    }
}
