using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// An element that views, frames or dimensions are made for, with its directions once they
    /// are set.
    /// </summary>
    public class FramingHost
    {
        public FramingHost(Element element)
        {
            DirectFrameHost = element;
            ParentHost = element;
        }

        public Element DirectFrameHost { get; }

        /// <summary>
        /// The element whose frame this is: the host itself unless it is set to the host it belongs to.
        /// </summary>
        public Element ParentHost { get; set; }

        public Document Document => DirectFrameHost?.Document;

        public FrameVectors Fv { get; set; }

        public bool IsWall()
        {
            return ParentHost is Wall;
        }

        public bool IsFloorRoof()
        {
            return ParentHost is Floor || ParentHost is RoofBase;
        }

        /// <summary>
        /// The host's layers changed: its frames whose layer is gone are dropped, to be framed again.
        /// </summary>
        public void FrameHostStructureChanged()
        {
            var frames = FramePersistance.GetFrames(ParentHost);
            frames.RemoveAll(x => x.LayerInfo?.MainLayer == null);
            FramePersistance.Save(ParentHost, frames);
        }
    }
}
