/*
 * Holds a bracing group's settings and turns them into distances. GetSpacing chooses a spacing by
 * SpacingType, working from a member length, the distance between lines and the host slope.
 * GetOffset and GetOffsetOffsetForTwoDiagonalBracesJoin return the stored offsets, divided by the
 * cosine of the slope when RotateBySlope is off. GetAddToSide splits the ToCenterSided option by
 * side index. The start and end offset and spacing fields are left out of XML, so they are not
 * saved with the settings.
 */
using System.Xml.Serialization;
using Autodesk.Revit.Attributes;
using BrinoNo.Common.FramingChar;
using BrinoNo.CommonControls.Data;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using BrinoNo.Revit.FramingExtensions4D.Frame;
using BrinoNo.Utilities;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    public class BraceGroupSettings : CommonTypeInfoBase
    {
        #region Fields

        [XmlIgnore] public double StartOffset;
        [XmlIgnore] public double EndOffset;

        [XmlIgnore] public double StartSpacing;
        [XmlIgnore] public double EndSpacing;

        /// <summary>
        /// Backing field for HorizontalType; it is created on first read.
        /// </summary>
        private CommonTypeInfoBase _horizontalType;
        #endregion Fields

        #region Constructors

        public BraceGroupSettings()
        {
            GroupName = "Bracing Group";
        }

        #endregion Constructors

        #region Properties
        public bool DeleteGroup { get; set; }
        public bool BuildInPlace { get; set; }
        /// <summary>
        /// Null means the value has not been worked out yet, and the getter fills it on first read.
        /// </summary>
        private double? _offsetForTwoDiagonalBracesJoin = null;

        public BraceGroupSpacingType SpacingType { get; set; } = BraceGroupSpacingType.MaximalSpacing;

        public double Spacing { get; set; } = 1.96850394;

        /// <summary>
        /// The angle is in radians, which Math.Tan in GetSpacing expects; the default is 45
        /// degrees.
        /// </summary>
        public double Angle { get; set; } = System.Math.PI / 4;
        public BridgingCutType CutStuds { get; set; } = BridgingCutType.None;
        public int FixedCount { get; set; } = 2;
        public BridgingCutType CutStudsHorizontal { get; set; } = BridgingCutType.None;
        public BraceAddPossiton AddToSide { get; set; } = BraceAddPossiton.ToCenter;

        public bool AddDiagonalBracing { get; set; } = true;

        public bool RotateBySlope { get; set; } = true;
        #endregion Properties
        public bool AddBridgingNogging { get; set; }
        public double Offset { get; set; }
        /// <summary>
        /// On the first read with nothing stored, the getter caches Offset, doubled when
        /// AddBridgingNogging is set (Offset 0.1 with nogging gives 0.2). After that, later changes
        /// to Offset or AddBridgingNogging do not show until the value is set back to null.
        /// </summary>
        public double? OffsetForTwoDiagonalBracesJoin
        {
            get
            {
                if (!_offsetForTwoDiagonalBracesJoin.HasValue)
                {
                    _offsetForTwoDiagonalBracesJoin = Offset;
                    if (AddBridgingNogging)
                    {

                        _offsetForTwoDiagonalBracesJoin = Offset * 2;
                    }
                }
                return _offsetForTwoDiagonalBracesJoin;
            }
            set { _offsetForTwoDiagonalBracesJoin = value; }
        }

        public CommonTypeInfoBase HorizontalType
        {
            // Built from this settings object on first read, so the getter never returns null
            // unless null was assigned afterwards.
            get { if (_horizontalType == null) { _horizontalType = new CommonTypeInfoBase(this); }; return _horizontalType; }
            set { _horizontalType = value; }
        }

        public bool AddEverySecondHorizontal { get; set; }
        public bool EverySecondHorizontalStartsFromEvenNumber { get; set; }
        public bool AddHorizontalAsInvisible { get; set; }


        public bool AddLastDiagonal { get; set; }
        public bool AutomaticallyRotateStuds { get; set; }
        public bool MeasureFromBottomPlateAxis { get; set; }

        public bool KeepSameAngle { get; set; }

        /// <summary>
        /// When RotateBySlope is off, the length is divided by the slope's cosine so that it is
        /// measured along the slope. FixedNumberCalculatedSpacing splits it into FixedCount equal
        /// parts (6 / 2 = 3). MaximalSpacing uses the fewest equal parts that are no longer than
        /// Spacing. FixedAngle ignores the length and uses distanceBetweenLines instead.
        /// </summary>
        public double GetSpacing(double length, double distanceBetweenLines, double frameHostSlope)
        {
            if (!RotateBySlope)
            {
                length = length / DoubleUtilities.SafeCos(frameHostSlope);
            }

            if (SpacingType == BraceGroupSpacingType.FixedNumberCalculatedSpacing)
            {
                return length / FixedCount;
            }
            else if (SpacingType == BraceGroupSpacingType.MaximalSpacing)
            {
                // A length below Spacing is a single interval. This test also covers a zero
                // length, which would otherwise be divided by Ceiling(0).
                if (length < Spacing) { return length; }

                // Example: length 5 and Spacing 1.96850394 give d ≈ 2.54, which rounds up to 3
                // parts of about 1.667 each.
                var d = length / Spacing;

                return length / System.Math.Ceiling(d);
            }
            else if (SpacingType == BraceGroupSpacingType.FixedAngle)
            {
                // Example: Angle π/4 and distanceBetweenLines 2 give tan = 1 and a result of 2,
                // before the offsets are added.
                var res = System.Math.Tan(Angle) * (double)distanceBetweenLines;

                // With bridging nogging, an offset is added on both sides. Without it, the join
                // offset is added; unless it was set explicitly, that is plain Offset, because the
                // doubling applies only with nogging.
                if (AddBridgingNogging)
                {
                    res += 2 * GetOffset(frameHostSlope);
                }
                else
                {
                    res += GetOffsetOffsetForTwoDiagonalBracesJoin(frameHostSlope);
                }
                return res;
            }
            else
            {
                // FixedSpacing, FixedNumber and any other type return Spacing itself, ignoring the
                // length, and scale it by the slope when RotateBySlope is off.
                if (!RotateBySlope)
                {
                    return Spacing / DoubleUtilities.SafeCos(frameHostSlope);
                }
                return Spacing;
            }
        }

        public double GetOffset(double frameHostSlope)
        {
            if (!RotateBySlope)
            {
                return Offset / DoubleUtilities.SafeCos(frameHostSlope);
            }
            return Offset;
        }

        /// <summary>
        /// Value does not fail here, because the property getter fills the cache whenever it is
        /// null.
        /// </summary>
        public double GetOffsetOffsetForTwoDiagonalBracesJoin(double frameHostSlope)
        {
            if (!RotateBySlope)
            {
                return OffsetForTwoDiagonalBracesJoin.Value / DoubleUtilities.SafeCos(frameHostSlope);
            }
            return OffsetForTwoDiagonalBracesJoin.Value;
        }

        /// <summary>
        /// With ToCenterSided, side index 1 is placed on the external side and every other index on
        /// the internal side; other options come back unchanged.
        /// </summary>
        internal BraceAddPossiton GetAddToSide(int sideIndex)
        {
            if (AddToSide == BraceAddPossiton.ToCenterSided)
            {
                if (sideIndex == 1)
                {
                    return BraceAddPossiton.ToExternalSide;
                }
                else
                {
                    return BraceAddPossiton.ToInternalSide;
                }
            }
            return AddToSide;
        }
    }
}
