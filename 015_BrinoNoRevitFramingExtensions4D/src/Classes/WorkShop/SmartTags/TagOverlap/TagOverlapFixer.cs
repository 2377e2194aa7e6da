/*
 * Computes small displacement vectors that move tags in a view off other tags or off the tagged
 * element. The AvoidOverlapForTags overloads test a tag outline against a list of outlines and,
 * when one overlaps, pick a direction and hand over to SearchForEmptyNoElmentPst. That method
 * either returns a single jump by the tag box size or steps outward until a free position is
 * found. ApplyMoveAfterOverlap then moves the tag and its outline by that vector, so later checks
 * see the new place. Before each overlap test, outlines are shifted along the view direction to
 * the depth of the outline being checked.
 */
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Revit.FramingExtensions4D.Classes.Managers;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Exceptions;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using BrinoNo.Revit.FramingExtensions4D.Frame.AssemblyView;
using BrinoNo.Revit.FramingExtensions4D.Frame.AssemblyView.IViewEditor;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using TestStack.White.SystemExtensions;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TagOverlap
{
    public static class TagOverlapFixer
    {
        #region Public Methods
        /// <summary>
        /// Avoid overlap for tags in viewports. We need to treat revit tags and ac tags differently
        /// </summary>
        public static XYZ AvoidOverlapForTags(Document doc, View view,
            List<Outline> tagsOutlines, Element elementToTag, TaggingDetails td,
            ITagElement tag, Outline tagOutline)
        {
            // Returns zero unless the preferred-position rule enables avoidance and an overlap
            // actually exists.
            if (td.PreferredPosition.AvoidTagOverlap)
            {
                bool intersect = CheckIfThereAreIntersectingTags(tagsOutlines, tagOutline, view);
                if (intersect)
                {
                    XYZ dir = XYZ.Zero;
                    if (td.PreferredPosition.TagginRuleAvoidTagOverlap == TagginRuleAvoidTagOverlap.Horizontally)
                    {
                        dir = view.RightDirection;
                    }
                    if (td.PreferredPosition.TagginRuleAvoidTagOverlap == TagginRuleAvoidTagOverlap.Vertically)
                    {
                        dir = view.UpDirection;
                    }

                    // Passing false for avoidOverlapElementToTag selects the stepping search
                    // against the other tag outlines, starting from tagOutline rather than from
                    // the tag's box.
                    var dPst = SearchForEmptyNoElmentPst(tag.GetElement(), view, dir, elementToTag, false, tagsOutlines, null, false, tagOutline);

                    return dPst;
                }
            }
            return XYZ.Zero;
        }


        /// <summary>
        /// Just to be used with tags for elements in views that are linked with revit tags
        /// </summary>
        public static XYZ AvoidOverlapForTags(View view,
            List<Outline> elementOutlines, Element elementToTag, IndependentTag tag, Outline tagOutline)
        {
            try
            {
                bool intersect = CheckIfThereAreIntersectingTags(elementOutlines, tagOutline, view);
                if (intersect)
                {
                    // A horizontal tag is pushed along the view's up direction; any other
                    // orientation is pushed along the right direction.
                    XYZ dir = view.RightDirection;
                    if (tag.TagOrientation == TagOrientation.Horizontal)
                    {
                        dir = view.UpDirection;
                    }

                    // No starting outline is passed, so the search starts from the tag's bounding
                    // box in the view; any exception yields zero.
                    var dPst = SearchForEmptyNoElmentPst(tag, view, dir, elementToTag, false, elementOutlines, null, false, null);

                    return dPst;
                }
            }
            catch
            {
            }

            return XYZ.Zero;
        }

        /// <summary>
        /// Apply Move to tags by DPst, this means small movement
        /// </summary>
        public static void ApplyMoveAfterOverlap(Element elementToTag, Element tag, XYZ dPst, Outline tagOutline)
        {
            try
            {
                // Room tags are moved through their location, and other tags by shifting
                // TagHeadPosition.
                if (elementToTag is Room)
                {
                    (tag as RoomTag).Location.Move(dPst);
                }
                else
                {
                    (tag as IndependentTag).TagHeadPosition += dPst;
                }

                // The outline is shifted by the same vector so it keeps matching the moved tag for
                // the overlap tests that follow.
                tagOutline.MinimumPoint += dPst;
                tagOutline.MaximumPoint += dPst;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Just to check if the outline of current tag intersects with any other tag outline from tagsOutlines
        /// </summary>
        public static bool CheckIfThereAreIntersectingTags(List<Outline> tagsOutlines, Outline tagOutline, View view)
        {
            //taggas are not planar
            var ptag = 0.5 * (tagOutline.MinimumPoint + tagOutline.MaximumPoint);
            // Each stored outline is moved along the view direction until its centre sits at the
            // tag's depth, leaving only in-plane overlap to decide. The shift is written into the
            // outlines of the list itself. The first hit within the 0.01 tolerance returns true,
            // and an empty list gives false.
            foreach (var itemO in tagsOutlines)
            {
                var te = 0.5 * (itemO.MinimumPoint + itemO.MaximumPoint);
                var dist = PointUtils.GetDistanceInVerctorWithSign(te, ptag, view.ViewDirection);
                itemO.MaximumPoint = itemO.MaximumPoint + (view.ViewDirection * dist);
                itemO.MinimumPoint = itemO.MinimumPoint + (view.ViewDirection * dist);
                if (tagOutline.Intersects(itemO, 0.01))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Returns the projected dimensions of a bounding box onto the plane Z of the tag.
        /// </summary>
        /// <param name="doc">The current Revit Document</param>
        /// <param name="bb">The bounding box of the element.</param>
        /// <param name="view">The active view.</param>
        /// <returns>A tag dimensions on the plain Z.</returns>
        public static Tuple<double, double> GetTagDimensionsOnPlaneZ(Document doc, BoundingBoxXYZ bb, View view)
        {
            try
            {
                // Planes through bb.Min and bb.Max, with normals along the box's X basis, give d1
                // and d2, the distances between the corners and their projections. These are split
                // by the view angle into the tag's width along the view's right direction (Item1)
                // and its height (Item2).
                var minxPlane = PlaneUtils.NewPlane(bb.Transform.BasisX, bb.Min);
                var maxxPlane = PlaneUtils.NewPlane(bb.Transform.BasisX.Negate(), bb.Max);
                var minProjected = ProjectionUtils.PointProjectionOnPlane(maxxPlane, bb.Min);
                var maxProjected = ProjectionUtils.PointProjectionOnPlane(minxPlane, bb.Max);
                var d1 = (bb.Min.DistanceTo(minProjected));
                var d2 = minProjected.DistanceTo(bb.Max);
                // cos and sin come from the horizontal components of the view's right direction.
                // With right (1,0,0), sin is 0, so y becomes 0/0; when cos equals sin, the
                // denominator is 0. Results rejected by IsInvalid return (0,0).
                var cos = Math.Abs(view.RightDirection.X);
                var sin = Math.Abs(view.RightDirection.Y);
                double x = (d1 * cos * sin - sin * sin * d2) / (cos * cos - sin * sin);
                double y = ((cos * x) / sin);
                double fMin = (d1 - y), sMin = d2 - x;
                var onViewPlainY = Math.Sqrt(fMin * fMin + sMin * sMin);
                var onViewPlainX = Math.Sqrt(x * x + y * y);
                if (onViewPlainX.IsInvalid() || onViewPlainY.IsInvalid())
                {
                    return Tuple.Create(0.0, 0.0);
                }

                return Tuple.Create(onViewPlainX, onViewPlainY);
            }
            catch
            {
            }

            return Tuple.Create(0.0, 0.0);
        }

        /// <summary>
        /// Returns the vector that moves a tag by the size of its box in the given direction.
        /// </summary>
        public static XYZ MoveToDesiredDirectioByTagBoxSize(Element tag, View view, XYZ direction)
        {
            // Axis-aligned directions use the box extent along that axis; for example, direction
            // (-1,0,0) with X running from 2 to 5 gives (-3,0,0).
            var bb = tag.get_BoundingBox(view);
            if (direction.IsAlmostEqualTo(XYZ.BasisZ) || direction.Negate().IsAlmostEqualTo(XYZ.BasisZ))
            {
                var v1 = direction * (bb.Max.Z - bb.Min.Z);
                return v1;
            }

            if (direction.IsAlmostEqualTo(XYZ.BasisX) || direction.Negate().IsAlmostEqualTo(XYZ.BasisX))
            {
                var v1 = direction * (bb.Max.X - bb.Min.X);
                return v1;
            }

            if (direction.IsAlmostEqualTo(XYZ.BasisY) || direction.Negate().IsAlmostEqualTo(XYZ.BasisY))
            {
                var v1 = direction * (bb.Max.Y - bb.Min.Y);
                return v1;
            }

            // For views whose up direction is vertical, the length is the horizontal distance from
            // bb.Min to the vertical line through bb.Max.
            if (view.UpDirection.IsAlmostEqualTo(XYZ.BasisZ, 0.0001)
                || view.UpDirection.IsAlmostEqualTo(-XYZ.BasisZ, 0.0001))
            {
                var line3 = LineUtils.NewLineUnbound(bb.Max, XYZ.BasisZ);
                var pointProj = line3.GetPointProjected(bb.Min);
                var v1 = direction * pointProj.DistanceTo(bb.Min);
                return v1;
            }

            // Other views use the projected tag sizes: width for directions along the right
            // direction, and height for any other direction.
            var tuple3 = GetTagDimensionsOnPlaneZ(view.Document, bb, view);

            if (direction.IsAlmostEqualTo(view.RightDirection, 0.00001)
                || direction.IsAlmostEqualTo(-view.RightDirection, 0.00001))
            {
                var v1 = direction * tuple3.Item1;
                return v1;
            }

            var v2 = direction * tuple3.Item2;
            return v2;
        }

        /// <summary>
        /// Returns point to move tag in desired direction
        /// </summary>
        public static XYZ SearchForEmptyNoElmentPst(Element tag, View view, XYZ direction, Element elementToTag,
            bool avoidOverlapElementToTag = true,
            List<Outline> tagsOutlines = null, XYZ tagOutlineDelta = null, bool forceSearchLoop = false, Outline myTagOutline = null, bool desirableDirection = false)
        {
            // sign, count and limit together produce the alternating steps of the search loop
            // below.
            int sign = 1;
            int count = 1;
            double delta;
            double limit = 0.01, stepsMax = 10;
            Outline outline;

            var bb = tag.get_BoundingBox(view);
            // With avoidOverlapElementToTag set and no forced loop, the method returns a single
            // jump by the tag box size and tests nothing. The jump is computed the same way as in
            // MoveToDesiredDirectioByTagBoxSize.
            if (avoidOverlapElementToTag && !forceSearchLoop)
            {
                if (direction.IsAlmostEqualTo(XYZ.BasisZ) || direction.Negate().IsAlmostEqualTo(XYZ.BasisZ))
                {
                    var v1 = direction * (bb.Max.Z - bb.Min.Z);
                    return v1;
                }

                if (direction.IsAlmostEqualTo(XYZ.BasisX) || direction.Negate().IsAlmostEqualTo(XYZ.BasisX))
                {
                    var v1 = direction * (bb.Max.X - bb.Min.X);
                    return v1;
                }

                if (direction.IsAlmostEqualTo(XYZ.BasisY) || direction.Negate().IsAlmostEqualTo(XYZ.BasisY))
                {
                    var v1 = direction * (bb.Max.Y - bb.Min.Y);
                    return v1;
                }

                if (view.UpDirection.IsAlmostEqualTo(XYZ.BasisZ, 0.0001)
                    || view.UpDirection.IsAlmostEqualTo(-XYZ.BasisZ, 0.0001))
                {
                    var line3 = LineUtils.NewLineUnbound(bb.Max, XYZ.BasisZ);
                    var pointProj = line3.GetPointProjected(bb.Min);
                    var v1 = direction * pointProj.DistanceTo(bb.Min);
                    return v1;
                }

                var tuple3 = GetTagDimensionsOnPlaneZ(view.Document, bb, view);
                if (direction.IsAlmostEqualTo(view.RightDirection, 0.00001)
                    || direction.IsAlmostEqualTo(-view.RightDirection, 0.00001))
                {
                    var v1 = direction * tuple3.Item1;
                    return v1;
                }

                var v2 = direction * tuple3.Item2;
                return v2;

            }
            else
            {
                // An assembly with exactly one main element is tested through that element.
                var memberElements = elementToTag as AssemblyInstance;
                if (memberElements != null)
                {
                    var m = AssemblyUtils.GetMainElementsOfAssembly(memberElements);
                    if (m.Count == 1)
                    {
                        elementToTag = m[0];
                    }
                }

                // This branch runs only when the sign flip below is enabled, so steps alternate
                // sides with growing size: +0.01, -0.02, +0.03, -0.04 and so on. The bound only
                // ever stops a positive delta, so the loop ends after the step of -10.00, when the
                // next delta would be 10.01; that makes about a thousand tries.
                for (delta = limit; delta <= stepsMax; delta = sign * limit * (count += 1))
                {
                    if (!avoidOverlapElementToTag | forceSearchLoop)
                        sign = sign * (-1);
                    // The outline is rebuilt from the same start at every step, so shifts do not
                    // add up between steps.
                    if(myTagOutline!=null)
                        outline = new Outline(myTagOutline);
                    else
                        outline = BoundingBoxUtils.GetOutline(bb);

                    // For the diagonal up-plus-right direction, the same step length is tried in
                    // four directions rotated by quarter turns about the view direction, in the
                    // order 0, 90, 180 and 270 degrees.
                    if (direction.IsAlmostEqualTo(view.UpDirection + view.RightDirection))
                    {
                        Outline tempOutline = new Outline(outline);
                        var tempVector = direction * delta;
                        tempOutline.MinimumPoint = outline.MinimumPoint + tempVector;
                        tempOutline.MaximumPoint = outline.MaximumPoint + tempVector;
                        var found = CheckIfThereAreIntersectingTags(tagsOutlines, tempOutline, view);
                        if (!found)
                        {
                            return tempVector;
                        }

                        tempOutline = new Outline(outline);
                        tempVector = direction.RotateVector(view.ViewDirection, Math.PI / 2) * delta;
                        tempOutline.MinimumPoint = outline.MinimumPoint + tempVector;
                        tempOutline.MaximumPoint = outline.MaximumPoint + tempVector;
                        found = CheckIfThereAreIntersectingTags(tagsOutlines, tempOutline, view);
                        if (!found)
                        {
                            return tempVector;
                        }

                        tempOutline = new Outline(outline);
                        tempVector = direction.RotateVector(view.ViewDirection, Math.PI) * delta;
                        tempOutline.MinimumPoint = outline.MinimumPoint + tempVector;
                        tempOutline.MaximumPoint = outline.MaximumPoint + tempVector;
                        found = CheckIfThereAreIntersectingTags(tagsOutlines, tempOutline, view);
                        if (!found)
                        {
                            return tempVector;
                        }

                        tempOutline = new Outline(outline);
                        tempOutline.MinimumPoint = outline.MinimumPoint + direction.RotateVector(view.ViewDirection, 3 * Math.PI / 2) * delta;
                        tempOutline.MaximumPoint = outline.MaximumPoint + direction.RotateVector(view.ViewDirection, 3 * Math.PI / 2) * delta;
                        found = CheckIfThereAreIntersectingTags(tagsOutlines, tempOutline, view);
                        if (!found)
                        {
                            return direction.RotateVector(view.ViewDirection, 3 * Math.PI / 2) * delta;
                        }

                    }
                    else
                    {
                        // Along any other direction, the shifted outline is tested against the
                        // tagged element when avoidOverlapElementToTag is set, and otherwise
                        // against the other tag outlines.
                        outline.MinimumPoint += direction * delta;
                        outline.MaximumPoint += direction * delta;
                        bool found;
                        if (avoidOverlapElementToTag)
                        {
                            found = CheckIfTagAndElementIntersects(outline, elementToTag, view);
                        }
                        else
                        {
                            found = CheckIfThereAreIntersectingTags(tagsOutlines, outline, view);
                        }

                        if (!found)
                        {
                            return direction * delta;
                        }
                    }
                }
                // Zero means no free position was found within the step range.
                return XYZ.Zero;
            }
        }

        /// <summary>
        /// Checks whether the tag outline intersects the outline of the tagged element
        /// </summary>
        public static bool CheckIfTagAndElementIntersects(Outline tagOutline, Element elToTag, View view, PlacePointInPrefferedElementEdgePosition positioner = null)
        {
            // The element's view bounding box is the default outline; for structural framing with
            // a positioner, the positioner's bottomLeft and topRight corners replace it.
            var elBb = elToTag.get_BoundingBox(view);
            var elOutline = BoundingBoxUtils.GetOutline(elBb);
            if (positioner != null && elToTag.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
            {
                elOutline.MinimumPoint = positioner.bottomLeft;
                elOutline.MaximumPoint = positioner.topRight;
            }

            // Moving the element outline to the tag's depth along the view direction lets the
            // near-zero tolerance test catch only overlap in the view plane.
            var p1 = 0.5 * (elOutline.MinimumPoint + elOutline.MaximumPoint);
            var p2 = 0.5 * (tagOutline.MinimumPoint + tagOutline.MaximumPoint);
            var dist = PointUtils.GetDistanceInVerctorWithSign(p1, p2, view.ViewDirection);
            elOutline.MaximumPoint = elOutline.MaximumPoint + (view.ViewDirection * dist);
            elOutline.MinimumPoint = elOutline.MinimumPoint + (view.ViewDirection * dist);
            var intersectResult = tagOutline.Intersects(elOutline, 0.0000001);

            if (intersectResult)
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
