/*
 * Adds a nested bottom/top pair to the two side boundaries. Refresh rebuilds all four records from
 * the document, then cuts both side lines against planes through the bottom and top lines, which
 * lie in the frame plane. An exception during trimming is swallowed.
 */
using Autodesk.Revit.DB;
using BrinoNo.Geometry;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.ElementUtils;
using BrinoNo.GeometryAnalyzer.ValueObjects;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    public class FourSidesBraceGroupBoundary : BraceGroupBoundary
    {
        #region Constructors

        public FourSidesBraceGroupBoundary()
        {
        }

        public FourSidesBraceGroupBoundary(FamilyInstance side1, FamilyInstance side2, FamilyInstance bottom, FamilyInstance top) : base(side1, side2)
        {
            // Bottom is stored as Boundary1 and top as Boundary2; the trimming builds its
            // bottom-to-top direction from that order.
            TopBottomBoundary = new BraceGroupBoundary(bottom, top);
        }

        public FourSidesBraceGroupBoundary(LineBeamAndSegmentUID side1, LineBeamAndSegmentUID side2, LineBeamAndSegmentUID bottomSide, LineBeamAndSegmentUID topSide) : base(side1, side2)
        {
            TopBottomBoundary = new BraceGroupBoundary(bottomSide, topSide);
        }

        #endregion Constructors

        #region Properties

        public BraceGroupBoundary TopBottomBoundary { get; set; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// The sides and the bottom/top pair must be refreshed before trimming, because trimming
        /// reads the fresh bottom/top lines and overwrites the side lines.
        /// </summary>
        public override void Refresh(Document doc, FrameVectorBase fv)
        {
            base.Refresh(doc, fv);
            TopBottomBoundary?.Refresh(doc, fv);

            TrimSideBoundariesToTopBottom(fv);
        }

        public void TrimSideBoundariesToTopBottom(FrameVectorBase fv)
        {
            // If anything throws, such as a missing bottom/top record, the exception is swallowed.
            // Side lines already assigned keep their trimmed state and the rest keep their
            // refreshed lines.
            try
            {
                XYZ topBottomDirection = TopBottomBoundary?.Boundary1?.SegmentLine?.Direction;
                // Vector from the midpoint of the bottom line to the midpoint of the top line.
                XYZ b1b2Direction = VectorUtils.GetVector
                    (
                    TopBottomBoundary?.Boundary1?.SegmentLine
                    .GetMiddlePointOfCurve(), TopBottomBoundary?.Boundary2?.SegmentLine
                    .GetMiddlePointOfCurve());
                // Crossing each bottom/top direction with the frame normal gives a vector in the
                // frame plane, perpendicular to that line, which serves as a plane normal.
                XYZ xyzBo1 = TopBottomBoundary?.Boundary1?.SegmentLine?.Direction?.CrossProduct(fv.Normal);
                XYZ xyzBo2 = TopBottomBoundary?.Boundary2?.SegmentLine?.Direction?.CrossProduct(fv.Normal);

                xyzBo1 = VectorUtils.PickVector(xyzBo1, b1b2Direction);
                xyzBo2 = VectorUtils.PickVector(xyzBo2, b1b2Direction.Negate());

                // Both side lines are first cut at the plane through the bottom line's origin,
                // then cut again at the plane through the top line's origin.
                Boundary1.SegmentLine = LineUtils.TrimLineToPlane
                    (
                       Boundary1.SegmentLine, Plane.CreateByNormalAndOrigin(xyzBo1, TopBottomBoundary?.Boundary1?.SegmentLine.Origin), true
                    );
                Boundary2.SegmentLine = LineUtils.TrimLineToPlane
                    (
                       Boundary2.SegmentLine, Plane.CreateByNormalAndOrigin(xyzBo1, TopBottomBoundary?.Boundary1?.SegmentLine.Origin), true
                    );

                Boundary1.SegmentLine = LineUtils.TrimLineToPlane
                    (
                       Boundary1.SegmentLine, Plane.CreateByNormalAndOrigin(xyzBo2, TopBottomBoundary?.Boundary2?.SegmentLine.Origin), true
                    );
                Boundary2.SegmentLine = LineUtils.TrimLineToPlane
                    (
                       Boundary2.SegmentLine, Plane.CreateByNormalAndOrigin(xyzBo2, TopBottomBoundary?.Boundary2?.SegmentLine.Origin), true
                    );
            }
            catch { }
        }

        #endregion Public Methods
    }
}
