using Autodesk.Revit.DB;

namespace BrinoNo.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// The three directions of a frame or element: along it (left to right), up it (bottom to top)
    /// and out of its face (normal).
    /// </summary>
    public class FrameVectorBase
    {
        public XYZ LeftToRight { get; set; }
        public XYZ BottomToTop { get; set; }
        public XYZ Normal { get; set; }

        public static FrameVectorBase Create(XYZ normal, XYZ leftToRight, XYZ bottomToTop)
        {
            return new FrameVectorBase
            {
                Normal = normal,
                LeftToRight = leftToRight,
                BottomToTop = bottomToTop
            };
        }

        /// <summary>
        /// The vectors as seen from the side the given normal points to: when that side is the
        /// back of the frame, the normal is reversed and left and right swap.
        /// </summary>
        public FrameVectorBase GetPV(XYZ viewNormal)
        {
            if (viewNormal != null && Normal.DotProduct(viewNormal) < 0)
            {
                return Create(Normal.Negate(), LeftToRight.Negate(), BottomToTop);
            }

            return Create(Normal, LeftToRight, BottomToTop);
        }
    }
}
