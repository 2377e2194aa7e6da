using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// A frame host with the frame being framed or updated.
    /// </summary>
    public class WallFramingManager
    {
        public WallFramingManager(FramingHost frameHost, TotalFrame frame)
        {
            FrameHost = frameHost;
            Frame = frame;
        }

        public FramingHost FrameHost { get; }

        public TotalFrame Frame { get; }
    }
}
