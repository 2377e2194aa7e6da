using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrinoNo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    public partial class RoomWalls
    {
        /// <summary>
        /// Spacing of the probe points around an element that hosts no room data (100 mm).
        /// </summary>
        private const double NOT_HOSTED_HOLES_CALCULATION_STEP = 100d / 304.8;

        /// <summary>
        /// Longest boundary piece without a wall that is still taken as a gap in the wall (300 mm),
        /// e.g. where the boundary steps around a wall end or a column.
        /// </summary>
        private const double MAX_GAP_LENGTH = 300d / 304.8;

        /// <summary>
        /// True when the wall segment row is short enough to be a gap of the wall that joins it.
        /// </summary>
        private static bool Check4Gap(DataTable dtRoomsWalls, int zaltezaId)
        {
            DataRow[] rows = dtRoomsWalls.Select("zaltezaId=" + zaltezaId);
            if (rows.Length != 1)
            {
                return false;
            }
            DataRow dr = rows[0];
            XYZ start = new XYZ(Convert.ToDouble(dr["LineStartX"]), Convert.ToDouble(dr["LineStartY"]), Convert.ToDouble(dr["LineStartZ"]));
            XYZ end = new XYZ(Convert.ToDouble(dr["LineEndX"]), Convert.ToDouble(dr["LineEndY"]), Convert.ToDouble(dr["LineEndZ"]));
            return start.DistanceTo(end) <= MAX_GAP_LENGTH;
        }

        /// <summary>
        /// Width and height of a door or window, from the instance or else from its type. A value
        /// that is not found leaves the argument unchanged.
        /// </summary>
        public static void GetWidthAndHeight(FamilyInstance familyInstance, ref double width, ref double height)
        {
            if (familyInstance == null)
            {
                return;
            }
            Parameter pWidth = ParameterUtilsAc.GetParameter_InstanceOrType(familyInstance, BuiltInParameter.FAMILY_WIDTH_PARAM);
            if (pWidth != null && pWidth.StorageType == StorageType.Double && pWidth.HasValue)
            {
                width = pWidth.AsDouble();
            }
            Parameter pHeight = ParameterUtilsAc.GetParameter_InstanceOrType(familyInstance, BuiltInParameter.FAMILY_HEIGHT_PARAM);
            if (pHeight != null && pHeight.StorageType == StorageType.Double && pHeight.HasValue)
            {
                height = pHeight.AsDouble();
            }
        }

        /// <summary>
        /// Finds the lowest downward ceiling face straight above the point inside the room or
        /// space. Leaves the arguments unchanged when there is none.
        /// </summary>
        public static void GetCeilingAtPoint(UIApplication uiApp, SpatialElement spatialElement, XYZ point, ref Element ceiling, ref XYZ intersectPoint, ref Face face)
        {
            Document doc = spatialElement != null ? spatialElement.Document : uiApp.ActiveUIDocument.Document;
            double lowest = double.MaxValue;
            var options = new Options { ComputeReferences = true };
            foreach (Element oCeiling in new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Ceilings).WhereElementIsNotElementType().ToElements())
            {
                GeometryElement geometry = oCeiling.get_Geometry(options);
                if (geometry == null)
                {
                    continue;
                }
                foreach (Solid solid in geometry.OfType<Solid>())
                {
                    foreach (PlanarFace planarFace in solid.Faces.OfType<PlanarFace>())
                    {
                        if (planarFace.FaceNormal.Z > -0.999)
                        {
                            continue;
                        }
                        IntersectionResult result = planarFace.Project(point);
                        if (result == null)
                        {
                            continue;
                        }
                        XYZ hit = result.XYZPoint;
                        bool above = Math.Abs(hit.X - point.X) < 0.0001 && Math.Abs(hit.Y - point.Y) < 0.0001 && hit.Z >= point.Z;
                        if (!above || hit.Z >= lowest)
                        {
                            continue;
                        }
                        if (spatialElement != null && !SpatialElementUtils.IsPointInSpatialElement(spatialElement, point, true))
                        {
                            continue;
                        }
                        lowest = hit.Z;
                        ceiling = oCeiling;
                        intersectPoint = hit;
                        face = planarFace;
                    }
                }
            }
        }
    }
}
