// Stand-in for Revit's Autodesk.Revit.DB.Wall: a wall along its location line, of a WallType.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Wall : HostObject
    {
        internal Wall() { SetCategoryInternal(BuiltInCategory.OST_Walls); }

        public WallType WallType => Document?.GetElement(GetTypeId()) as WallType;

        public double Width => WallType?.Width ?? 0d;

        /// <summary>
        /// The exterior side: left of the location line's direction (walls drawn clockwise face
        /// outwards).
        /// </summary>
        public XYZ Orientation => XYZ.BasisZ.CrossProduct(LocationLine.Direction).Normalize();

        public Structure.StructuralWallUsage StructuralUsage { get; internal set; } = Structure.StructuralWallUsage.NonBearing;

        internal double Height { get; set; } = 10d;

        internal double BaseElevation => (Document?.GetElement(LevelId) as Level)?.ProjectElevation ?? 0d;

        private Line LocationLine => (Line)((LocationCurve)Location).Curve;

        private string _geometryKey;
        private List<GeometryObject> _geometry;

        /// <summary>
        /// A box along the location line, Width thick and Height tall, whose faces and edges carry
        /// references back to the wall; kept while the wall is unchanged.
        /// </summary>
        internal override IList<GeometryObject> BuildGeometry(Options options)
        {
            if (!(Location is LocationCurve location) || !(location.Curve is Line line) || Width <= 0) return base.BuildGeometry(options);
            string key = line.GetEndPoint(0) + "" + line.GetEndPoint(1) + Width + Height + BaseElevation;
            if (key != _geometryKey)
            {
                XYZ along = line.Direction;
                XYZ side = XYZ.BasisZ.CrossProduct(along).Normalize();
                XYZ start = line.GetEndPoint(0) - side * (Width / 2) + XYZ.BasisZ * (BaseElevation - line.GetEndPoint(0).Z);
                Solid solid = Solid.CreatePrism(start, along, side, line.Length, Width, Height);
                solid.SetReferences(this);
                _geometry = new List<GeometryObject> { solid };
                _geometryKey = key;
            }
            return _geometry;
        }
    }
}
