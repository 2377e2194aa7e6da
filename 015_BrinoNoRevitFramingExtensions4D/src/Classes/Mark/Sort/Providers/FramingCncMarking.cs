using Autodesk.Revit.UI;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.IntersectingBeamsCollectors;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.MarkingInfoCollectors;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Mark.Sort.Providers
{
    /// <summary>
    /// The CNC marking of the frame members of one kind of host: how members are parsed, how
    /// their connected and intersecting members are found and where their marking is read from.
    /// </summary>
    public class FramingCncMarking
    {
        public FramingCncMarking(UIDocument uiDoc, HostType hostType, BeamParserOnlyBoundigPlanesProvider beamParserProvider,
            IConnectedParsedBeamsCollector connectedBeamsCollector, IIntersectingBeamsCollector intersectingBeamsCollector,
            MarkingInfoCollectorByHostedDetailItem markingInfoCollector)
        {
            UiDoc = uiDoc;
            HostType = hostType;
            BeamParserProvider = beamParserProvider;
            ConnectedBeamsCollector = connectedBeamsCollector;
            IntersectingBeamsCollector = intersectingBeamsCollector;
            MarkingInfoCollector = markingInfoCollector;
        }

        public UIDocument UiDoc { get; }

        public HostType HostType { get; }

        public BeamParserOnlyBoundigPlanesProvider BeamParserProvider { get; }

        public IConnectedParsedBeamsCollector ConnectedBeamsCollector { get; }

        public IIntersectingBeamsCollector IntersectingBeamsCollector { get; }

        public MarkingInfoCollectorByHostedDetailItem MarkingInfoCollector { get; }
    }
}
