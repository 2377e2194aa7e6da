/*
 * Resizes each assembly view's crop box so that every side stops midway between the assembly's
 * outer face and the first dimension plane from other views lying outside it. The constructor
 * computes the assembly's six bounding planes once.
 * ShrinkExtendViewersToMiddleBetweenAssemblieAndFirstDimension collects dimension boundaries from
 * the visible section views. For each view it maps the assembly planes into the view's directions,
 * moves the crop corners through Apply and ApplyBoundarie, and writes the box back only if it
 * changed. GetTopBottomLeftRightBoundaryInView is also used by the viewer-moving code to express
 * the assembly planes in a host view.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using BrinoNo.BimCore.Framing;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Geometry.Comparers;
using BrinoNo.Revit.FramingExtensions4D.Classes.ExportingAndDocumenting;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing;
using BrinoNo.WorkshopDrawings.Model;


namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.ViewerManagement
{
    /// <summary>
    /// a class which shrink or extends viewers so dimensions lines fit assemblies shape, setting crop box boundaries to amends for assembly size
    /// </summary>
    public class ShirnkViewers
    {
        readonly SixBoundingPlanes _assemblieBoundaries;
        public ShirnkViewers(AssemblyInstance assemblie)
        {
            _assemblieBoundaries = SixBoundingPlanes.GetBoundingPlanesOfAssemblie(assemblie);
        }
        public void ShrinkExtendViewersToMiddleBetweenAssemblieAndFirstDimension(Document doc, List<View> allViews , AssemblyViewConfig assemblyConfig)
        {
            // Regenerates first so that the crop boxes and dimensions read below reflect pending
            // document changes.
            DocumentRefreshUtils.RegenerateDocument(doc);
            List<View> allLiveViews = new List<View>();
            foreach (var v in allViews)
            {
                var viewConfig = assemblyConfig.GetViewParameters(v);
                if (viewConfig == null) continue;
                if (!viewConfig.ViewsAreVisible) continue;
                if (!(v is ViewSection)) continue;
                allLiveViews.Add(v);
            }
          
            var allBoundaries = ViewDimensionBoundaryUtils.GetDimensionBoundaries(doc, allLiveViews);
            // Loops over all views, not only the filtered ones, so hidden or unconfigured views
            // are resized too; the filter limits only which views supply dimensions. An exception
            // in one view skips that view and the loop goes on.
            foreach (var v in allViews)
            {
                try
                {
                    // it should be noted that crop box's Transform property represent a not rotated box and in order to process we rotated point usign this crop box'
                    // Transform property afterward we rotate it back apply translation vector and set it on it
                    var cropBoxueInViewCrsy = v.CropBox.Clone();
                    if (cropBoxueInViewCrsy != null)
                    {
                        // The far clip offset is saved so it can be written back after the crop
                        // box is replaced.
                        double oldValue = v.GetParameterValueAsDoubleNotNullable(BuiltInParameter.VIEWER_BOUND_OFFSET_FAR);
                        var max = cropBoxueInViewCrsy.Max;
                        var min = cropBoxueInViewCrsy.Min;
                        XYZ maxInModel = cropBoxueInViewCrsy.Transform.OfPoint(max);
                        XYZ minInModel = cropBoxueInViewCrsy.Transform.OfPoint(min);
                        var assemblieBoundariesInView = GetTopBottomLeftRightBoundaryInView(_assemblieBoundaries, v);
                        // A view's own dimensions are excluded, so its box is bounded only by
                        // dimensions from the other views.
                        var remainingBoundaries = allBoundaries.Where(x => x.View.Id != v.Id).SelectMany(x => x.GetAllPlanes()).ToList();
                        // Centre of the assembly along the view's up axis, used to tell which crop
                        // corner faces top or bottom; midP2 does the same for left and right.
                        var midP = assemblieBoundariesInView.BottomPlane.Origin.GetMiddlePoint(assemblieBoundariesInView.TopPlane.Origin);
                        var midP2 = assemblieBoundariesInView.LeftPlane.Origin.GetMiddlePoint(assemblieBoundariesInView.RightPlane.Origin);
                        // Each call may replace one corner, and later calls start from corners
                        // already changed, so the four sides build up one box.
                        Apply(remainingBoundaries, assemblieBoundariesInView.TopPlane, ref minInModel, ref maxInModel, midP);
                        Apply(remainingBoundaries, assemblieBoundariesInView.BottomPlane, ref minInModel, ref maxInModel, midP);
                        Apply(remainingBoundaries, assemblieBoundariesInView.LeftPlane, ref minInModel, ref maxInModel, midP2);
                        Apply(remainingBoundaries, assemblieBoundariesInView.RightPlane, ref minInModel, ref maxInModel, midP2);

                        cropBoxueInViewCrsy.Max = cropBoxueInViewCrsy.Transform.Inverse.OfPoint(maxInModel);
                        cropBoxueInViewCrsy.Min = cropBoxueInViewCrsy.Transform.Inverse.OfPoint(minInModel);
                        // The box is written only when it changed, which avoids editing the view
                        // when the bounds already match.
                        if (!cropBoxueInViewCrsy.Max.IsTwoPointsEqual(v.CropBox.Max) || !cropBoxueInViewCrsy.Min.IsTwoPointsEqual(v.CropBox.Min))
                        {
                            v.CropBox = cropBoxueInViewCrsy;
                            v.SetParameterValue(BuiltInParameter.VIEWER_BOUND_OFFSET_FAR, oldValue);
                        }
                    }
                }
                catch
                {

                }
            }
        }
        
        /// <summary>
        /// Each side is the assembly plane whose normal points exactly along the view's right or up
        /// direction, or its negation. A side with no match stays null, and a caller that reads its
        /// origin then fails inside its catch.
        /// </summary>
        public static ViewDimensionBoundary GetTopBottomLeftRightBoundaryInView(SixBoundingPlanes elementPlanesInModel, View view)
        {
            ViewDimensionBoundary result = new ViewDimensionBoundary();
            var allPlanes = elementPlanesInModel.GetAllPlanes();
            result.LeftPlane = allPlanes.FirstOrDefault(x => x.Normal.IsVectorsEqual(view.RightDirection.Negate()));
            result.RightPlane = allPlanes.FirstOrDefault(x => x.Normal.IsVectorsEqual(view.RightDirection));
            result.TopPlane = allPlanes.FirstOrDefault(x => x.Normal.IsVectorsEqual(view.UpDirection));
            result.BottomPlane = allPlanes.FirstOrDefault(x => x.Normal.IsVectorsEqual(view.UpDirection.Negate()));
            result.View = view;
            return result;
        }
        /// <summary>
        /// Uses the same selection as the mid plane for moving viewers: parallel dimension planes
        /// strictly outside this face, the first after the direction ordering, and a mid plane at
        /// the midpoint of both origins. With no qualifying plane the corners stay unchanged, so
        /// that side keeps its current crop.
        /// </summary>
        void Apply(IEnumerable<Plane>allBoundingDimensionPlanes, Plane assemblyBounadryPlane, ref XYZ minInModel, ref XYZ maxInModel ,XYZ midP)
        {
            XYZ vectorFromBoundaryPlaneToOutside = assemblyBounadryPlane.Normal;
            XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(vectorFromBoundaryPlaneToOutside);
            var allPlanes = allBoundingDimensionPlanes.Where(x=>x.Normal.IsVectorsEqualAnySide(vectorFromBoundaryPlaneToOutside))
                .Where(x => PointUtils.GetDistanceInVerctorWithSign(assemblyBounadryPlane.Origin, x.Origin, vectorFromBoundaryPlaneToOutside) > 0).ToList();
            var enforcingPaleFromDimensions = allPlanes.OrderBy(x => x.Origin, comparer).FirstOrDefault();
            if (enforcingPaleFromDimensions != null)
            {
                var midPlane = Plane.CreateByNormalAndOrigin(enforcingPaleFromDimensions.Normal, (enforcingPaleFromDimensions.Origin.GetMiddlePoint(assemblyBounadryPlane.Origin)));
                ApplyBoundarie(midPlane, ref maxInModel, ref minInModel, vectorFromBoundaryPlaneToOutside,midP);
            }

        }
        /// <summary>
        /// Both corners are projected, but only one is replaced: the max corner when the vector
        /// from the assembly centre to it points along the outward normal, otherwise the min
        /// corner. For example, on the top face with normal up, a max corner above the centre moves
        /// to the mid plane. On the bottom face with normal down, the same max corner fails the
        /// test, so the min corner moves instead.
        /// </summary>
        void ApplyBoundarie(Plane enforcingPlane, ref XYZ maxInModel, ref XYZ minInModel, XYZ vectorFromBoundaryPlaneToOutside,XYZ midP)
        {
            XYZ projectedMax = ProjectionUtils.PointProjectionOnPlane(enforcingPlane, maxInModel);
            XYZ projectedMin = ProjectionUtils.PointProjectionOnPlane(enforcingPlane, minInModel);
            if (VectorUtils.GetVector(midP,maxInModel).IsVectorPointingToSide(vectorFromBoundaryPlaneToOutside, 0))
            {
                maxInModel = projectedMax;
            }
            else
            {
                minInModel = projectedMin;
            }
        }
    }
}
