/*
 * One numbered diagonal frame segment of a brace group, built from a curve, a frame side and a
 * placement position. It passes null for the base constructor's last argument, and IsHorizontal
 * flags the items that are horizontal.
 */
using Autodesk.Revit.DB;
using BrinoNo.Geometry;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using BrinoNo.Revit.FramingExtensions4D.Frame;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    public class BraceGroupItem : DiagonalFrameSegment
    {
        #region Constructors

        public BraceGroupItem()
        {
        }

        public BraceGroupItem(Curve curve, int number, FrameSide side, BraceAddPossiton bracingPossition, bool buildInPlace) : 
            base(curve, number, side, bracingPossition, buildInPlace, null){ }
        #endregion Constructors

        #region Properties

        public bool IsHorizontal { get; set; }

        #endregion Properties
    }
}
