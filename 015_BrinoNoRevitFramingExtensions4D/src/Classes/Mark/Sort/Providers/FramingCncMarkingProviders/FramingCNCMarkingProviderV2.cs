/*
 * Builds a FramingCncMarking for the container's UI document, choosing the host type and the
 * connected-beams collector from GLOBAL_STATE. Both providers test for floor first, then roof, and
 * fall back to wall for anything else. The two classes differ only in the intersecting-beams
 * collector they pass, V2 or V1. The beam parser and the marking-info collector are the same in
 * every branch.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.MarkingInfoCollectors;
using BrinoNo.Revit.Extentions.InsertElements.ByCategory;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.IntersectingBeamsCollectors;
using Autodesk.Revit.DB;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Mark.Sort.Providers.FramingCncMarkingProviders
{
    /// <summary>
    /// Each Provide call creates a new marking object with new collaborator instances, and nothing
    /// is kept between calls.
    /// </summary>
    public class FramingCNCMarkingProviderV2 : IProvider<FramingCncMarking>
    {
        /// <summary>
        /// UiDoc is read from the container at each Provide call, not at construction.
        /// </summary>
        private DocumentContainer _docH;

        public FramingCNCMarkingProviderV2(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Returns a fully configured marking object, with wall as the default branch.
        /// </summary>
        public FramingCncMarking Provide()
        {
            // Floor is tested first, so it wins if the roof check would also hold. The floor and
            // wall branches find connected beams by location curve and bounding planes.
            if(GLOBAL_STATE.IsFloor())
            {
                return new FramingCncMarking(
                _docH.UiDoc,
                HostType.Floor,
                new BeamParserOnlyBoundigPlanesProvider(),
                new ConnectedParsedBeamsCollectorByLocationCurveAndBoundingPlanes(),
                new IntersectingBeamsCollectorByBoundingPlanesV2(),
                new MarkingInfoCollectorByHostedDetailItem());
            }
            else if (GLOBAL_STATE.IsRoof())
            {
                // Roof is the only host type that finds connected beams by where location lines
                // meet at their ends.
                return new FramingCncMarking(
                _docH.UiDoc,
                HostType.Roof,
                new BeamParserOnlyBoundigPlanesProvider(),
                new ConnectedParsedBeamsCollectorByLocationLineIntersectionsAtEnds(),
                new IntersectingBeamsCollectorByBoundingPlanesV2(),
                new MarkingInfoCollectorByHostedDetailItem());
            }
            else
                return new FramingCncMarking(
                _docH.UiDoc,
                HostType.Wall,
                new BeamParserOnlyBoundigPlanesProvider(),
                new ConnectedParsedBeamsCollectorByLocationCurveAndBoundingPlanes(),
                new IntersectingBeamsCollectorByBoundingPlanesV2(),
                new MarkingInfoCollectorByHostedDetailItem());
        }
    }
    /// <summary>
    /// Branches the same way as V2, but takes intersecting beams from the V1 bounding-plane
    /// collector.
    /// </summary>
    public class FramingCNCMarkingProviderV1 : IProvider<FramingCncMarking>
    {
        private DocumentContainer _docH;

        public FramingCNCMarkingProviderV1(DocumentContainer docH)
        {
            _docH = docH;
        }

        public FramingCncMarking Provide()
        {
            // Any state that is neither floor nor roof gets HostType.Wall in the final branch.
            if (GLOBAL_STATE.IsFloor())
            {
                return new FramingCncMarking(
                _docH.UiDoc,
                HostType.Floor,
                new BeamParserOnlyBoundigPlanesProvider(),
                new ConnectedParsedBeamsCollectorByLocationCurveAndBoundingPlanes(),
                new IntersectingBeamsCollectorByBoundingPlanesV1(),
                new MarkingInfoCollectorByHostedDetailItem());
            }
            else if (GLOBAL_STATE.IsRoof())
            {
                return new FramingCncMarking(
                _docH.UiDoc,
                HostType.Roof,
                new BeamParserOnlyBoundigPlanesProvider(),
                new ConnectedParsedBeamsCollectorByLocationLineIntersectionsAtEnds(),
                new IntersectingBeamsCollectorByBoundingPlanesV1(),
                new MarkingInfoCollectorByHostedDetailItem());
            }
            else
                return new FramingCncMarking(
                _docH.UiDoc,
                HostType.Wall, 
                new BeamParserOnlyBoundigPlanesProvider(), 
                new ConnectedParsedBeamsCollectorByLocationCurveAndBoundingPlanes(), 
                new IntersectingBeamsCollectorByBoundingPlanesV1(),
                new MarkingInfoCollectorByHostedDetailItem());
        }
    }
}
