/*
 * Moves the section viewers of the top, bottom, left and right elevation views so that each lies
 * midway between the assembly's outer face and a dimension plane outside it in the front
 * elevation. Move picks the visible front elevation, or the back one when no front is visible, and
 * reads that view's dimension boundary planes and the assembly's bounding planes expressed in it.
 * For each side view it then chooses the matching assembly plane and builds a mid plane toward the
 * first qualifying dimension plane. It shifts the view's viewer element so the view origin lands
 * on that plane. The assembly planes come from the constructor and are reused on every call.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Geometry.Comparers;
using BrinoNo.WorkshopDrawings.Model;


namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.ViewerManagement
{
    public class MoveViewersToMidleBwteenElementAndFirstDimension
    {
        /// <summary>
        /// Six bounding planes of the assembly in model coordinates, mapped into the host view on
        /// each Move.
        /// </summary>
        readonly SixBoundingPlanes _assemblieBoundaries;
        readonly Document _doc;
        readonly AssemblyViewConfig _assemblyConfig;
        public MoveViewersToMidleBwteenElementAndFirstDimension(Document doc, SixBoundingPlanes assemblieBoundaries, AssemblyViewConfig assemblyConfig)
        {
            _assemblieBoundaries = assemblieBoundaries;
            _assemblyConfig = assemblyConfig;
            _doc = doc;
        }
        /// <summary>
        /// Views with no config from GetViewParameters are dropped. Only the four side types are
        /// moved; front, back and other types are read but never moved. Any exception ends the
        /// whole pass silently, so viewers already moved stay moved and the rest are skipped.
        /// </summary>
        public void Move(List<View> allViews)
        {
            try
            {
                var allViewSections = allViews.Where(v => v is ViewSection).Select(v => new { v, viewConfg = _assemblyConfig.GetViewParameters(v) }).Where(a => a.viewConfg != null).Select(a => new { View = a.v, ViewConfig = a.viewConfg, ViewType = a.viewConfg.AssemblieViewType }).ToList();
                var frontViewerToAlignFirstDimensionLine = allViewSections.FirstOrDefault(x => x.ViewType == RevitAssemblyViewType.ElevationFront && x.ViewConfig.ViewsAreVisible);
                if (frontViewerToAlignFirstDimensionLine == null)
                {
                    // The back elevation is used as host only when no visible front elevation
                    // exists; with neither, nothing moves.
                    frontViewerToAlignFirstDimensionLine = allViewSections.FirstOrDefault(x => x.ViewType == RevitAssemblyViewType.ElevationBack && x.ViewConfig.ViewsAreVisible);
                }
                if (frontViewerToAlignFirstDimensionLine != null)
                {
                    ViewDimensionBoundary dimensionBoundarie = ViewDimensionBoundaryUtils.GetViewDimensionsBoundary(_doc, frontViewerToAlignFirstDimensionLine.View);
                    if (dimensionBoundarie != null)
                    {
                        // Assembly planes are expressed in the host view's directions, matching
                        // the dimension planes they are compared with, which come from the same
                        // view.
                        ViewDimensionBoundary assemblieBoundariesInView = ShirnkViewers.GetTopBottomLeftRightBoundaryInView(_assemblieBoundaries, frontViewerToAlignFirstDimensionLine.View);
                        foreach (var finalView in allViewSections)
                        {
                            if (finalView.ViewType == RevitAssemblyViewType.ElevationTop || finalView.ViewType == RevitAssemblyViewType.ElevationBottom ||
                                finalView.ViewType == RevitAssemblyViewType.ElevationLeft || finalView.ViewType == RevitAssemblyViewType.ElevationRight
                                )
                            {
                                // The element returned by GetViewer is what gets moved; a null
                                // result skips this view.
                                Element viewer = finalView.View.GetViewer();
                                if (viewer != null)
                                {
                                    Plane assemblyBoundingPlaneInView = GetAssemblyBoundingPlaneInView(assemblieBoundariesInView, finalView.ViewType, frontViewerToAlignFirstDimensionLine.ViewType);
                                    Plane midPlaneBetweenDimensionAndBoundarie = GetMidPlaneBetweenDiemnsionAndAssemblieBound(assemblyBoundingPlaneInView, dimensionBoundarie.AllPlanes);
                                    if (midPlaneBetweenDimensionAndBoundarie != null)
                                    {
                                        // Projecting the view origin onto the mid plane and
                                        // subtracting the origin gives the shift along the plane
                                        // normal. For example, an origin at 40 along the normal
                                        // with the mid plane at 150 gives a move of 110.
                                        XYZ transformVector = ProjectionUtils.PointProjectionOnPlane(midPlaneBetweenDimensionAndBoundarie, finalView.View.Origin) - finalView.View.Origin;
                                        ElementTransformUtils.MoveElement(_doc, viewer.Id, transformVector);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Returns null for types other than the four sides. Left and right are swapped when the
        /// host is the back elevation, because the host's left and right planes are taken from that
        /// view's own right direction.
        /// </summary>
        private static Plane GetAssemblyBoundingPlaneInView(ViewDimensionBoundary assemblieBoundariesInView, RevitAssemblyViewType viewTypeOfAlignedViewer, RevitAssemblyViewType viewTypeOfHostView)
        {
            Plane result = null;
            if (viewTypeOfAlignedViewer == RevitAssemblyViewType.ElevationTop)
            {
                result = assemblieBoundariesInView.TopPlane;
            }
            if (viewTypeOfAlignedViewer == RevitAssemblyViewType.ElevationBottom)
            {
                result = assemblieBoundariesInView.BottomPlane;
            }
            if (viewTypeOfAlignedViewer == RevitAssemblyViewType.ElevationLeft)
            {

                if (viewTypeOfHostView == RevitAssemblyViewType.ElevationFront)
                {
                    result = assemblieBoundariesInView.LeftPlane;
                }
                else
                {
                    result = assemblieBoundariesInView.RightPlane;
                }
            }
            if (viewTypeOfAlignedViewer == RevitAssemblyViewType.ElevationRight)
            {

                if (viewTypeOfHostView == RevitAssemblyViewType.ElevationFront)
                {
                    result = assemblieBoundariesInView.RightPlane;
                }
                else
                {
                    result = assemblieBoundariesInView.LeftPlane;
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps only dimension planes parallel to the boundary, facing either way, whose origin
        /// lies strictly outside it along the outward normal; planes on or inside the boundary are
        /// ignored. The first plane after ordering with a direction comparer on that normal sets
        /// the mid plane, whose origin is the midpoint of the two origins. For example, a boundary
        /// origin at 0 and a chosen plane at 300 give a mid plane at 150. Returns null when no
        /// plane qualifies, and the viewer then stays put.
        /// </summary>
        private Plane GetMidPlaneBetweenDiemnsionAndAssemblieBound(Plane assemblyBoundingPlaneInView, List<Plane> allDimensionPlanesInView)
        {
            XYZ vectorFromBoundaryPlaneToOutside = assemblyBoundingPlaneInView.Normal;
            XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(vectorFromBoundaryPlaneToOutside);
            var allPlanes = allDimensionPlanesInView.Where(x => VectorUtils.IsVectorsEqualAnySide(x.Normal, vectorFromBoundaryPlaneToOutside))
                .Where(x => PointUtils.GetDistanceInVerctorWithSign(assemblyBoundingPlaneInView.Origin, x.Origin, vectorFromBoundaryPlaneToOutside) > 0).ToList();
            var enforcingPaleFromDimensions = allPlanes.OrderBy(x => x.Origin, comparer).FirstOrDefault();
            if (enforcingPaleFromDimensions != null)
            {
                var midPlane = Plane.CreateByNormalAndOrigin(enforcingPaleFromDimensions.Normal, (enforcingPaleFromDimensions.Origin.GetMiddlePoint(assemblyBoundingPlaneInView.Origin)));
                return midPlane;
            }
            return null;
        }
    }
}
