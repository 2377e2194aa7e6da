using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    /// <summary>
    /// A face of an element's geometry and the transform that places it in the model.
    /// </summary>
    public class FaceAndTransfom
    {
        public FaceAndTransfom(Face face, Transform transform)
        {
            Face = face;
            T = transform ?? Transform.Identity;
        }

        public Face Face { get; }

        public Transform T { get; }

        /// <summary>
        /// The face's normal in the model; a curved face has no single normal and gives zero.
        /// </summary>
        public XYZ GetNormal()
        {
            return Face is PlanarFace planarFace ? T.OfVector(planarFace.FaceNormal) : XYZ.Zero;
        }

        public SetComparisonResult Intersect(Line line)
        {
            return Face.Intersect(T.Inverse.OfLine(line));
        }
    }
}
