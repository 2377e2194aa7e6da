/*
 * Turns the openings hosted by a wall into dimension references for the category form. Hosted
 * openings are first narrowed to those visible in the active view, using a filtered collector and,
 * in plan views, the view range heights. References of the requested kinds (centre, sides or both)
 * are then paired by index with the openings' location points inside a DimensionedElement. The
 * sync method merges a stored DimensionedElement with a freshly built one. Before merging, it
 * drops stored reference pairs whose span contains a current opening's location point along the
 * wall direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Geometry.DataClasses;
using BrinoNo.Geometry.ReferencePlanesUtilities;
using BrinoNo.Revit.SmartDimensions.Forms;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.SmartDimensions.ElementOpenings
{
    public class ElementOpeningsCollector
    {
        /// <summary>
        /// Get openings References from Wall
        /// </summary>
        /// <param name="wallSelected">Access host element</param>
        /// <param name="openingsSnapCenter">Dupe</param>
        /// <param name="openingsSnapSides">Dupe</param>
        /// <param name="activeView">View</param>
        /// <returns></returns>
        public static List<FormCategoryShowDataForm.DimensionedElement> wallsDimensionedByOpenings(Wall wallSelected, bool openingsSnapCenter, bool openingsSnapSides, View activeView)
        {
            List<Element> wallOpenings = HostObjectUtilities.GetHostOpenings(wallSelected);
            // GetOnlyVisibleOpeningsInView removes hidden openings from wallOpenings itself and
            // returns that same list.
            List<Element> onlyVisibleWallOpenings = GetOnlyVisibleOpeningsInView(wallOpenings, activeView);

            List<Reference> openingReferences = new List<Reference>();
            List<XYZ> wallOpeningLocPoints = new List<XYZ>();

            // Centre only gives CenterLeftRight references; sides only gives Left then Right; both
            // gives Left, CenterLeftRight, Right. Location points are appended once per reference
            // kind, so their blocks follow the reference blocks. Example: sides mode, two openings
            // each giving one Left and one Right reference, gives references [L1, L2, R1, R2] and
            // points [p1, p2, p1, p2].
            if (openingsSnapCenter && !openingsSnapSides)
            {
                openingReferences.AddRange(GetElementOpeningReferencesByType(onlyVisibleWallOpenings, FamilyInstanceReferenceType.CenterLeftRight));
                wallOpeningLocPoints.AddRange(GetElementOpeningLocationPoints(onlyVisibleWallOpenings));
            }
            else if (!openingsSnapCenter && openingsSnapSides)
            {
                openingReferences.AddRange(GetElementOpeningReferencesByType(onlyVisibleWallOpenings, FamilyInstanceReferenceType.Left));
                wallOpeningLocPoints.AddRange(GetElementOpeningLocationPoints(onlyVisibleWallOpenings));
                openingReferences.AddRange(GetElementOpeningReferencesByType(onlyVisibleWallOpenings, FamilyInstanceReferenceType.Right));
                wallOpeningLocPoints.AddRange(GetElementOpeningLocationPoints(onlyVisibleWallOpenings));
            }
            else if (openingsSnapCenter && openingsSnapSides)
            {
                openingReferences.AddRange(GetElementOpeningReferencesByType(onlyVisibleWallOpenings, FamilyInstanceReferenceType.Left));
                wallOpeningLocPoints.AddRange(GetElementOpeningLocationPoints(onlyVisibleWallOpenings));
                openingReferences.AddRange(GetElementOpeningReferencesByType(onlyVisibleWallOpenings, FamilyInstanceReferenceType.CenterLeftRight));
                wallOpeningLocPoints.AddRange(GetElementOpeningLocationPoints(onlyVisibleWallOpenings));
                openingReferences.AddRange(GetElementOpeningReferencesByType(onlyVisibleWallOpenings, FamilyInstanceReferenceType.Right));
                wallOpeningLocPoints.AddRange(GetElementOpeningLocationPoints(onlyVisibleWallOpenings));
            }
            else
            {
                // With neither flag set, no references are collected, and the method returns an
                // empty list.
                openingReferences.Clear();
            }

            // This is built before the emptiness check. When there are no references, its pair
            // list is empty and the object is discarded below.
            var tempDime = GetDimensionedElement(wallSelected, openingReferences, wallOpeningLocPoints);

            // Put the reference in our custom class
            List<FormCategoryShowDataForm.DimensionedElement> dim = new List<FormCategoryShowDataForm.DimensionedElement>();
            // The result holds at most one DimensionedElement, for the selected wall.
            if (openingReferences.Count != 0)
            {
                dim.Add(tempDime);
            }
            else
            {
                dim.Clear();
            }

            return dim;
        }


        /// <summary>
        /// Get open element reference by type
        /// </summary>
        /// <param name="openings">list of ElementOpenings</param>
        /// <param name="refType">Family instance reference type</param>
        /// <returns></returns>
        public static List<Reference> GetElementOpeningReferencesByType(List<Element> openings, FamilyInstanceReferenceType refType)
        {
            // Openings that are not FamilyInstance contribute no references.
            List<FamilyInstance> elementOpeningFamilyInstances = openings.Where(el => el is FamilyInstance).Cast<FamilyInstance>().ToList();
            List<Reference> facingOpeningRefs = new List<Reference>();

            try
            {
                foreach (FamilyInstance openingFamilyInstance in elementOpeningFamilyInstances)
                {

                    IList<Reference> refs = ReferencePlaneUtils.GetReferencesFromInstanceByType(openingFamilyInstance, refType);

                    // An instance with no reference of this type adds nothing to the result.
                    if (refs.Count() != 0)
                    {
                        facingOpeningRefs.AddRange(refs);
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            catch
            {
                // Any exception stops the loop, and the references gathered so far are still
                // returned.
                ;
            }

            return facingOpeningRefs;
        }


        /// <summary>
        /// Create custom class instance of DimensionedElement
        /// </summary>
        /// <param name="wall">wall instance</param>
        /// <param name="openingReferences">wall opening references</param>
        /// <param name="wallOpeningLocPoints">wall opening reference points</param>
        /// <returns>custom DimensionedElement class with point and reference</returns>
        public static FormCategoryShowDataForm.DimensionedElement GetDimensionedElement(Wall wall, List<Reference> openingReferences, List<XYZ> wallOpeningLocPoints)
        {
            // Wall and category ids identify the element. The pair list is filled only from the
            // two lists passed in.
            FormCategoryShowDataForm.DimensionedElement dimensionedElementInstance = new FormCategoryShowDataForm.DimensionedElement(wall.Id, wall.Category.Id);

            dimensionedElementInstance.PointAndReference = new List<PointAndReference>();

            try
            {
                // Pairs by index, driven by the reference count. Reference i is matched with point
                // i, so both lists must be built in the same order.
                for (int i = 0; i < openingReferences.Count; i++)
                {
                    dimensionedElementInstance.PointAndReference.Add(new PointAndReference(wallOpeningLocPoints[i], openingReferences[i]));
                }

            }
            catch
            {
                // If the point list is shorter than the reference list, the index exception lands
                // here, and the pairs built up to that index are kept.
                ;
            }

            return dimensionedElementInstance;

        }


        /// <summary>
        /// Get opening location points - XYZ. Collects the information from location point. 
        /// </summary>
        /// <param name="elementOpenings"> IEnumerable elements of element opening instances</param>
        /// <returns>Return the list with XYZ data</returns>
        public static List<XYZ> GetElementOpeningLocationPoints(List<Element> elementOpenings)
        {
            // Only FamilyInstance elements are read, and a null location is skipped. The result
            // can therefore be shorter than the input.
            List<XYZ> elementLocationsPoints = new List<XYZ>();

            foreach (var elOpiningItem in from elOpiningItems in elementOpenings
                                          where elOpiningItems is FamilyInstance
                                          select elOpiningItems)
            {
                var locX = LocationUtils.GetLocationPointPoint(elOpiningItem);

                if (locX != null)
                {
                    elementLocationsPoints.Add(locX);
                }
            }

            return elementLocationsPoints;

        }


        /// <summary>
        /// Checks if the point is between of two other points
        /// </summary>
        /// <param name="pt1">Point one</param>
        /// <param name="pt2">Point two</param>
        /// <param name="checkPoint"> Third check point</param>
        /// <param name="mainDirection">Main direction</param>
        /// <returns>Boolean</returns>
        public static bool CheckIsPointBetweenTwoPoints(XYZ pt1, XYZ pt2, XYZ checkPoint, XYZ mainDirection)
        {

            // One vector runs between checkPoint and each end point, so the two ends are tested
            // separately against mainDirection with a zero tolerance.
            var vectorA = VectorUtils.GetVector(checkPoint, pt1);
            var vectorB = VectorUtils.GetVector(checkPoint, pt2);

            var arePointed1 = VectorUtils.IsVectorPointingToSide(vectorA, mainDirection, 0);
            var arePointed2 = VectorUtils.IsVectorPointingToSide(vectorB, mainDirection, 0);

            // Returns true only when the two side tests disagree; equal results on both ends give
            // false.
            return arePointed1 != arePointed2;
        }
        /// <summary>
        /// Sync the remembered dimensions with current opening dimensions
        /// </summary>
        /// <param name="dimensionedElementOld"></param>
        /// <param name="dimensionedElementNew"></param>
        /// <param name="wallSelected"></param>
        /// <param name="activeView"></param>
        /// <returns></returns>
        public static List<FormCategoryShowDataForm.DimensionedElement> SyncDimensionedElementByOpenings(List<FormCategoryShowDataForm.DimensionedElement> dimensionedElementOld, List<FormCategoryShowDataForm.DimensionedElement> dimensionedElementNew, Wall wallSelected, View activeView)
        {

            // The wall's location curve direction is the axis for every between test below.
            Curve wallLocCurve = LocationUtils.GetLocationCurveCurve(wallSelected);
            var markLectorVectorent = VectorUtils.GetVectorOfCurve(wallLocCurve);

            // get Openings;

            var wallOpenings = HostObjectUtilities.GetHostOpenings(wallSelected);
            var onlyVisibleWallOpenings = GetOnlyVisibleOpeningsInView(wallOpenings, activeView);
            // Points of the openings currently hosted and visible are the ones tested against the
            // stored spans.
            var wallOpeningLocPoints = GetElementOpeningLocationPoints(onlyVisibleWallOpenings);

            List<FormCategoryShowDataForm.DimensionedElement> listOfElements =
                new List<FormCategoryShowDataForm.DimensionedElement>();

            // Only the first stored DimensionedElement is examined and changed. The change is made
            // in place, so the caller's object loses the removed pairs too.
            if (dimensionedElementOld.Count != 0)
            {
                foreach (var wallOpeningLocPoint in wallOpeningLocPoints)
                {

                    // Intersection points are read as consecutive pairs (i, i + 1). The loop's own
                    // increment plus the i += 1 below advance by two each time. Example: points
                    // [a, b, c, d] give spans (a, b) at i = 0 and (c, d) at i = 2.
                    for (int i = 0; i < dimensionedElementOld[0].IntersectionPoints.Count - 1; i++)
                    {

                        var isBetween = CheckIsPointBetweenTwoPoints(dimensionedElementOld[0].IntersectionPoints[i],
                            dimensionedElementOld[0].IntersectionPoints[i + 1], wallOpeningLocPoint, 
                            markLectorVectorent);


                        if (isBetween)
                        {
                            // The same two entries are removed from all three lists, which keeps
                            // them index-aligned. Each list must hold at least i + 2 entries, or
                            // RemoveRange throws.
                            dimensionedElementOld[0].PointAndReference.RemoveRange(i, 2);
                            dimensionedElementOld[0].IntersectionPoints.RemoveRange(i, 2);
                            dimensionedElementOld[0].References.RemoveRange(i, 2);

                        }
                        i += 1;
                    }
                }

            }


            // add all 
            if (dimensionedElementOld.Count != 0 && dimensionedElementNew.Count != 0)
            {
                // When both are present, the stored element is kept ahead of the new one only if
                // it still has pairs after the removals above. Otherwise only the new one is
                // returned.
                if (dimensionedElementOld[0].PointAndReference.Count != 0)
                {
                    listOfElements.Add(dimensionedElementOld[0]);
                    listOfElements.Add(dimensionedElementNew[0]);
                }
                else
                {
                    listOfElements.Add(dimensionedElementNew[0]);
                }
            }
            else if(dimensionedElementOld.Count == 0 && dimensionedElementNew.Count == 0)
            {
                // Nothing stored and nothing new gives an empty result.
                listOfElements.Clear();
            }
            else if (dimensionedElementOld.Count == 0 && dimensionedElementNew.Count != 0)
            {
                // With nothing stored, the new element is returned as is.
                listOfElements.Add(dimensionedElementNew[0]);
            }
            else if (dimensionedElementOld[0].PointAndReference.Count != 0 && dimensionedElementOld.Count != 0 && dimensionedElementNew.Count == 0)
            {
                // The two branches before this one cover every case where the stored list is
                // empty, so indexing it first is reached only when it has an element.
                listOfElements.Add(dimensionedElementOld[0]);
            }
            else
            {
                // This is the case where a stored element has lost all its pairs and nothing new
                // exists, so the result is empty.
                listOfElements.Clear();
            }

            
          
            return listOfElements;
        }

        /// <summary>
        /// Get the openings which are visible in the current view
        /// </summary>
        /// <param name="wallOpenings">wall opening collection</param>
        /// <param name="activeView">current view</param>
        /// <returns>List<Element> wallOpenings</returns>
        public static List<Element> GetOnlyVisibleOpeningsInView(List<Element> wallOpenings, View activeView)
        {
            // Walks backwards so that RemoveAt does not shift the entries still to be visited. The
            // caller's list is changed in place.
            for (int forInt = wallOpenings.Count - 1; forInt >= 0; forInt--)
            {
                var isElementVisible = IsElementVisibleInView(activeView, wallOpenings[forInt]);

                // remove element from the collection if not visible
                if (!isElementVisible)
                {
                    wallOpenings.RemoveAt(forInt);
                }
            }

            return wallOpenings;
        }

        /// <summary>
        /// Check if the element is visible in the current view
        /// </summary>
        /// <param name="view">Current view</param>
        /// <param name="el">Test element</param>
        /// <returns></returns>
        public static bool IsElementVisibleInView(View view, Element el)
        {
            // A null view or element counts as not visible.
            if (view != null && el != null)
            {
                try
                {
                    var doc = el.Document;
                    var elementOpeningId = el.Id;

                    //A filter based on rule: ElementId.IntegerValue is equal to elementOpeningId.IntegerValue;
                    var elementIdRule = ParameterFilterRuleFactory.CreateEqualsRule(new ElementId(BuiltInParameter.ID_PARAM), elementOpeningId);

                    //Apply filter rule to the filter
                    var elementIdProvider = new ElementParameterFilter(elementIdRule);

                    // Filtering by category as well as by id narrows the collector. A null
                    // category throws, and the catch turns that into false.
                    Category category = el.Category;
                    ElementCategoryFilter categoryFilter = new ElementCategoryFilter(category.Id);

                    // The collector is scoped to the view, so it finds the element only where the
                    // view includes it.
                    var temp_col_Fil = new FilteredElementCollector(doc, view.Id).WhereElementIsNotElementType().WherePasses(categoryFilter).WherePasses(elementIdProvider);

                    // For plan views, visibility is decided by height rather than by the collector
                    // result. If the collector is empty, First throws and the result is false.
                    if (view is ViewPlan)
                    {
                        //Opening bounding box in the plan view range.
                        BoundingBoxXYZ boundingBoxXyz = temp_col_Fil.First().get_BoundingBox(view);
                        var minZ = boundingBoxXyz.Min.Z;
                        var maxZ = boundingBoxXyz.Max.Z;
                        // Example: a box from 0 to 7 has a midpoint of 3.5. With clip planes at 0
                        // and 10, any of the three tests passes.
                        var halfZ = (maxZ + minZ) / 2;

                        PlanViewRange viewRange = (view as ViewPlan).GetViewRange();

                        // Each clip plane sits at its level's elevation plus its offset. A missing
                        // level makes the cast yield null and throws, which gives false.
                        var botPlane = ((doc.GetElement(viewRange.GetLevelId(PlanViewPlane.BottomClipPlane)) as Level).Elevation) + (viewRange.GetOffset(PlanViewPlane.BottomClipPlane));
                        var topPlane = ((doc.GetElement(viewRange.GetLevelId(PlanViewPlane.TopClipPlane)) as Level).Elevation) + (viewRange.GetOffset(PlanViewPlane.TopClipPlane));

                        // The element is visible if its bottom, top or mid height lies inside the
                        // clip range, bounds included. Example: a box from -2 to 12 passes on its
                        // midpoint of 5 alone.
                        return (minZ >= botPlane && minZ <= topPlane)
                            || (maxZ >= botPlane && maxZ <= topPlane)
                            || (halfZ >= botPlane && halfZ <= topPlane);
                    }


                    // For non-plan views, any match in the view-scoped collector means visible.
                    return temp_col_Fil.Any();


                }
                catch
                {
                    // Any failure while checking counts as not visible.
                    return false;
                }

            }
            return false;
        }


    }


}
