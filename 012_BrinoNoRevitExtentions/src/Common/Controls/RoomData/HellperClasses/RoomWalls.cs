/*
 * Gathers a room's boundary curves from Revit, records hosted family instances against wall
 * boundary lines, completes and assigns materials to room-wall rows held in DataTables, and
 * samples spatial elements around an element's bounding box. The boundary helpers build on one
 * another: the loop-preserving segment reader feeds both curve collectors, and those feed the
 * nearest-curve lookup and the merged-line builder. The DataTable methods work on tables whose
 * columns and rows are prepared by their callers. They change rows in place, delete rows and call
 * AcceptChanges. Most helpers swallow exceptions and return null, so callers must check for null
 * rather than expect an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BrinoNo.Common;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Revit.Extentions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Extentions.Common.Controls.RoomData.Classes;
using BrinoNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses;

namespace BrinoNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    public partial class RoomWalls
    {
        /// <summary>
        /// Flattens every boundary loop the room reports into one list, keeping Revit's order with
        /// each loop's segments in turn. Loop structure is lost, so callers that must tell an outer
        /// loop from an inner one use GetBoundarySegmentArrayArray instead. Any exception, for
        /// example from a null room, yields null rather than an empty list.
        /// </summary>
        public static List<BoundarySegment> GetBoundarySegments(SpatialElement oRoom)
        {
            try
            {
                List<BoundarySegment> oBoundarySegmentsList = new List<BoundarySegment>();
                //Obtain a list of the enclosing boundaries
                SpatialElementBoundaryOptions oBoundaryOptions = new SpatialElementBoundaryOptions();
                IList<IList<BoundarySegment>> oBoundarySegmentArrayArray = oRoom.GetBoundarySegments(oBoundaryOptions);
                foreach (IList<BoundarySegment> oBoundarySegmentArray in oBoundarySegmentArrayArray)
                {
                    foreach (BoundarySegment oBoundarySegment in oBoundarySegmentArray)
                    {
                        oBoundarySegmentsList.Add(oBoundarySegment);

                    }
                }
                return oBoundarySegmentsList;
            }
            catch (Exception e)
            {
            }

            return null;
        }
        /// <summary>
        /// Same traversal as GetBoundarySegments, but each boundary loop becomes its own inner
        /// list, so loop membership and segment order are kept. Both the outer and the inner lists
        /// are newly built Lists. Any exception returns null.
        /// </summary>
        public static List<List<BoundarySegment>> GetBoundarySegmentArrayArray(SpatialElement oRoom)
        {
            try
            {
                List<List<BoundarySegment>> oBoundarySegmentsList = new List<List<BoundarySegment>>();
                //Obtain a list of the enclosing boundaries
                SpatialElementBoundaryOptions oBoundaryOptions = new SpatialElementBoundaryOptions();
                IList<IList<BoundarySegment>> oBoundarySegmentArrayArray = oRoom.GetBoundarySegments(oBoundaryOptions);
                foreach (IList<BoundarySegment> oBoundarySegmentArray in oBoundarySegmentArrayArray)
                {
                    List<BoundarySegment> boundarySegments = new List<BoundarySegment>();
                    foreach (BoundarySegment oBoundarySegment in oBoundarySegmentArray)
                    {
                        boundarySegments.Add(oBoundarySegment);
                    }
                    oBoundarySegmentsList.Add(boundarySegments);

                }
                return oBoundarySegmentsList;
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Returns the curves of every boundary segment whose element has the same UniqueId as the
        /// given wall, in boundary order. Several are returned when the wall contributes more than
        /// one segment. If nothing matches, the result is null, never an empty list, which is why
        /// GetBoundaryLineFull tests for null before Count. A null wall throws on UniqueId, and the
        /// catch turns that into null as well.
        /// </summary>
        public static List<Curve> GetBoundaryCurves(SpatialElement room, Wall wall)
        {

            try
            {
                var curves = new List<Curve>();

                var bss = GetBoundarySegmentArrayArray(room);
                if (bss != null)
                {
                    foreach (var bs in bss)
                    {
                        foreach (var b in bs)
                        {
                            // Segments whose element cannot be resolved are skipped without
                            // stopping the scan of the remaining segments.
                            var e = CollectorUtils.GetElement(room.Document, b.ElementId);
                            if (e != null)
                            {
                                if (e is Wall)
                                {
                                    var w = e as Wall;
                                    if (w != null && w.UniqueId == wall.UniqueId)
                                    {
                                        var c = b.GetCurve();
                                        if (c != null)
                                        {
                                            curves.Add(c);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (curves.Count > 0)
                {
                    return curves;
                }

            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Projects the point onto every boundary curve of the room, sorts the curves by distance
        /// from the point to that projection, and returns the closest one. Because orderby is a
        /// stable sort, ties go to the curve that comes first in boundary order. For example, a
        /// point 1 ft from curve A and 3 ft from curve B yields A. When the room has no usable
        /// curves, GetBoundaryCurves returns null, the query throws, and the catch returns null.
        /// </summary>
        public static Curve GetBoundaryCurveAtPointNearest(SpatialElement room, XYZ point)
        {
            try
            {


                var curves = GetBoundaryCurves(room);


                var source = curves;

                var dir_lengths_orders =
                    from item in source
                    select new { Dir = item, pp = ProjectionUtils.GetPointProjected(item, point) } into a
                    let dist = point.DistanceTo(a.pp)
                    orderby dist
                    select new { dist, item = a.Dir };

                var f = dir_lengths_orders.FirstOrDefault().item;

                return f;



            }
            catch (Exception e)
            {
            }
            return null;

        }

        /// <summary>
        /// Collects the curve of every boundary segment that has a valid element id, across all
        /// loops, in boundary order. Segments with InvalidElementId are left out, so the result
        /// need not form a closed loop. Returns null when no curve is collected.
        /// </summary>
        public static List<Curve> GetBoundaryCurves(SpatialElement room)
        {

            try
            {
                var curves = new List<Curve>();

                var bss = GetBoundarySegmentArrayArray(room);
                if (bss != null)
                {
                    foreach (var bs in bss)
                    {
                        foreach (var b in bs)
                        {
                            if (b.ElementId != null && b.ElementId != ElementId.InvalidElementId)
                            {
                                var c = b.GetCurve();
                                if (c != null)
                                {
                                    curves.Add(c);
                                }
                            }


                        }
                    }
                }

                if (curves.Count > 0)
                {
                    return curves;
                }

            }
            catch (Exception e)
            {
            }

            return null;
        }
        /// <summary>
        /// Adds one row to dtHostedObjects for each family-instance row whose HostId is this wall.
        /// Each row stores the instance's distance to the boundary line and a Qualified flag. An
        /// instance qualifies when it lies within the wall width of the line, first measured in 3D
        /// and then, if that fails, measured again after dropping the point to the line's height.
        /// HostId records jointToWall when one is given, while HostElement is always oWall.
        /// </summary>
        public static void SetDistance2HostedObject(UIApplication uiApp, DataTable dtHostedObjects, DataTable dtFamilyInstances, Line oLine, Wall oWall, SpatialElement oRoom, int zaltezaId, Wall jointToWall = null)
        {
            DataView oView = dtFamilyInstances.DefaultView;
            // This sets the RowFilter on the table's shared DefaultView, and the filter stays in
            // place after the method returns.
            oView.RowFilter = "HostId=" + oWall.Id.IntegerValue.ToString();
            foreach (DataRowView rowView in oView)
            {
                // The three location columns must hold boxed doubles. A DBNull or any other type
                // makes the unboxing cast throw, and nothing in this method catches it.
                XYZ point = new XYZ((double)rowView.Row["LocationPointX"], (double)rowView.Row["LocationPointY"], (double)rowView.Row["LocationPointZ"]);
                double dist = oLine.Distance(point);

                DataRow drHostedObject = dtHostedObjects.NewRow();
                drHostedObject["Type"] = dtFamilyInstances.TableName;
                drHostedObject["zaltezaId"] = zaltezaId;
                drHostedObject["HostId"] = jointToWall != null ? jointToWall.Id.IntegerValue : oWall.Id.IntegerValue;
                drHostedObject["HostElement"] = oWall;
                drHostedObject["HostedId"] = rowView.Row["Id"];
                drHostedObject["HostedElement"] = rowView.Row["ElementObject"];
                // When neither test passes, Qualified is not assigned on the new row.
                if (oWall.Width > dist)
                {
                    drHostedObject["Qualified"] = true;
                }
                else
                {
                    // The second test only applies when the point's height lies between the line's
                    // start Z and that Z plus the room's unbounded height less 0.01. Example: wall
                    // width 0.5, line at Z 0, room height 10, and an instance at height 3 and 0.2
                    // off the line in plan. The 3D distance is about 3, which fails. Height 3 lies
                    // within 0 to 9.99, the flattened distance is 0.2, and the instance qualifies.
                    if (point.Z >= CurveUtils.GetEndPoint(oLine, 0).Z &&
                         point.Z <= (CurveUtils.GetEndPoint(oLine, 0).Z + SpatialElementUtils.GetUnboundedHeight(oRoom) - 0.01))
                    {
                        XYZ point1 = new XYZ(point.X, point.Y, CurveUtils.GetEndPoint(oLine, 0).Z);
                        dist = oLine.Distance(point1);
                        if (oWall.Width > dist)
                        {
                            drHostedObject["Qualified"] = true;

                            // The projected point is written only when the table defines all three
                            // Qualified coordinate columns, so tables without them still work.
                            if (dtHostedObjects.Columns.Contains("QualifiedX") &&
                                       dtHostedObjects.Columns.Contains("QualifiedY") &&
                                         dtHostedObjects.Columns.Contains("QualifiedZ"))
                            {
                                var r = oLine.Project(point);
                                if (r != null)
                                {
                                    var qualifiedPoint = r.XYZPoint;
                                    drHostedObject["QualifiedX"] = qualifiedPoint.X;
                                    drHostedObject["QualifiedY"] = qualifiedPoint.Y;
                                    drHostedObject["QualifiedZ"] = qualifiedPoint.Z;
                                }
                            }



                        }
                    }
                }


                // This holds the last distance computed. After the second test runs, that is the
                // flattened distance, not the 3D one.
                drHostedObject["Distance2Host"] = dist;


                dtHostedObjects.Rows.Add(drHostedObject);


            }



        }

        /// <summary>
        /// Completes rows of dtRoomsWalls that lack a WallId by borrowing wall and room data from a
        /// neighbouring row whose line touches this row's line end to end. Rows that remain
        /// unmatched are then deleted from both tables. Each remaining row is given the interior or
        /// exterior material of its wall, depending on which side of the wall the room lies. Rows
        /// left without material afterwards copy it from another row of the same wall.
        /// </summary>
        public static void SetWallData(UIApplication app, DataTable dtRoomsWalls, DataTable dtDisplyData)
        {
            DataView dvModules = new DataView(dtRoomsWalls, "WallId is null", "", DataViewRowState.CurrentRows);

            foreach (DataRowView rView in dvModules)
            {
                DataRow dr = rView.Row;

                bool convert = false;

                // A neighbour matches when each coordinate of its line end is within 0.001 of this
                // row's line start, using open bounds on both sides. Example: 12.5004 against 12.5
                // differs by 0.0004 and matches. Invariant culture keeps '.' as the decimal
                // separator that the DataView expression parser expects.
                string filterString = string.Format("WallId is not null AND ({0} - {1}) > (-0.001) " +
                                                       " AND ({0} - {1}) < (0.001) ",
                                                       "LineEndX", Convert.ToString(dr["LineStartX"], CultureInfo.InvariantCulture));

                filterString +=
                      string.Format(" AND ({0} - {1}) > (-0.001) AND ({0} - {1}) < (0.001) ",
                             "LineEndY", Convert.ToString(dr["LineStartY"], CultureInfo.InvariantCulture));

                filterString +=
                     string.Format(" AND ({0} - {1}) > (-0.001) AND ({0} - {1}) < (0.001) ",
                             "LineEndZ", Convert.ToString(dr["LineStartZ"], CultureInfo.InvariantCulture));


                // The loop runs at most twice. The first pass looks for a row ending where this
                // row starts. The second pass, with convert set, looks for a row starting where
                // this row ends. A lone match whose WallElement is a Wall ends the search, and so
                // does failing the second pass. Each iteration builds a new DataView, so rows
                // filled earlier in this loop can serve as neighbours for later ones.
                while (true)
                {

                    DataView dv = new DataView(dtRoomsWalls, filterString, "", DataViewRowState.CurrentRows);
                    if (dv.Count != 1 && convert)
                    {
                        break;
                    }

                    if (dv.Count == 1 && dv[0]["WallElement"] is Wall)
                    {
                        // The neighbour's data is copied only when Check4Gap returns true for this
                        // row's zaltezaId. Otherwise the row keeps a null WallId and is deleted
                        // below.
                        if (Check4Gap(dtRoomsWalls, int.Parse(dr["zaltezaId"].ToString())))
                        {
                            dr["WallId"] = dv[0]["WallId"];
                            dr["WallElement"] = dv[0]["WallElement"];
                            dr["WallHeight"] = dv[0]["WallHeight"];
                            dr["RoomId"] = dv[0]["RoomId"];
                            dr["RoomElement"] = dv[0]["RoomElement"];

                            // The display row receives the WallId only when exactly one display
                            // row shares this zaltezaId.
                            DataView dvDisplayData = new DataView(dtDisplyData, "zaltezaId=" + dr["zaltezaId"]?.ToString(), "", DataViewRowState.CurrentRows);
                            if (dvDisplayData.Count == 1)
                            {
                                dvDisplayData[0]["WallId"] = dr["WallId"];
                            }
                        }

                        break;
                    }

                    if (convert)
                    {
                        break;
                    }
                    else
                    {
                        //نقوم بتغيير ترتيب نقطة البداية والنهاية
                        filterString = string.Format("WallId is not null AND ({0} - {1}) > (-0.001)  AND ({0} - {1}) < (0.001) ",
                                                      "LineStartX", Convert.ToString(dr["LineEndX"], CultureInfo.InvariantCulture));

                        filterString += string.Format(" AND ({0} - {1}) > (-0.001)  AND ({0} - {1}) < (0.001) ",
                                                "LineStartY", Convert.ToString(dr["LineEndY"], CultureInfo.InvariantCulture));

                        filterString += string.Format(" AND ({0} - {1}) > (-0.001)  AND ({0} - {1}) < (0.001) ",
                                                "LineStartZ", Convert.ToString(dr["LineEndZ"], CultureInfo.InvariantCulture));
                        convert = true;

                    }

                }
            }

            // Rows still without a wall are removed from both tables. AcceptChanges then commits
            // the deletions, which takes them out of the Rows collection before the material loop
            // reads fields from every row there.
            DataView dvDeletedData = new DataView(dtDisplyData, "WallId is NULL", "", DataViewRowState.CurrentRows);

            foreach (DataRowView rView in dvDeletedData)
            {
                rView.Delete();
            }

            DataView dvDeletedData1 =
                   new DataView(dtRoomsWalls, "WallId is NULL", "", DataViewRowState.CurrentRows);

            foreach (DataRowView rView in dvDeletedData1)
            {
                rView.Delete();
            }

            dtDisplyData.AcceptChanges();
            dtRoomsWalls.AcceptChanges();

            dtRoomsWalls.DefaultView.RowFilter = "";

            #region Adjust Material Data
            // Wall.Orientation points toward the wall's exterior side. Comparing it with the
            // boundary line tells whether the room is on the interior or the exterior side of the
            // wall.
            foreach (DataRow item in dtRoomsWalls.Rows)
            {
                try
                {
                    Element elem = item["WallElement"] as Element;
                    if (elem is Wall)
                    {
                        Wall wall = item["WallElement"] as Wall;
                        if (wall != null)
                        {
                            if (wall.Orientation != null)
                            {
                                XYZ orientation = wall.Orientation;
                                XYZ norOrientation = orientation.Normalize();

                                SpatialElement room = item["RoomElement"] as SpatialElement;

                                XYZ origin = new XYZ(double.Parse(item["LineStartX"].ToString()),
                                                     double.Parse(item["LineStartY"].ToString()),
                                                     double.Parse(item["LineStartZ"].ToString()));

                                XYZ endPoint = new XYZ(double.Parse(item["LineEndX"].ToString()),
                                                       double.Parse(item["LineEndY"].ToString()),
                                                       double.Parse(item["LineEndZ"].ToString()));

                                XYZ sub = endPoint - origin;

                                XYZ midPoint = (origin + endPoint) / 2.0;

                                XYZ originProj = sub.Normalize();

                                double angle = originProj.AngleTo(orientation);

                                // A boundary line that runs parallel or antiparallel to the
                                // orientation crosses the wall's thickness, as at a wall end, so
                                // it has no interior or exterior side. Such rows are skipped here
                                // and keep a null Material for the fill-in pass below.
                                if (Math.Abs(Math.PI - angle) < 0.001 | Math.Abs(angle) < 0.001)
                                {
                                    continue;
                                }

                                // The check point is half the wall width from the line's midpoint,
                                // against the orientation. Example: for width 0.6 it lies 0.3
                                // behind the midpoint. If the line lies on the wall's interior
                                // face with the room beyond it, this point falls inside the room
                                // and the interior material is used. If the line lies on the
                                // exterior face, the point falls inside the wall and the exterior
                                // material is used.
                                XYZ checkPoint = midPoint + norOrientation * wall.Width / 2.0 * -1.0;

                                int MaterialId = 0;
                                string strMaterial = "";

                                if (SpatialElementUtils.IsPointInSpatialElement(room, checkPoint))
                                {
                                    // MaterialId is passed by ref and is set by the WallMaterials
                                    // call. It is written back only when the table has a
                                    // MaterialId column.
                                    strMaterial = WallMaterials.GetWallInteriorMaterial(ref wall, ref MaterialId);
                                    item["Material"] = strMaterial;
                                    if (dtRoomsWalls.Columns.Contains("MaterialId"))
                                    {
                                        item["MaterialId"] = MaterialId;
                                    }
                                }
                                else
                                {
                                    strMaterial = WallMaterials.GetWallExteriorMaterial(ref wall, ref MaterialId);
                                    item["Material"] = strMaterial;
                                    if (dtRoomsWalls.Columns.Contains("MaterialId"))
                                    {
                                        item["MaterialId"] = MaterialId;
                                    }
                                }
                            }

                        }

                    }
                }
                catch (Exception e)
                {

                }
            }

            // Rows with no material take the material of another row of the same wall. The view is
            // sorted by zaltezaId, so the lowest zaltezaId that has a material is used.
            DataView dvNotMAterial = new DataView(dtRoomsWalls, "Material is NULL", "zaltezaId", DataViewRowState.CurrentRows);
            foreach (DataRowView rowView in dvNotMAterial)
            {
                try
                {
                    // A row whose wall has no other row carrying a material keeps a null Material.
                    DataView dvNotMAterial1 = new DataView(dtRoomsWalls, "WallId=" + rowView["WallId"].ToString() + " AND Material is Not NULL", "zaltezaId", DataViewRowState.CurrentRows);
                    if (dvNotMAterial1.Count > 0)
                    {
                        rowView["Material"] = dvNotMAterial1[0]["Material"];
                        if (dtRoomsWalls.Columns.Contains("MaterialId"))
                        {
                            rowView["MaterialId"] = dvNotMAterial1[0]["MaterialId"];
                        }
                    }
                }
                catch (Exception e)
                {
                }
            }


            // Rows that have a material but no id take the id from a row of the same wall with an
            // identical material name. Single quotes are doubled so the name stays a valid filter
            // literal, so Paint 'A' becomes 'Paint ''A'''.
            if (dtRoomsWalls.Columns.Contains("MaterialId"))
            {
                DataView dvNotMAterial2 = new DataView(dtRoomsWalls, "MaterialId is NULL", "zaltezaId", DataViewRowState.CurrentRows);
                foreach (DataRowView rowView in dvNotMAterial2)
                {
                    try
                    {
                        DataView dvNotMAterial3 = new DataView(dtRoomsWalls, "WallId=" + rowView["WallId"].ToString() + " AND Material='" + rowView["Material"].ToString().Replace("'", "''") + "' AND MaterialId is Not NULL", "zaltezaId", DataViewRowState.CurrentRows);
                        if (dvNotMAterial3.Count > 0)
                        {
                            rowView["MaterialId"] = dvNotMAterial3[0]["MaterialId"];
                        }
                    }
                    catch (Exception e)
                    {

                    }
                }
            }





            #endregion
        }

        /// <summary>
        /// Records the first check point found for each spatial element, keyed by element id. All
        /// points that hit no element share the single key -1. Later points for a key already
        /// present are ignored, so the count of keys is the number of distinct rooms or spaces
        /// touched plus at most one entry for no room.
        /// </summary>
        private static void AddElement(ref Dictionary<int, ZaltezaCheckPointRoom> rd, Element oElement, XYZ checkPoint)
        {
            try
            {
                if (oElement == null)
                {
                    if (!rd.ContainsKey(-1))
                    {
                        rd.Add(-1, new ZaltezaCheckPointRoom(checkPoint, oElement as SpatialElement));
                    }
                }
                else
                {
                    if (!rd.ContainsKey(oElement.Id.IntegerValue))
                    {
                        rd.Add(oElement.Id.IntegerValue, new ZaltezaCheckPointRoom(checkPoint, oElement as SpatialElement));
                    }
                }
            }
            catch (Exception e)
            {
            }

        }

        /// <summary>
        /// Finds which spatial elements lie beside the element by testing points taken from its
        /// bounding box, each shifted one step along orient. The box's two opposite corners are
        /// tested first, in the element's phase. The full sampling runs only when they disagree or
        /// the element is a wall. It walks a vertical column at the min corner, one at the max
        /// corner, and then columns spaced one step apart along the horizontal diagonal of the
        /// box's bottom face.
        /// </summary>
        private static Dictionary<int, ZaltezaCheckPointRoom> CalculateNotHosted(UIApplication uiApp, Element oElement, BoundingBoxXYZ bb, XYZ orient)
        {
            Dictionary<int, ZaltezaCheckPointRoom> dOpeningRooms = new Dictionary<int, ZaltezaCheckPointRoom>();
            Phase phase = PhaseUtils.GetPhase(oElement);
            XYZ CheckPoint = bb.Min + orient * NOT_HOSTED_HOLES_CALCULATION_STEP;
            SpatialElement sElement = SpatialElementUtils.GetSpatialElementAtPoint(uiApp.ActiveUIDocument.Document, phase, CheckPoint, false);
            AddElement(ref dOpeningRooms, sElement, CheckPoint);
            CheckPoint = bb.Max + orient * NOT_HOSTED_HOLES_CALCULATION_STEP;
            sElement = SpatialElementUtils.GetSpatialElementAtPoint(uiApp.ActiveUIDocument.Document, phase, CheckPoint, false);
            AddElement(ref dOpeningRooms, sElement, CheckPoint);
            // When both corners find the same element, or both find none, a non-wall element skips
            // the dense sampling and the result has one entry.
            if (dOpeningRooms.Count > 1 | oElement is Wall)
            {
                XYZ pnt_1 = bb.Min;
                XYZ pnt_2 = new XYZ(bb.Min.X, bb.Min.Y, bb.Max.Z);
                XYZ projection_vector = pnt_2 - pnt_1;
                XYZ norm = projection_vector.Normalize();
                if (!norm.IsAlmostEqualTo(XYZ.Zero))
                {
                    // Starting k at 1 skips the min corner, which was already tested. The walk
                    // stops once the point rises above the box top, and 99999 only caps the count.
                    // Example with a step of 0.5 and a height of 2: offsets 0.5, 1, 1.5 and 2 are
                    // tested, and 2.5 stops the loop.
                    for (int k = 1; k <= 99999; k++)
                    {


                        try
                        {
                            XYZ now_i_point = pnt_1 + norm * NOT_HOSTED_HOLES_CALCULATION_STEP * k;

                            if (now_i_point.Z > pnt_2.Z)
                            {
                                break;
                            }


                            CheckPoint = now_i_point + orient * NOT_HOSTED_HOLES_CALCULATION_STEP;

                            sElement = SpatialElementUtils.GetSpatialElementAtPoint(uiApp.ActiveUIDocument.Document, phase, CheckPoint, false);
                            AddElement(ref dOpeningRooms, sElement, CheckPoint);
                        }
                        catch (Exception e)
                        {

                        }



                    }
                }

                // This second column rises from the bottom of the max corner to the max corner
                // itself, so the max corner is tested again. AddElement ignores the repeat.
                pnt_1 = new XYZ(bb.Max.X, bb.Max.Y, bb.Min.Z);
                pnt_2 = bb.Max;
                projection_vector = pnt_2 - pnt_1;
                norm = projection_vector.Normalize();
                if (!norm.IsAlmostEqualTo(XYZ.Zero))
                {
                    for (int k = 1; k <= 99999; k++)
                    {
                        try
                        {
                            XYZ now_i_point = pnt_1 + norm * NOT_HOSTED_HOLES_CALCULATION_STEP * k;
                            if (now_i_point.Z > pnt_2.Z)
                            {
                                break;
                            }
                            CheckPoint = now_i_point + orient * NOT_HOSTED_HOLES_CALCULATION_STEP;
                            sElement = SpatialElementUtils.GetSpatialElementAtPoint(uiApp.ActiveUIDocument.Document, phase, CheckPoint, false);
                            AddElement(ref dOpeningRooms, sElement, CheckPoint);
                        }
                        catch (Exception e)
                        {

                        }


                    }
                }



                XYZ pnt_start = bb.Min;
                XYZ pnt_2t = new XYZ(bb.Max.X, bb.Max.Y, bb.Min.Z);
                // Interior columns exist only when the bottom diagonal is longer than one step.
                // Otherwise only the two corner columns are sampled.
                double dist = pnt_start.DistanceTo(pnt_2t);
                if (dist > NOT_HOSTED_HOLES_CALCULATION_STEP)
                {
                    XYZ pnt_e = new XYZ(bb.Min.X, bb.Min.Y, bb.Max.Z);
                    XYZ base_vector = pnt_2t - pnt_start;
                    XYZ base_norm = base_vector.Normalize();



                    // Each k shifts both ends of a vertical column by k steps along the diagonal,
                    // and the inner loop walks that column upward as above. Example: diagonal 1.2
                    // and step 0.5 give columns at 0.5 and 1.0, and 1.5 stops the loop.
                    for (int k = 1; k <= 99999; k++)
                    {
                        try
                        {
                            if (NOT_HOSTED_HOLES_CALCULATION_STEP * k > dist)
                            {
                                break;
                            }

                            pnt_1 = pnt_start + base_norm * NOT_HOSTED_HOLES_CALCULATION_STEP * k;
                            pnt_2 = pnt_e + base_norm * NOT_HOSTED_HOLES_CALCULATION_STEP * k;
                            projection_vector = pnt_2 - pnt_1;
                            norm = projection_vector.Normalize();
                            if (!norm.IsAlmostEqualTo(XYZ.Zero))
                            {
                                for (int i = 1; i <= 99999; i++)
                                {
                                    try
                                    {
                                        XYZ now_i_point = pnt_1 + norm * NOT_HOSTED_HOLES_CALCULATION_STEP * i;
                                        if (now_i_point.Z > pnt_2.Z)
                                        {
                                            break;
                                        }
                                        CheckPoint = now_i_point + orient * NOT_HOSTED_HOLES_CALCULATION_STEP;
                                        sElement = SpatialElementUtils.GetSpatialElementAtPoint(uiApp.ActiveUIDocument.Document, phase, CheckPoint, false);
                                        AddElement(ref dOpeningRooms, sElement, CheckPoint);
                                    }
                                    catch (Exception e)
                                    {

                                    }


                                }
                            }
                        }
                        catch (Exception e)
                        {

                        }


                    }

                }
            }


            return dOpeningRooms;


        }

        /// <summary>
        /// Merges the wall's boundary pieces in this room into a single line. One piece is returned
        /// as it is if it is a Line. Several pieces must all be Lines, and each must start within
        /// 0.0001 of the previous piece's end in boundary order. The result then runs from the
        /// first piece's start to the last piece's end. Example: (0,0)-(5,0) followed by
        /// (5,0)-(8,0) gives (0,0)-(8,0). Any arc, gap or out-of-order piece gives null.
        /// </summary>
        public static Line GetBoundaryLineFull(SpatialElement room, Wall wall)
        {

            try
            {


                var curves = GetBoundaryCurves(room, wall);

                if (curves != null)
                {

                    if (curves.Count == 1)
                    {
                        if (curves[0] is Line)
                        {
                            return curves[0] as Line;
                        }
                        else
                        {
                            return null;
                        }

                    }
                    else if (curves.Count > 1)
                    {

                        if (curves[0] is Line)
                        {
                            var lineStart = curves[0] as Line;
                            var startPoint = CurveUtils.GetEndPoint(lineStart, 0);
                            XYZ lastPoint = null;
                            for (var i = 1; i <= (curves.Count - 1); i++)
                            {

                                if (curves[i] is Line)
                                {
                                    var lineAfter = curves[i] as Line;


                                    double d1 = CurveUtils.GetEndPoint(lineAfter, 0).DistanceTo(CurveUtils.GetEndPoint(lineStart, 1));


                                    if (Math.Abs(d1) < 0.0001)
                                    {
                                        lastPoint = CurveUtils.GetEndPoint(lineAfter, 1);
                                        // lineStart moves to the piece just accepted, so the next
                                        // gap is measured from that piece's end.
                                        lineStart = lineAfter.Clone() as Line;
                                    }
                                    else
                                    {
                                        return null;
                                    }



                                }
                                else
                                {
                                    return null;
                                }






                            }
                            if (lastPoint != null)
                            {
                                Line l = LineUtils.NewLineBound(startPoint, lastPoint);
                                return l;
                            }
                            else
                            {
                                return null;
                            }

                        }
                        else
                        {
                            return null;
                        }








                    }



                }


            }
            catch (Exception e)
            {
                return null;
            }
            return null;

        }



    }
}
