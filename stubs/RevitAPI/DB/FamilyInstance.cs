// Stand-in for Revit's Autodesk.Revit.DB.FamilyInstance: a placed family type (a door or window in its host wall, a column...), with its named reference planes.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FamilyInstance : Instance
    {
        internal FamilyInstance() { }

        public FamilySymbol Symbol => Document?.GetElement(GetTypeId()) as FamilySymbol;

        public Element Host => Document?.GetElement(HostId);

        internal ElementId HostId { get; set; } = ElementId.InvalidElementId;

        /// <summary>
        /// The face the instance is placed on; null when it is not placed on a face.
        /// </summary>
        public Reference HostFace { get; internal set; }
        public MEPModel MEPModel { get; internal set; }

        public bool FacingFlipped { get; internal set; }

        public bool HandFlipped { get; internal set; }

        public bool Mirrored { get; internal set; }
        public Element SuperComponent => Document?.GetElement(SuperComponentId);

        internal ElementId SuperComponentId { get; set; } = ElementId.InvalidElementId;

        public ICollection<ElementId> GetSubComponentIds() =>
            Document.AllElements.OfType<FamilyInstance>().Where(e => e.SuperComponentId == Id).Select(e => e.Id).ToList();

        public bool flipFacing() => Flip(() => FacingFlipped = !FacingFlipped);

        public bool flipHand() => Flip(() => HandFlipped = !HandFlipped);

        private bool Flip(System.Action flip)
        {
            Document?.CheckModifiable();
            flip();
            Document?.RecordUndo(flip);
            return true;
        }

        /// <summary>
        /// A hosted instance faces its host wall's exterior side; others face +Y turned by the
        /// location's rotation.
        /// </summary>
        public XYZ FacingOrientation
        {
            get
            {
                XYZ facing = Host is Wall wall ? wall.Orientation
                    : new XYZ(-System.Math.Sin(Rotation), System.Math.Cos(Rotation), 0);
                return FacingFlipped ? facing.Negate() : facing;
            }
        }

        public XYZ HandOrientation
        {
            get
            {
                XYZ hand = FacingOrientation.CrossProduct(XYZ.BasisZ).Normalize();
                return HandFlipped ? hand.Negate() : hand;
            }
        }

        public Transform GetTransform()
        {
            XYZ facing = FacingOrientation;
            XYZ hand = HandOrientation;
            var transform = Transform.CreateTranslation((Location as LocationPoint)?.Point ?? XYZ.Zero);
            transform.BasisX = hand;
            transform.BasisY = facing;
            transform.BasisZ = hand.CrossProduct(facing);
            return transform;
        }

        /// <summary>
        /// Width from the type's "Width" parameter, depth from the host wall, height from the
        /// type's "Height" parameter.
        /// </summary>
        internal double Width => Symbol?.LookupParameter("Width")?.AsDouble() ?? 3d;

        internal double Depth => (Host as Wall)?.Width ?? Symbol?.LookupParameter("Depth")?.AsDouble() ?? 1d;

        internal double Height => Symbol?.LookupParameter("Height")?.AsDouble() ?? 7d;

        private double Rotation => (Location as LocationPoint)?.Rotation ?? 0d;

        public IList<Reference> GetReferences(FamilyInstanceReferenceType referenceType)
        {
            XYZ point = (Location as LocationPoint)?.Point ?? XYZ.Zero;
            XYZ hand = HandOrientation;
            XYZ facing = FacingOrientation;
            var references = new List<Reference>();
            switch (referenceType)
            {
                case FamilyInstanceReferenceType.Left: references.Add(new Reference(this, point - hand * (Width / 2), hand)); break;
                case FamilyInstanceReferenceType.CenterLeftRight: references.Add(new Reference(this, point, hand)); break;
                case FamilyInstanceReferenceType.Right: references.Add(new Reference(this, point + hand * (Width / 2), hand)); break;
                case FamilyInstanceReferenceType.Front: references.Add(new Reference(this, point + facing * (Depth / 2), facing)); break;
                case FamilyInstanceReferenceType.CenterFrontBack: references.Add(new Reference(this, point, facing)); break;
                case FamilyInstanceReferenceType.Back: references.Add(new Reference(this, point - facing * (Depth / 2), facing)); break;
                case FamilyInstanceReferenceType.Bottom: references.Add(new Reference(this, point, XYZ.BasisZ)); break;
                case FamilyInstanceReferenceType.Top: references.Add(new Reference(this, point + XYZ.BasisZ * Height, XYZ.BasisZ)); break;
            }
            return references;
        }

        /// <summary>
        /// A member along a line is a box Depth wide and Height tall along it (standing on a
        /// vertical line, a Depth by Height box up it); a point-based instance is a box around its
        /// point.
        /// </summary>
        internal override IList<GeometryObject> BuildGeometry(Options options)
        {
            if (Location is LocationCurve upright && upright.Curve is Line column && column.Direction.CrossProduct(XYZ.BasisZ).IsZeroLength())
            {
                XYZ bottom = column.GetEndPoint(column.Direction.Z > 0 ? 0 : 1);
                Solid box = Solid.CreatePrism(bottom - XYZ.BasisX * (Depth / 2) - XYZ.BasisY * (Height / 2), XYZ.BasisX, XYZ.BasisY, Depth, Height, column.Length);
                box.SetReferences(this);
                return new List<GeometryObject> { box };
            }
            if (Location is LocationCurve curve && curve.Curve is Line line)
            {
                XYZ across = XYZ.BasisZ.CrossProduct(line.Direction).Normalize();
                Solid beam = Solid.CreatePrism(line.GetEndPoint(0) - across * (Depth / 2), line.Direction, across, line.Length, Depth, Height);
                beam.SetReferences(this);
                return new List<GeometryObject> { beam };
            }
            if (!(Location is LocationPoint location)) return base.BuildGeometry(options);
            XYZ hand = HandOrientation;
            XYZ facing = FacingOrientation;
            XYZ start = location.Point - hand * (Width / 2) - facing * (Depth / 2);
            Solid solid = Solid.CreatePrism(start, hand, facing, Width, Depth, Height);
            solid.SetReferences(this);
            return new List<GeometryObject> { solid };
        }

        internal override bool DependsOn(ElementId id) => HostId == id;
    }
}
