using Autodesk.Revit.DB;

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
        }

        public Element DirectFrameHost { get; }

        /// <summary>
        /// The frame host this one belongs to; null for an element that stands on its own.
        /// </summary>
        public FramingHost ParentHost { get; set; }

        public FrameVectors Fv { get; set; }
    }
}
