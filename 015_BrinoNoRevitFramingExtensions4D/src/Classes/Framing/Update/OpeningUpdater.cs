using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public static class OpeningUpdater
    {
        /// <summary>
        /// The overlay manager of the frame whose openings are being updated; null between updates.
        /// </summary>
        public static OpeningsOverlayManager OverlayManagerSingelton { get; set; }
    }

    /// <summary>
    /// Clears the members of a frame's openings out of the way of members laid over the frame.
    /// </summary>
    public class OpeningsOverlayManager
    {
        private readonly WallFramingManager _frameManager;

        public OpeningsOverlayManager(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// Deletes the cripples above and below the openings that the ridge runs through.
        /// </summary>
        public void DeleteIntersectingTopBottomCripples(FamilyInstance ridge)
        {
            DeleteIntersecting(_frameManager.Frame.FrameOpenings.SelectMany(o => o.TopCripples.Concat(o.BottomCripples)), ridge);
        }

        /// <summary>
        /// Deletes the openings' top support headers that the external additional member runs
        /// through.
        /// </summary>
        public void DeleteTopSupportHeadersIfIntersectsExternalAdditionalElement(FamilyInstance element)
        {
            DeleteIntersecting(_frameManager.Frame.FrameOpenings.SelectMany(o => o.TopSupportHeaders), element);
        }

        private void DeleteIntersecting(IEnumerable<FrameSegment> segments, FamilyInstance element)
        {
            Document doc = _frameManager.FrameHost.Document;
            BoundingBoxXYZ box = element?.get_BoundingBox(null);
            if (box == null) return;
            var filter = new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max));
            foreach (FrameSegment segment in segments.Where(s => s.ProfileCurve != null))
            {
                var beams = segment.ProfileCurve.FramingBeamsMngr.FramingBeams;
                foreach (var beam in beams.ToList())
                {
                    var hit = beam.GetBeamAndSplittedBeams(doc).Where(x => x.Id != element.Id && filter.PassesFilter(x)).ToList();
                    if (hit.Count == 0) continue;
                    doc.Delete(beam.GetBeamAndSplittedBeams(doc).Select(x => x.Id).ToList());
                    beams.Remove(beam);
                }
            }
        }
    }
}
