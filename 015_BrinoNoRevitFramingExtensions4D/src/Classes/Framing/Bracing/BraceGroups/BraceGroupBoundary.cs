/*
 * Keeps a brace group's two boundary members as line-plus-UniqueId records and resolves them back
 * to live family instances in a Revit document. The constructors that take family instances read
 * each element's location line and UniqueId. Refresh looks the elements up again by UniqueId and
 * rebuilds both records from them, so the stored lines follow edits to the model. XmlInclude lets
 * the four-sided subclass be serialized through this base type.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using BrinoNo.Geometry;
using BrinoNo.GeometryAnalyzer.ValueObjects;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.ElementUtils;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    [XmlInclude(typeof(FourSidesBraceGroupBoundary))]
    public class BraceGroupBoundary
    {
        #region Constructors

        /// <summary>
        /// Parameterless constructor, as XmlSerializer needs one to rebuild the object.
        /// </summary>
        public BraceGroupBoundary()
        {
        }

        public BraceGroupBoundary(FamilyInstance side1, FamilyInstance side2) : this(ToLineBeamAndSegment(side1), ToLineBeamAndSegment(side2))
        {
        }

        /// <summary>
        /// Builds a record from the element's location line and UniqueId, keeping the element too;
        /// a boundary has no stud type, so the type is set to INVALID.
        /// </summary>
        private static LineBeamAndSegmentUID ToLineBeamAndSegment(FamilyInstance side1)
        {
            return new LineBeamAndSegmentUID
                (side1.GetLocationCurveLineAsCopy(), side1?.UniqueId, side1, Mark.StudType.INVALID);
        }

        public BraceGroupBoundary(LineBeamAndSegmentUID side1, LineBeamAndSegmentUID side2)
        {
            Boundary1 = side1;
            Boundary2 = side2;
        }

        #endregion Constructors

        #region Properties

        public LineBeamAndSegmentUID Boundary1 { get; set; }
        public LineBeamAndSegmentUID Boundary2 { get; set; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// True only when the document and both records are set and both stored UniqueIds still
        /// resolve to FamilyInstance elements; a deleted element, or one of another type, gives
        /// false.
        /// </summary>
        internal bool IsBoundaryElementsPresent(Document doc)
        {
            if ((doc != null) && (Boundary1 != null) && (Boundary2 != null))
            {
                FamilyInstance bound1 = GetBoundaryElement1(doc);
                FamilyInstance bound2 = GetBoundaryElement2(doc);
                return (bound1 != null) && (bound2 != null);
            }

            return false;
        }

        public FamilyInstance GetBoundaryElement2(Document doc)
        {
            if ((doc != null) && (Boundary2 != null))
            {
                // Looks the element up by its stored UniqueId; the as-cast yields null when the
                // found element is not a FamilyInstance.
                return CollectorUtils.GetElement(doc, Boundary2?.SegmentBeamUID) as FamilyInstance;
            }

            return null;
        }

        public FamilyInstance GetBoundaryElement1(Document doc)
        {
            if ((doc != null) && (Boundary1 != null))
            {
                return CollectorUtils.GetElement(doc, Boundary1?.SegmentBeamUID) as FamilyInstance;
            }

            return null;
        }

        /// <summary>
        /// Rebuilds both records from the elements as they are now. fv is passed on so that
        /// overrides, such as the four-sided boundary, can use the frame normal.
        /// </summary>
        public virtual void Refresh(Document doc, FrameVectorBase fv)
        {
            Boundary1 = ToLineBeamAndSegment(GetBoundaryElement1(doc));
            Boundary2 = ToLineBeamAndSegment(GetBoundaryElement2(doc));
        }

        #endregion Public Methods
    }
}
