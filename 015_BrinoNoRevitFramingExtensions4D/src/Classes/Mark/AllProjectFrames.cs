using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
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
            elementsByHost = new List<Tuple<FramingHost, List<FamilyInstance>>>();
            partsByHost = new List<Tuple<FramingHost, List<Part>>>();
            foreach (var host in GetAllProjectFrameHostEvenNotFramedSingularCategory(doc))
            {
                var hostMembers = members.Where(x => x.Host.Id == host.Id).ToList();
                var parts = PartUtils.GetAssociatedParts(doc, host.Id, false, true).Select(doc.GetElement).OfType<Part>().ToList();
                if (hostMembers.Any())
                    elementsByHost.Add(Tuple.Create(new FramingHost(host), hostMembers));
                if (parts.Any())
                    partsByHost.Add(Tuple.Create(new FramingHost(host), parts));
            }
            return elementsByHost.SelectMany(x => x.Item2).ToList();
        }
    }
}
