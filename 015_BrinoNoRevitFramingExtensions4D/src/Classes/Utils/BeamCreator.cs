/*
 * Writes the data that shapes a framing member's ends into its parameters and into Revit's join
 * and cut settings. SetStartData and SetEndData both call the private SetEndData, with end index 0
 * for the start and 1 for the end. That method sets the join permission, zeroes the end's split
 * lengthening and slope parameters when asked, then adds solid cuts with the member met. Parameter
 * writes go through FramingParameterUtils and their results are dropped, so a family without a
 * parameter is left unchanged. Every call here changes the document and needs an open transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using BrinoNo.ElementUtils;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Sets the data of a framing member's ends: cut angles, joins, cuts with the member it meets.
    /// </summary>
    public static class BeamCreator
    {
        /// <summary>
        /// End slopes are always measured on the frame's plane.
        /// </summary>
        public static bool AlwaysGetSlopeOnFramePlane;

        /// <summary>
        /// Writes the start cut slope, the same parameter that SetEndData zeroes for end 0 when
        /// resetting slopes.
        /// </summary>
        public static void SetStartSlopeCuttingElementInBPlane(FamilyInstance beam, double slope)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.CUT_SLOPE_START, slope);
        }

        public static void SetEndSlopeCuttingElementInBPlane(FamilyInstance beam, double slope)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.CUT_SLOPE_END, slope);
        }

        /// <summary>
        /// The bottom slope belongs to the start: SetEndData resets it with end 0, and the top
        /// slope with end 1.
        /// </summary>
        public static void SetBottomSlope(FamilyInstance stud, double slope)
        {
            FramingParameterUtils.SetParameterValue(stud, GLOBAL_PARAMETERS.SLOPE_BOTTOM, slope);
        }

        public static void SetTopSlope(FamilyInstance stud, double slope)
        {
            FramingParameterUtils.SetParameterValue(stud, GLOBAL_PARAMETERS.SLOPE_TOP, slope);
        }

        public static string GetBeamUsage(FamilyInstance beam)
        {
            // Empty, never null, when neither instance nor type has the parameter or its text is
            // null.
            return ParameterUtilsAc.GetParameter_InstanceOrType(beam, GLOBAL_PARAMETERS.BEAM_USAGE)?.AsString() ?? string.Empty;
        }

        /// <summary>
        /// A plate whose end cuts its family drives by formulas: it has the _T slope parameters.
        /// </summary>
        public static bool IsPlateForFormulas(FamilyInstance beam)
        {
            // Only the parameter's presence counts, not its value.
            return ParameterUtilsAc.GetParameter_InstanceOrType(beam, GLOBAL_PARAMETERS.SLOPE_START_T) != null;
        }

        /// <summary>
        /// Sets the start of the member: whether it may join other framing, its split lengthening
        /// and slopes reset, cuts with the member it meets (when there is one), unpinned.
        /// </summary>
        public static void SetStartData(FamilyInstance beam, FamilyInstance connectedTo, bool disallowJoin, bool resetLengthen, bool resetSlopes,
            bool cutByConnected, bool cutConnected, bool unpin)
        {
            // End index 0 is the start in Revit's framing end numbering.
            SetEndData(beam, 0, connectedTo, disallowJoin, resetLengthen, resetSlopes, cutByConnected, cutConnected);
            // Unpinning comes after the end setup; only the start call offers it.
            if (unpin)
            {
                beam.Pinned = false;
            }
        }

        public static void SetEndData(FamilyInstance beam, FamilyInstance connectedTo, bool disallowJoin, bool resetLengthen, bool resetSlopes,
            bool cutByConnected, bool cutConnected)
        {
            SetEndData(beam, 1, connectedTo, disallowJoin, resetLengthen, resetSlopes, cutByConnected, cutConnected);
        }

        private static void SetEndData(FamilyInstance beam, int end, FamilyInstance connectedTo, bool disallowJoin, bool resetLengthen, bool resetSlopes,
            bool cutByConnected, bool cutConnected)
        {
            // Revit's join permission at this end index; the else branch allows again a join that
            // was disallowed before.
            if (disallowJoin)
            {
                StructuralFramingUtils.DisallowJoinAtEnd(beam, end);
            }
            else
            {
                StructuralFramingUtils.AllowJoinAtEnd(beam, end);
            }
            if (resetLengthen)
            {
                FramingParameterUtils.SetParameterValue(beam, end == 0 ? GLOBAL_PARAMETERS.SPLIT_LENGTHEN_START : GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END, 0);
            }
            if (resetSlopes)
            {
                // Four slope parameters per end, each set to 0.
                foreach (string slope in end == 0
                    ? new[] { GLOBAL_PARAMETERS.SLOPE_START, GLOBAL_PARAMETERS.SLOPE_START_T, GLOBAL_PARAMETERS.SLOPE_BOTTOM, GLOBAL_PARAMETERS.CUT_SLOPE_START }
                    : new[] { GLOBAL_PARAMETERS.SLOPE_END, GLOBAL_PARAMETERS.SLOPE_END_T, GLOBAL_PARAMETERS.SLOPE_TOP, GLOBAL_PARAMETERS.CUT_SLOPE_END })
                {
                    FramingParameterUtils.SetParameterValue(beam, slope, 0);
                }
            }
            // The existence check keeps a second cut from being added. When both flags are set,
            // the check below finds the cut added here, so only the cut where connectedTo cuts
            // beam is made.
            if (connectedTo != null && cutByConnected && !SolidSolidCutUtils.CutExistsBetweenElements(beam, connectedTo, out bool _))
            {
                SolidSolidCutUtils.AddCutBetweenSolids(beam.Document, beam, connectedTo);
            }
            if (connectedTo != null && cutConnected && !SolidSolidCutUtils.CutExistsBetweenElements(beam, connectedTo, out bool _))
            {
                SolidSolidCutUtils.AddCutBetweenSolids(beam.Document, connectedTo, beam);
            }
        }
    }
}
