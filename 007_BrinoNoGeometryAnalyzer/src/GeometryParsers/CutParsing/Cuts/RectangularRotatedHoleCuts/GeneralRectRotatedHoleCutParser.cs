using Autodesk.Revit.DB;
using BrinoNo.Geometry.Extensions;
using BrinoNo.GeometryAnalyzer.Enums;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using BrinoNo.GeometryAnalyzer.ValueObjects;
using System;
using System.Collections.Generic;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RectangularRotatedHoleCuts
{
    /// <summary>
    /// Turns a four-sided outline into a rectangular hole cut made from the position side through
    /// the element.
    /// </summary>
    public class GeneralRectRotatedHoleCutParser
    {
        /// <summary>
        /// Length is the outline's first side, Width its second; Angle is the first side's turn
        /// from the element's length, folded into (-π/2, π/2]; Depth is the element's thickness
        /// across the position side. Null when the outline is not four-sided or the position has
        /// no plane.
        /// </summary>
        public static ICut CalculateRectHoleCut(IParsedElement element, CutInfo cutInfo, CutPosition position,
                                                List<Curve> outline, FaceInfo datumFace)
        {
            if (outline == null || outline.Count != 4 || position == CutPosition.Unknown)
            {
                return null;
            }

            BoundingPlanes bp = element.BP;
            Plane positionPlane = bp.AllPlanes.Find(p => bp.FindPositionByNormal(p.Normal) == position);
            Plane oppositePlane = positionPlane == null ? null : bp.FindPlaneByNormal(positionPlane.Normal.Negate());

            if (positionPlane == null || oppositePlane == null)
            {
                return null;
            }

            double angle = bp.Right.Normal.GetAngleOnPlane(outline[0].Direction(), positionPlane,
                                                           useBetween0And180Returns: false,
                                                           isReturnValueInDegrees: false,
                                                           roundAngle: true);
            if (angle > Math.PI)
            {
                angle = angle - 2 * Math.PI;
            }
            if (angle > Math.PI / 2)
            {
                angle = angle - Math.PI;
            }
            else if (angle <= -Math.PI / 2)
            {
                angle = angle + Math.PI;
            }

            return new RectRotatedHoleCut(cutInfo)
            {
                Type = CutType.RectangularRotatedHoleCut,
                Position = position,
                CutPositionPlane = positionPlane,
                CutDatumPlane = datumFace?.P,
                Outline = outline,
                Length = outline[0].Length,
                Width = outline[1].Length,
                Angle = angle,
                Depth = positionPlane.DistanceTo(oppositePlane)
            };
        }
    }
}
