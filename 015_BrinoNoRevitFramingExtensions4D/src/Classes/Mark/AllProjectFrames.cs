using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Mark
{
    /// <summary>
    /// The frames of a project: the hosts of the running tool's category, each with the framing
    /// members placed on it and the parts made from it.
    /// </summary>
    public static class AllProjectFrames
    {
        /// <summary>
        /// Every host of the running tool's category, framed or not.
        /// </summary>
        public static IEnumerable<Element> GetAllProjectFrameHostEvenNotFramedSingularCategory(Document doc)
        {
            return new FilteredElementCollector(doc).OfCategory(GLOBAL_STATE.GetBuiltinCategoryOfTool()).WhereElementIsNotElementType().ToElements();
        }

        /// <summary>
        /// The structural framing members of every framed host, with the members and the parts of
        /// each host; a host with neither is not framed.
        /// </summary>
        public static List<FamilyInstance> GetAllFrameElements(Document doc, out List<Tuple<FramingHost, List<FamilyInstance>>> elementsByHost,
            out List<Tuple<FramingHost, List<Part>>> partsByHost)
        {
            var members = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_StructuralFraming).OfClass(typeof(FamilyInstance))
                .Cast<FamilyInstance>().Where(x => x.Host != null).ToList();
            var hosts = GetAllProjectFrameHostEvenNotFramedSingularCategory(doc).Select(x => new FramingHost(x)).ToList();
            elementsByHost = hosts.Select(h => Tuple.Create(h, members.Where(x => x.Host.Id == h.ParentHost.Id).ToList())).Where(x => x.Item2.Any()).ToList();
            partsByHost = GetFramePartsByHost(hosts, doc);
            return elementsByHost.SelectMany(x => x.Item2).ToList();
        }

        /// <summary>
        /// The framed hosts of the running tool's category with their frames; all their frames, and
        /// every host of the category, framed or not.
        /// </summary>
        public static List<WallAndFrames> GetAllProjectFramesGroupedByHost(Document doc, out List<TotalFrame> frames, out List<Element> hostsEvenNotFramed)
        {
            hostsEvenNotFramed = GetAllProjectFrameHostEvenNotFramedSingularCategory(doc).ToList();
            var framesByHost = hostsEvenNotFramed.Select(WallAndFrames.Get).Where(x => x.Frames.Count > 0).ToList();
            frames = framesByHost.SelectMany(x => x.Frames).ToList();
            return framesByHost;
        }

        /// <summary>
        /// The members of the frames, with the pieces split from them, and the members of each
        /// frame host, found by the frame each member knows.
        /// </summary>
        public static List<FamilyInstance> GetAllElemets(List<TotalFrame> frames, Document doc, out List<Tuple<FramingHost, List<FamilyInstance>>> elementsByHost)
        {
            var members = frames.SelectMany(x => x.GetAllFrameBeams(doc, true, false)).ToList();
            elementsByHost = members.Select(x => new { Member = x, Info = StudInfo.GetStudInfoFromElement(x) }).Where(x => x.Info != null)
                .GroupBy(x => x.Info.FrameHostUID)
                .Select(x => Tuple.Create(x.First().Info.GetFrameHost(doc), x.Select(m => m.Member).ToList()))
                .Where(x => x.Item1 != null).ToList();
            return members;
        }

        /// <summary>
        /// The parts made from each host; a host without parts is left out.
        /// </summary>
        public static List<Tuple<FramingHost, List<Part>>> GetFramePartsByHost(IEnumerable<FramingHost> hosts, Document doc)
        {
            return hosts.Select(h => Tuple.Create(h, PartUtils.GetAssociatedParts(doc, h.ParentHost.Id, false, true).Select(doc.GetElement).OfType<Part>().ToList()))
                .Where(x => x.Item2.Any()).ToList();
        }
    }
}
