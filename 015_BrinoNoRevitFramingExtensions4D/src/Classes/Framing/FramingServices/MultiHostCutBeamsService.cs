/*
 * For each end of a beam with a straight location line, finds the structural framing family
 * instances near that end. Each of them that is not yet cut with the beam gets a solid cut added.
 */
using Autodesk.Revit.DB;
using BrinoNo.Geometry;
using BrinoNo.Revit.FramingExtensions4D.Classes.TrimExtend;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public static class MultiHostCutBeamsService
    {
        /// <summary>
        /// The framing members that touch the beam's ends cut it.
        /// </summary>
        public static void CutBeamWithAroundBeams(FamilyInstance beam)
        {
            Line line = beam.GetLocationCurveLine();
            if (line == null) return;
            Document doc = beam.Document;
            // With distance 0, only elements at the end points count; the beam itself is excluded
            // below by its id.
            var detector = new ElementDetectorByDistance(BuiltInCategory.OST_StructuralFraming, 0, doc, e => e is FamilyInstance);
            foreach (XYZ end in new[] { line.GetEndPoint(0), line.GetEndPoint(1) })
            {
                foreach (Element other in detector.GetElementsNearEnd(end, doc, beam.Id))
                {
                    // Skipping existing cuts keeps a repeated call from adding a second cut
                    // between the same pair.
                    if (!SolidSolidCutUtils.CutExistsBetweenElements(beam, other, out bool _))
                    {
                        SolidSolidCutUtils.AddCutBetweenSolids(doc, beam, other);
                    }
                }
            }
        }
    }
}
