/*
 * Gathers frame hosts from the current selection, or from a new pick when nothing is selected.
 * Each element is traced to its frame host through its stud info, filtered by the flags, and
 * wrapped together with its frames. The selection can be cleared before this loop, and the
 * accepted hosts can be selected again after it.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Selection
{
    public static class FramedHostObjectSelectionManager
    {
        /// <summary>
        /// Parts of a host's every layer are put in assemblies, not only of its framed layers.
        /// </summary>
        public static bool AllowPartAssembliesForAllLayerTypes;

        /// <summary>
        /// The frame hosts of the selected elements (hosts, or framing members of hosts) with their
        /// frames, each host once. When nothing is selected the user picks them (if asked).
        /// </summary>
        public static List<WallAndFrames> GetHostsAndFramesFromStudOrHost(Document doc, UIDocument uiDoc, string prompt,
            bool includeNotFramedHosts, bool includeArcHosts, bool includeHostsOfOtherTools, bool clearSelection, bool selectHosts, bool promptWhenNothingSelected)
        {
            List<Element> elements = SelectionUtils.GetSelectionElements(uiDoc);
            if (elements.Count == 0 && promptWhenNothingSelected)
            {
                // If the user cancels the pick, the exception is caught and the list stays empty,
                // so an empty result is returned.
                try
                {
                    elements = uiDoc.Selection.PickObjects(ObjectType.Element, prompt).Select(doc.GetElement).ToList();
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                }
            }
            if (clearSelection)
            {
                SelectionUtils.ClearSelection(uiDoc);
            }

            var result = new List<WallAndFrames>();
            foreach (Element element in elements)
            {
                // A framing member leads to the host its stud info names; when that lookup gives
                // null, the element stands for itself.
                Element host = CollectorUtils.GetElement(doc, StudInfo.GetStudInfoFromElement(element)?.FrameHostUID) ?? element;
                // This skips elements that are not host objects and hosts already added, so a host
                // selected together with its studs gives one entry. Unless hosts of other tools
                // are wanted, it also skips hosts that the global predicate rejects.
                if (!(host is HostObject) || result.Any(x => x.FrameHost.ParentHost.Id == host.Id)
                    || !includeHostsOfOtherTools && !GLOBAL_STATE.IsValidFrameHostPredicate()(host))
                {
                    continue;
                }
                var hostAndFrames = WallAndFrames.Get(host);
                // For example, a host with no frames is kept only when includeNotFramedHosts is
                // true, and an arc host only when includeArcHosts is true.
                if ((includeNotFramedHosts || hostAndFrames.Frames.Count > 0) && (includeArcHosts || !hostAndFrames.IsArc()))
                {
                    result.Add(hostAndFrames);
                }
            }
            if (selectHosts)
            {
                SelectionUtils.SelectElements(uiDoc, result.Select(x => x.FrameHost.ParentHost.Id).ToList(), true);
            }
            return result;
        }
    }
}
