/*
 * Groups three settable flags and a Revit BoundingBoxXYZ region; it has no logic of its own.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.SmartSheets.Classes
{
    internal class CropInfo
    {
        public bool CropBoxVisible { get; set; }

        public bool AnnotationCrop { get; set; }

        public bool CroppingEnalbed { get; set; }

        public BoundingBoxXYZ CropRegion { get; set; }
    }
}
