using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.StudPlateRules.Portal
{
    public static class WallStudSelectionManager
    {
        /// <summary>
        /// The user picks a framing member; its frame host with the host's frames comes back, or
        /// null when the pick is cancelled or (as asked) the host is not framed, lies on an arc or
        /// is not a host of the running tool.
        /// </summary>
        public static WallAndFrames GetSingleFrameFromStud(UIDocument uiDoc, out FamilyInstance stud, string prompt, ISelectionFilter filter,
            bool onlyFramedHosts, bool allowArcHosts, bool onlyValidFrameHosts)
        {
            stud = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, filter, prompt, out XYZ _) as FamilyInstance;
            FramingHost host = StudInfo.GetStudInfoFromElement(stud)?.GetFrameHost(uiDoc.Document);
            if (host == null)
            {
                return null;
            }
            var hostAndFrames = new WallAndFrames(host, FramePersistance.GetFrames(host.ParentHost));
            if (onlyFramedHosts && hostAndFrames.Frames.Count == 0 || !allowArcHosts && hostAndFrames.IsArc()
                || onlyValidFrameHosts && !GLOBAL_STATE.IsValidFrameHostPredicate()(host.ParentHost))
            {
                return null;
            }
            return hostAndFrames;
        }
    }

    public static class StudSelectionManager
    {
        /// <summary>
        /// The member of the frames the user picks, and where it was clicked; null when the pick is
        /// cancelled.
        /// </summary>
        public static FamilyInstance GetSingleStud(UIDocument uiDoc, List<TotalFrame> frames, out XYZ point, string prompt, ISelectionFilter filter)
        {
            var member = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, filter, prompt, out point) as FamilyInstance;
            return member != null && frames.Any(f => f.GetAllFrameBeams(uiDoc.Document, true, true).Any(b => b.Id == member.Id)) ? member : null;
        }
    }

    /// <summary>
    /// Lets the user pick only a framing member that runs up its frame: a stud of a wall, a joist of
    /// a floor.
    /// </summary>
    public class VerticalJoistOrStudLineSelectionFilter : ISelectionFilter
    {
        private readonly Document _doc;

        public VerticalJoistOrStudLineSelectionFilter(Document doc)
        {
            _doc = doc;
        }

        public bool AllowElement(Element element)
        {
            XYZ up = StudInfo.GetStudInfoFromElement(element)?.GetFrameHost(_doc)?.Fv?.BottomToTop;
            XYZ direction = element.GetLocationCurveLine()?.Direction;
            return up != null && direction != null && direction.IsParallel(up);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
