using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement
{
    /// <summary>
    /// Planes across a view, each facing away from what it bounds: at its left, right, top and
    /// bottom, and one along each dimension line of the view.
    /// </summary>
    public class ViewDimensionBoundary
    {
        public View View { get; set; }

        public Plane LeftPlane { get; set; }

        public Plane RightPlane { get; set; }

        public Plane TopPlane { get; set; }

        public Plane BottomPlane { get; set; }

        public List<Plane> AllPlanes { get; set; } = new List<Plane>();

        /// <summary>
        /// The dimension line planes with the side planes that are set.
        /// </summary>
        public List<Plane> GetAllPlanes()
        {
            return AllPlanes.Concat(new[] { LeftPlane, RightPlane, TopPlane, BottomPlane }.Where(x => x != null)).ToList();
        }
    }

    public static class ViewDimensionBoundaryUtils
    {
        /// <summary>
        /// The planes of the view's linear dimensions: through each dimension line, perpendicular to
        /// the view, with the two outermost in each direction as the side planes. Null for a view
        /// without dimensions.
        /// </summary>
        public static ViewDimensionBoundary GetViewDimensionsBoundary(Document doc, View view)
        {
            var planes = new FilteredElementCollector(doc, view.Id).OfClass(typeof(Dimension)).Cast<Dimension>()
                .Select(x => x.Curve as Line).Where(x => x != null)
                .Select(x => Plane.CreateByNormalAndOrigin(x.Direction.CrossProduct(view.ViewDirection).Normalize(), x.Origin)).ToList();
            if (!planes.Any())
                return null;
            Plane Outermost(XYZ direction)
            {
                var plane = planes.Where(x => x.Normal.IsAlmostEqualTo(direction) || x.Normal.IsAlmostEqualTo(direction.Negate()))
                    .OrderByDescending(x => x.Origin.DotProduct(direction)).FirstOrDefault();
                return plane == null ? null : Plane.CreateByNormalAndOrigin(direction, plane.Origin);
            }
            return new ViewDimensionBoundary
            {
                View = view,
                AllPlanes = planes,
                LeftPlane = Outermost(view.RightDirection.Negate()),
                RightPlane = Outermost(view.RightDirection),
                TopPlane = Outermost(view.UpDirection),
                BottomPlane = Outermost(view.UpDirection.Negate())
            };
        }

        public static List<ViewDimensionBoundary> GetDimensionBoundaries(Document doc, List<View> views)
        {
            return views.Select(x => GetViewDimensionsBoundary(doc, x)).Where(x => x != null).ToList();
        }
    }
}
