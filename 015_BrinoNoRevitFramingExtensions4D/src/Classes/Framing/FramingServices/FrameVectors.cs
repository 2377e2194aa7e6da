using Autodesk.Revit.DB;
using BrinoNo.GeometryAnalyzer.ValueObjects;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// The directions of a frame host: its normal (the side it is seen from), left to right and
    /// bottom to top.
    /// </summary>
    public class FrameVectors
    {
        public FrameVectors(FrameVectorBase vectors)
        {
            Normal = vectors.Normal;
            LeftToRight = vectors.LeftToRight;
            BottomToTop = vectors.BottomToTop;
        }

        public XYZ Normal { get; }

        public XYZ LeftToRight { get; }

        public XYZ BottomToTop { get; }
    }
}
