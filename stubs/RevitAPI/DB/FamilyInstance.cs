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
        /// A hosted instance faces its host wall's exterior side; one along a line that is not
        /// vertical faces across the line horizontally, its hand running along the line; others
        /// face +Y turned by the location's rotation.
        /// </summary>
        public XYZ FacingOrientation
        {
            get
            {
                XYZ facing = Host is Wall wall ? wall.Orientation
                    : MemberLine != null ? XYZ.BasisZ.CrossProduct(MemberLine.Direction).Normalize()
                    : new XYZ(-System.Math.Sin(Rotation), System.Math.Cos(Rotation), 0);
                return FacingFlipped ? facing.Negate() : facing;
            }
        }

        public XYZ HandOrientation
        {
            get
            {
                XYZ hand = !(Host is Wall) && MemberLine != null ? MemberLine.Direction : FacingOrientation.CrossProduct(XYZ.BasisZ).Normalize();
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

        private Line MemberLine => Location is LocationCurve curve && curve.Curve is Line line && !XYZ.BasisZ.CrossProduct(line.Direction).IsZeroLength() ? line : null;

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
            if (Location is LocationCurve curve && curve.Curve is Line line)
            {
                Solid member = Solid.CreateAlong(line, Depth, Height, 0);
                member.SetReferences(this);
                return new List<GeometryObject> { member };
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
