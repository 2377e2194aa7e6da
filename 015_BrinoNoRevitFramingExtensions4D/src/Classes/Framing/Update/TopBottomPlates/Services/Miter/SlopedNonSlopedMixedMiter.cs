using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services
{
    /// <summary>
    /// Mitres a frame's plates where they meet.
    /// </summary>
    public interface IPlatesMiter
    {
    }
}

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    /// <summary>
    /// Mitres the plates of one kind of a frame where sloped and level plates meet.
    /// </summary>
    public class SlopedNonSlopedMixedMiter : IPlatesMiter
    {
        public SlopedNonSlopedMixedMiter(TotalFrame frame, StudType plateType)
        {
            Frame = frame;
            PlateType = plateType;
        }

        public TotalFrame Frame { get; }

        public StudType PlateType { get; }
    }
}
