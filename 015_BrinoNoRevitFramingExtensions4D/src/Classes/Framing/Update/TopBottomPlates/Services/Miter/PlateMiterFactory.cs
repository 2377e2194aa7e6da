/*
 * Supplies the plate miter logic for a frame and plate type, exposed to callers only through the
 * IPlatesMiter interface.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public static class PlateMiterFactory
    {
        public static IPlatesMiter Create(TotalFrame frame,StudType plateType)
        {
            // Each call builds a new SlopedNonSlopedMixedMiter; neither argument selects a
            // different implementation.
            return new SlopedNonSlopedMixedMiter(frame,plateType);
        }
    }
}
