using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// The line a frame segment runs along, with the members placed on it.
    /// </summary>
    public class ProfileCurve
    {
        public ProfileCurve()
        {
        }

        public ProfileCurve(Curve curve)
        {
            SetCurve(curve);
        }

        public SerializableXYZ Start { get; set; }

        public SerializableXYZ End { get; set; }

        public FramingBeamsManager FramingBeamsMngr { get; set; } = new FramingBeamsManager();

        public XYZ GetStartPoint() => Start.GetXYZ();

        public XYZ GetEndPoint() => End.GetXYZ();

        public Line GetLine() => Line.CreateBound(GetStartPoint(), GetEndPoint());

        public Curve GetCurve() => GetLine();

        public void SetCurve(Curve curve)
        {
            Start = new SerializableXYZ(curve.GetEndPoint(0));
            End = new SerializableXYZ(curve.GetEndPoint(1));
        }

        public List<FamilyInstance> GetBeams(Document doc, bool includeSplitted)
        {
            return FramingBeamsMngr.FramingBeams.SelectMany(b => includeSplitted ? b.GetBeamAndSplittedBeams(doc) : new List<FamilyInstance> { b.GetBeam(doc) })
                .Where(b => b != null).ToList();
        }

        /// <summary>
        /// Deletes the segment's members from the model and forgets them.
        /// </summary>
        public void RemoveAllBeams(Document doc)
        {
            var ids = GetBeams(doc, true).Select(b => b.Id).ToList();
            if (ids.Count > 0)
            {
                doc.Delete(ids);
            }
            FramingBeamsMngr.FramingBeams.Clear();
        }
    }

    public class FramingBeamsManager
    {
        public List<FramingBeam> FramingBeams { get; set; } = new List<FramingBeam>();
    }

    /// <summary>
    /// A member placed on a segment, by unique id, and the pieces it was split into.
    /// </summary>
    public class FramingBeam
    {
        public string BeamUID { get; set; }

        public List<string> SplittedBeamUIDs { get; set; } = new List<string>();

        public bool HasBeam(string uniqueId)
        {
            return BeamUID == uniqueId || SplittedBeamUIDs.Contains(uniqueId);
        }

        public FamilyInstance GetBeam(Document doc)
        {
            return string.IsNullOrEmpty(BeamUID) ? null : CollectorUtils.GetElement(doc, BeamUID) as FamilyInstance;
        }

        /// <summary>
        /// The member and its split pieces that are still in the model, in order along the plate.
        /// </summary>
        public List<FamilyInstance> GetBeamAndSplittedBeams(Document doc)
        {
            return new[] { BeamUID }.Concat(SplittedBeamUIDs).Where(x => !string.IsNullOrEmpty(x))
                .Select(x => CollectorUtils.GetElement(doc, x) as FamilyInstance).Where(x => x != null).ToList();
        }
    }
}
