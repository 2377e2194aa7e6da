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
    }
}
