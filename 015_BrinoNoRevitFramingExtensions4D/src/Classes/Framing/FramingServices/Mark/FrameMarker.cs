using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public static class FrameMarker
    {
        public const string CutAndVolumeParameterName = "FM SortMarkCutAndVolume";

        /// <summary>
        /// Gives a frame element the key it is sorted by after its host's mark: its cut length and
        /// its volume, in feet, as "length;volume".
        /// </summary>
        public static void SetSortMarkCutAndVolumeForFrameElement(Element element)
        {
            double length = element.GetLocationCurveCurve()?.Length ?? 0;
            double volume = element.get_Geometry(new Options())?.OfType<Solid>().Sum(x => x.Volume) ?? 0;
            element.SetParameterValue(CutAndVolumeParameterName, string.Format(CultureInfo.InvariantCulture, "{0:0.###};{1:0.###}", length, volume));
        }
    }
}
