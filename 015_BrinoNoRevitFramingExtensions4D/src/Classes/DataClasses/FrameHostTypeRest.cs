using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace BrinoNo.Repository.FrameHostRest
{
    /// <summary>
    /// The hosts whose part pictures differ: walls have their own, every other host the floor's.
    /// </summary>
    public static class FrameHostTypeRest
    {
        public const FrameHostType Steel = FrameHostType.WallFrame;

        public const FrameHostType Wood = FrameHostType.FloorFrame;
    }
}
