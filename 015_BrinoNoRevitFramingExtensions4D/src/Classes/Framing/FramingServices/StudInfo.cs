using System;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;
using BrinoNo.ElementUtils.PersistanceUtils;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// What a framing member knows of its place: the frame host and frame it belongs to and its
    /// role there. It is kept on the member.
    /// </summary>
    public class StudInfo
    {
        private static readonly GeneralElementSchema<StudInfo> Schema =
            new GeneralElementSchema<StudInfo>(new Guid("3A9C5E27-1D4B-4F60-8B2E-6D7F9A0C1E58"), "FramingMemberInfo", "The frame a framing member belongs to.", "StudInfo");

        public string FrameHostUID { get; set; }

        public string FrameUID { get; set; }

        public StudType StudType { get; set; }

        /// <summary>
        /// Null when the element is no framing member.
        /// </summary>
        public static StudInfo GetStudInfoFromElement(Element element)
        {
            return element == null ? null : Schema.GetInfo(element);
        }

        /// <summary>
        /// Keeps this information on the member; needs an open transaction.
        /// </summary>
        public void PersistOn(Element element)
        {
            Schema.SaveInfo(element, this);
        }

        /// <summary>
        /// The member's frame host, with the directions of its frame; null when the host is gone.
        /// </summary>
        public FramingHost GetFrameHost(Document doc)
        {
            Element host = CollectorUtils.GetElement(doc, FrameHostUID);
            if (host == null)
            {
                return null;
            }
            var frame = FramePersistance.GetFrames(host).FirstOrDefault(x => x.UID == FrameUID);
            var fv = frame?.CommonWallFrameInfo.FrameV;
            return new FramingHost(host) { ParentHost = host, Fv = fv == null ? null : new FrameVectors(fv) };
        }
    }
}
