using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Geometry.DataClasses;
using BrinoNo.Revit.Extentions;

using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using Autodesk.Revit.Attributes;

using BrinoNo.Revit.UnitUtilities;
using Autodesk.Revit.DB.Structure;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm
    {
        // Методы
        #region GetWallEndsOrJoinedWallBothRef()
        List<DimensionedElement> GetWallEndsOrJoinedWallBothRef(Autodesk.Revit.DB.Wall first)
        {
            // In the end-point lookups below, index 0 feeds firstwEndPt and index 1 feeds
            // firstwStPt, so "End" is the 0 end and "St" is the 1 end.
            Autodesk.Revit.DB.Line firstWallLine = GetLocationLineFromWall(first);
            var firstwEndPt = CurveUtils.GetEndPoint(firstWallLine, 0);
            var firstwStPt = CurveUtils.GetEndPoint(firstWallLine, 1);

            var masterWallForElem = first;
            var updatedMasterWallForElem = first;

            // Result list: for each wall end it gets one record, or up to two from a joined wall,
            // so it ends with zero to four records. It stays empty when the extended line hits
            // none of the wall's faces.
            var list = new List<DimensionedElement> { };
            var listFaces = new List<Face> { };

            // GenLevel is null for views with no associated level, which sends control to the
            // fallback that uses the wall's level.
            Autodesk.Revit.DB.Level lvl = _uiApp.ActiveUIDocument.Document.ActiveView.GenLevel;
            var masterLinesList = new List<Wall> { };

            // 1. Высчитываю высоту проекции -> projectionElevation
            //----------------------------------------------------
            double projectionElevationFeets = CollectLevelParamsFromXML(lvl);

            // The level's project elevation is added to the offset returned by
            // CollectLevelParamsFromXML, so the height is level elevation plus configured offset,
            // in feet.
            if (lvl != null)
                projectionElevationFeets += lvl.ProjectElevation;

            ViewType viewType = _uiApp.ActiveUIDocument.Document.ActiveView.ViewType;

            ElementInfoCS selectedEICS = new ElementInfoCS(masterWallForElem);

            // Fallback: the height is rebuilt from the wall's own level, replacing the value
            // worked out from the view.
            if (lvl == null)
            {
                lvl = LevelUtils.GetLevel(masterWallForElem, false);
                //Отлажено 
                projectionElevationFeets = CollectLevelParamsFromXML(lvl);

                if (lvl != null)
                    projectionElevationFeets += lvl.ProjectElevation;
            }

            // Both end points are moved to the projection height so the probe line lies in the
            // plane where the wall faces are cut.
            firstwEndPt = new XYZ(firstwEndPt.X, firstwEndPt.Y, projectionElevationFeets);
            firstwStPt = new XYZ(firstwStPt.X, firstwStPt.Y, projectionElevationFeets);

            // Each end is pushed 100 feet outward along the wall direction. For a wall from (0,0)
            // to (10,0), normalPointA is (-100,0,z) and normalPointB is (110,0,z), so the probe
            // crosses the wall's end faces and any faces of walls joined beyond the ends.
            var normalPointB = firstwStPt + (firstwStPt - firstwEndPt).Normalize() * 100;
            var normalPointA = firstwEndPt + (firstwEndPt - firstwStPt).Normalize() * 100;

            firstWallLine = LineUtils.NewLineBound(normalPointA, normalPointB);

            // listFaces is filled by reference alongside the returned points. The loop below pairs
            // them by index, so it relies on one face per point in the same order.
            List<XYZ> intersectPoints = IntersectionUtils.FindIntersectionsMethod(firstWallLine, masterWallForElem, ref listFaces, _uiApp);

            // de stays null when the probe hits nothing, and in that case the method returns an
            // empty list.
            DimensionedElement de = null;

            // Получаю ElemRef для центровой линии (если с ней есть пересечения), 
            // т.е. выявленных из строки выше
            //-----------------------------------
            if (intersectPoints.Count > 0)
            {
                // Every hit becomes a point and face reference on the wall.
                de = new DimensionedElement(masterWallForElem.Id, masterWallForElem.Category.Id);
                for (int i = 0; i < intersectPoints.Count; i++)
                {
                    de.AddPointAndReference(intersectPoints[i], listFaces[i].Reference, null);
                }

                // Only the first and last hits are kept, which are taken as the wall's two outer
                // ends. With a single hit, both entries are the same point.
                var de2 = new DimensionedElement(masterWallForElem.Id, masterWallForElem.Category.Id);
                de2.AddPointAndReference(de.PointAndReference.First().Point, de.PointAndReference.First().ReferenceAPI, null);
                de2.AddPointAndReference(de.PointAndReference.Last().Point, de.PointAndReference.Last().ReferenceAPI, null);
                de = de2;
            }

            // Добавляю в список ElemRef для для нормального торца стены 
            //----------------------------------
            LocationCurve locCurve = first.Location as LocationCurve;
            // The raw location curve is read again so wEndPt and wStPt are the real wall ends at
            // the projection height, not the extended probe ends.
            Line m_line = locCurve.Curve as Line;

            // wEndPt comes from end 0 and wStPt from end 1. Both are used below to tell which of
            // de's two points belongs to which end.
            var wEndPt = CurveUtils.GetEndPoint(m_line, 0);
            var wStPt = CurveUtils.GetEndPoint(m_line, 1);
            wEndPt = new XYZ(wEndPt.X, wEndPt.Y, projectionElevationFeets);
            wStPt = new XYZ(wStPt.X, wStPt.Y, projectionElevationFeets);
            // Берем соединенные стены
            masterLinesList = GetJoinedAt0EndWalls(first);

            // Отлажено
            if (de != null)
            {
                // When ConnectingByEndsList0 returns false, the 0 end gets the wall's own
                // reference. The record is tagged with oneOfMultipleWall's id rather than first's.
                if (!ConnectingByEndsList0(first, masterLinesList))
                {
                    // If de's first point lies at the 0 end it is used. Otherwise de's last point
                    // is taken for this end.
                    if (de.PointAndReference.First().Point.IsAlmostEqualTo(wEndPt))
                    {
                        DimensionedElement df = new DimensionedElement(oneOfMultipleWall.Id, oneOfMultipleWall.Category.Id);
                        df.AddPointAndReference(de.PointAndReference.First().Point, de.PointAndReference.First().ReferenceAPI, null);
                        list.Add(df);
                    }
                    else
                    {
                        DimensionedElement df = new DimensionedElement(oneOfMultipleWall.Id, oneOfMultipleWall.Category.Id);
                        df.AddPointAndReference(de.PointAndReference.Last().Point, de.PointAndReference.Last().ReferenceAPI, null);
                        list.Add(df);
                    }
                }
                else
                {
                    // The walls joined at end 0 are read again and filtered by
                    // RemoveMasterWallsJoinedWalls before one of them is chosen.
                    masterLinesList = GetJoinedAt0EndWalls(first);
                    RemoveMasterWallsJoinedWalls(first, ref masterLinesList);

                    if (masterLinesList.Count > 0)
                    {
                        // ConnectingByEndsList0Wall may return null. Then intersectPoints2 stays
                        // empty and control falls to the nearest-end choice below.
                        Wall wl1 = ConnectingByEndsList0Wall(masterWallForElem, masterLinesList);
                        List<Face> listFaces2 = new List<Face> { };
                        List<XYZ> intersectPoints2 = new List<XYZ>();

                        // The same extended probe line is intersected with the joined wall, so its
                        // face hits are measured along the master wall's axis.
                        if (wl1 != null)
                            intersectPoints2 = IntersectionUtils.FindIntersectionsMethod(firstWallLine, wl1, ref listFaces2, _uiApp);

                        // Провреяем не образутся ли противоречий, если крайняя точка стены отбита раньше. 
                        if (intersectPoints2.Count > 1)
                        {
                            // Only the first two hits on the joined wall are used. A hit that
                            // coincides with either end point already held in de is skipped so the
                            // same position is not referenced twice.
                            if (!((de.PointAndReference.First().Point.IsAlmostEqualTo(intersectPoints2.First())
                                || de.PointAndReference.Last().Point.IsAlmostEqualTo(intersectPoints2.First()))))
                            {
                                DimensionedElement df = new DimensionedElement(wl1.Id, wl1.Category.Id);
                                // listFaces2 is indexed in step with intersectPoints2, as
                                // listFaces was above.
                                df.AddPointAndReference(intersectPoints2.First(), listFaces2.First().Reference, null);
                                list.Add(df);
                            }

                            if (!((de.PointAndReference.First().Point.IsAlmostEqualTo(intersectPoints2[1])
                               || de.PointAndReference.Last().Point.IsAlmostEqualTo(intersectPoints2[1]))))
                            {
                                DimensionedElement df = new DimensionedElement(wl1.Id, wl1.Category.Id);
                                df.AddPointAndReference(intersectPoints2[1], listFaces2[1].Reference, null);
                                list.Add(df);
                            }
                        }
                        else
                        {
                            // Fewer than two joined-wall hits: de's point nearer to wEndPt is
                            // used. For example, with wEndPt (0,0) and de points (-0.5,0) and
                            // (10.5,0), the distances are 0.5 and 10.5, so the first point is
                            // kept.
                            var wDist = wEndPt.DistanceTo(de.PointAndReference.First().Point);
                            var wDist2 = wEndPt.DistanceTo(de.PointAndReference.Last().Point);

                            if (wDist < wDist2)
                            {
                                DimensionedElement df = new DimensionedElement(first.Id, first.Category.Id);
                                df.AddPointAndReference(de.PointAndReference.First().Point, de.PointAndReference.First().ReferenceAPI, null);
                                list.Add(df);
                            }
                            else
                            {
                                DimensionedElement df = new DimensionedElement(first.Id, first.Category.Id);
                                df.AddPointAndReference(de.PointAndReference.Last().Point, de.PointAndReference.Last().ReferenceAPI, null);
                                list.Add(df);
                            }
                        }
                    }
                    else
                    {
                        // No joined walls are left after filtering, so the same nearest-point rule
                        // picks the wall's own reference for the 0 end.
                        var wDist = wEndPt.DistanceTo(de.PointAndReference.First().Point);
                        var wDist2 = wEndPt.DistanceTo(de.PointAndReference.Last().Point);

                        if (wDist < wDist2)
                        {
                            DimensionedElement df = new DimensionedElement(first.Id, first.Category.Id);
                            df.AddPointAndReference(de.PointAndReference.First().Point, de.PointAndReference.First().ReferenceAPI, null);
                            list.Add(df);
                        }
                        else
                        {
                            DimensionedElement df = new DimensionedElement(first.Id, first.Category.Id);
                            df.AddPointAndReference(de.PointAndReference.Last().Point, de.PointAndReference.Last().ReferenceAPI, null);
                            list.Add(df);
                        }
                    }
                }

                // + концевые точки примыкающих стен
                masterLinesList = GetJoinedAt1EndWalls(first);

                // Same handling for the 1 end, using the walls joined at end 1 and the matching
                // ConnectingByEndsList1 checks.
                if (!ConnectingByEndsList1(first, masterLinesList))
                {
                    var tmp = de.PointAndReference.Last().Point;

                    // The match is tested against wStPt, the 1 end. If de's last point is not
                    // there, its first point is used.
                    if (de.PointAndReference.Last().Point.IsAlmostEqualTo(wStPt))
                    {
                        DimensionedElement df = new DimensionedElement(oneOfMultipleWall.Id, oneOfMultipleWall.Category.Id);
                        df.AddPointAndReference(de.PointAndReference.Last().Point, de.PointAndReference.Last().ReferenceAPI, null);
                        list.Add(df);
                    }
                    else
                    {
                        DimensionedElement df = new DimensionedElement(oneOfMultipleWall.Id, oneOfMultipleWall.Category.Id);
                        df.AddPointAndReference(de.PointAndReference.First().Point, de.PointAndReference.First().ReferenceAPI, null);
                        list.Add(df);
                    }
                }
                else
                {
                    // The walls joined at end 1 are read again and filtered before
                    // ConnectingByEndsList1Wall picks one.
                    masterLinesList = GetJoinedAt1EndWalls(first);
                    RemoveMasterWallsJoinedWalls(first, ref masterLinesList);

                    if (masterLinesList.Count > 0)
                    {
                        Wall wl1 = ConnectingByEndsList1Wall(masterWallForElem, masterLinesList);
                        List<Face> listFaces2 = new List<Face> { };
                        List<XYZ> intersectPoints2 = new List<XYZ>();

                        if (wl1 != null)
                            intersectPoints2 = IntersectionUtils.FindIntersectionsMethod(firstWallLine, wl1, ref listFaces2, _uiApp);

                        // Провреяем не образутся ли противоречий, если крайняя точка стены отбита раньше. 
                        if (intersectPoints2.Count > 1)
                        {
                            // As at the 0 end, joined-wall hits already present among de's end
                            // points are not added again.
                            if (!((de.PointAndReference.First().Point.IsAlmostEqualTo(intersectPoints2.First())
                                || de.PointAndReference.Last().Point.IsAlmostEqualTo(intersectPoints2.First()))))
                            {
                                DimensionedElement df = new DimensionedElement(wl1.Id, wl1.Category.Id);
                                df.AddPointAndReference(intersectPoints2.First(), listFaces2.First().Reference, null);
                                list.Add(df);
                            }

                            if (!((de.PointAndReference.First().Point.IsAlmostEqualTo(intersectPoints2[1])
                                || de.PointAndReference.Last().Point.IsAlmostEqualTo(intersectPoints2[1]))))
                            {
                                DimensionedElement df = new DimensionedElement(wl1.Id, wl1.Category.Id);
                                df.AddPointAndReference(intersectPoints2[1], listFaces2[1].Reference, null);
                                list.Add(df);
                            }
                        }
                        else
                        {
                            // Distances are still measured from wEndPt, and the choice is
                            // reversed: de's point farther from the 0 end is kept. With de at
                            // (-0.5,0) and (10.5,0), that is (10.5,0).
                            var wDist = wEndPt.DistanceTo(de.PointAndReference.First().Point);
                            var wDist2 = wEndPt.DistanceTo(de.PointAndReference.Last().Point);

                            if (wDist < wDist2)
                            {
                                DimensionedElement df = new DimensionedElement(first.Id, first.Category.Id);
                                df.AddPointAndReference(de.PointAndReference.Last().Point, de.PointAndReference.Last().ReferenceAPI, null);
                                list.Add(df);
                            }
                            else
                            {
                                DimensionedElement df = new DimensionedElement(first.Id, first.Category.Id);
                                df.AddPointAndReference(de.PointAndReference.First().Point, de.PointAndReference.First().ReferenceAPI, null);
                                list.Add(df);
                            }
                        }
                    }
                    else
                    {
                        // Same farther-from-wEndPt rule, used when no joined walls remain at end
                        // 1.
                        var wDist = wEndPt.DistanceTo(de.PointAndReference.First().Point);
                        var wDist2 = wEndPt.DistanceTo(de.PointAndReference.Last().Point);

                        if (wDist < wDist2)
                        {
                            DimensionedElement df = new DimensionedElement(first.Id, first.Category.Id);
                            df.AddPointAndReference(de.PointAndReference.Last().Point, de.PointAndReference.Last().ReferenceAPI, null);
                            list.Add(df);
                        }
                        else
                        {
                            DimensionedElement df = new DimensionedElement(first.Id, first.Category.Id);
                            df.AddPointAndReference(de.PointAndReference.First().Point, de.PointAndReference.First().ReferenceAPI, null);
                            list.Add(df);
                        }
                    }
                }
            }

            //-------------------------
            return list;
        }
        #endregion


        // Получаем соединённные примыкающие стены 
        List<Wall> GetJoinedAt0EndWalls(Wall first)
        {
            // get_ElementsAtJoin(0) returns the elements joined at the curve's 0 end. Only those
            // that are walls are kept, so the list is empty when nothing or only non-walls join
            // there.
            LocationCurve locCurve = first.Location as LocationCurve;
            var masterLinesLeftList = locCurve.get_ElementsAtJoin(0);

            List<Wall> masterLinesList = new List<Wall> { };
            foreach (var el in masterLinesLeftList)
            {
                if (el is Wall)
                    masterLinesList.Add(el as Wall);
            }

            return masterLinesList;
        }

        /// <summary>
        /// Mirror of GetJoinedAt0EndWalls for the curve's 1 end.
        /// </summary>
        List<Wall> GetJoinedAt1EndWalls(Wall first)
        {
            LocationCurve locCurve = first.Location as LocationCurve;
            var masterLinesRightList = locCurve.get_ElementsAtJoin(1);

            List<Wall> masterLinesList = new List<Wall> { };
            foreach (var el in masterLinesRightList)
            {
                if (el is Wall)
                    masterLinesList.Add(el as Wall);
            }

            return masterLinesList;
        }

        // Получаем и корректирую список ссылок на CenterLines, избегая пересечений с уже существующими ссылками
        private ReferenceArray RemoveCenterLineReferencesDuplicates(List<DimensionedElement> sortedOneList)
        {
            // Collects references from sortedOneList in list order. The direction used in the
            // duplicate test comes from the location line of the field lastMasterWall, not from
            // the listed elements.
            var refertencesArray = new ReferenceArray();

            Line first = GetLocationLineFromWall(lastMasterWall);

            var ptD = CurveUtils.GetEndPoint(first, 0);
            var ptD2 = CurveUtils.GetEndPoint(first, 1);

            XYZ dirVec = (ptD2 - ptD).Normalize();
            XYZ dirVec2 = dirVec.Negate();

            bool verification = true;

            // counter holds only elements that were accepted. The category -2000011 duplicate test
            // looks back at these elements, not at every earlier one.
            var counter = new List<DimensionedElement> { };

            // Проверка на схожесть с пересечениями centerLine со стеной
            //------------------
            foreach (var el in sortedOneList)
            {
                // verification is reset for each element and overwritten for each of its
                // references, so the outcome for the element's last checked reference decides
                // whether it joins counter.
                verification = true;

                foreach (PointAndReference pr in el.PointAndReference)
                {
                    // Category -2000011 references are dropped when CheckDuplicates, using dirVec,
                    // matches them against any reference of an accepted element of the same
                    // category. Otherwise they are appended.
                    if (el.CategoryId.IntegerValue == -2000011)
                    {
                        if (counter.Any(x => x.PointAndReference.Any(y=>CheckDuplicates(y, pr, dirVec) && x.CategoryId.IntegerValue == -2000011)))
                        {
                            verification = false;
                        }
                        else
                        {
                            verification = true;
                            refertencesArray.Append(pr.ReferenceAPI);
                        }
                    }
                    else if (el.CategoryId.IntegerValue == -2000220)
                    {
                        // Category -2000220 points that
                        // IsGridIntersectionPointEqualToOherElementIntersection flags against
                        // sortedOneList are dropped only while removeGridDuplicatesWithWall is
                        // set. Otherwise they are appended.
                        if (IsGridIntersectionPointEqualToOherElementIntersection(pr.Point, sortedOneList))
                        {
                            if (removeGridDuplicatesWithWall)
                            {
                                verification = false;
                            }
                            else
                            {
                                verification = true;
                                refertencesArray.Append(pr.ReferenceAPI);
                            }
                        }
                        else
                        {
                            verification = true;
                            refertencesArray.Append(pr.ReferenceAPI);
                        }
                    }
                    else
                    {
                        // References of any other category are always appended and do not change
                        // verification.
                        refertencesArray.Append(pr.ReferenceAPI);
                    }
                }

                if (verification)
                {
                    counter.Add(el);
                }
            }

            return refertencesArray;
        }
        /// <summary>
        /// Same filtering as RemoveCenterLineReferencesDuplicates. The only difference is that
        /// category -2000220 points are checked with
        /// IsGridIntersectionPointDuplicatingWithOtherElementPoint, which also takes dirVec.
        /// </summary>
        private ReferenceArray RemoveCenterLineReferencesDuplicatesWallDiemnsioning(List<DimensionedElement> sortedOneList)
        {
            var refertencesArray = new ReferenceArray();

            Line first = GetLocationLineFromWall(lastMasterWall);

            var ptD = CurveUtils.GetEndPoint(first, 0);
            var ptD2 = CurveUtils.GetEndPoint(first, 1);

            // dirVec is the unit vector from end 0 to end 1 of lastMasterWall's location line. It
            // is passed to both duplicate checks below.
            XYZ dirVec = (ptD2 - ptD).Normalize();
            XYZ dirVec2 = dirVec.Negate();

            bool verification = true;

            var counter = new List<DimensionedElement> { };

            // Проверка на схожесть с пересечениями centerLine со стеной
            //------------------
            foreach (var el in sortedOneList)
            {
                verification = true;

                foreach (PointAndReference pr in el.PointAndReference)
                {
                    if (el.CategoryId.IntegerValue == -2000011)
                    {
                        if (counter.Any(x => x.PointAndReference.Any(y => CheckDuplicates(y, pr, dirVec) && x.CategoryId.IntegerValue == -2000011)))
                        {
                            verification = false;
                        }
                        else
                        {
                            verification = true;
                            refertencesArray.Append(pr.ReferenceAPI);
                        }
                    }
                    else if (el.CategoryId.IntegerValue == -2000220)
                    {
                        // A flagged category -2000220 point is dropped only when
                        // removeGridDuplicatesWithWall is set. An unflagged point is always
                        // appended.
                        if (IsGridIntersectionPointDuplicatingWithOtherElementPoint(pr.Point, sortedOneList, dirVec))
                        {
                            if (removeGridDuplicatesWithWall)
                            {
                                verification = false;
                            }
                            else
                            {
                                verification = true;
                                refertencesArray.Append(pr.ReferenceAPI);
                            }
                        }
                        else
                        {
                            verification = true;
                            refertencesArray.Append(pr.ReferenceAPI);
                        }
                    }
                    else
                    {
                        refertencesArray.Append(pr.ReferenceAPI);
                    }
                }

                // Only accepted elements are added to counter, so later category -2000011
                // references are checked against these elements alone.
                if (verification)
                {
                    counter.Add(el);
                }
            }
            
            return refertencesArray;
        }



    }
}
