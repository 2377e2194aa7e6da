// Stand-in for Revit's Autodesk.Revit.DB.GeometryInstance: a family type's geometry placed by a transform.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class GeometryInstance : GeometryObject
    {
        private readonly List<GeometryObject> _symbolGeometry;

        internal GeometryInstance(IEnumerable<GeometryObject> symbolGeometry, Transform transform)
        {
            _symbolGeometry = symbolGeometry.ToList();
            Transform = transform;
        }

        public Transform Transform { get; }

        public GeometryElement SymbolGeometry => new GeometryElement(_symbolGeometry);

        public GeometryElement GetSymbolGeometry() => SymbolGeometry;

        /// <summary>
        /// The instance's geometry in model coordinates; only solids and lines are carried over.
        /// </summary>
        public GeometryElement GetInstanceGeometry()
        {
            var placed = new List<GeometryObject>();
            foreach (GeometryObject geometry in _symbolGeometry)
            {
                if (geometry is Solid solid)
                    placed.Add(new Solid(solid.Faces.Cast<PlanarFace>().Select(f => new PlanarFace(f.Vertices.Select(Transform.OfPoint).ToList()) { Reference = f.Reference })));
                else if (geometry is Line line && line.IsBound)
                    placed.Add(Line.CreateBound(Transform.OfPoint(line.GetEndPoint(0)), Transform.OfPoint(line.GetEndPoint(1))));
            }
            return new GeometryElement(placed);
        }
    }
}
