using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Geometry;

namespace BrinoNo.ElementUtils
{
    /// <summary>
    /// A point found on an element, with what it was found on (a face or a plane).
    /// </summary>
    public class PointAndElement
    {
        public PointAndElement(XYZ point, Element element, object additionalData)
        {
            Point = point;
            Element = element;
            AdditionalData = additionalData;
        }

        public XYZ Point { get; }

        public Element Element { get; }

        public object AdditionalData { get; }

        /// <summary>
        /// The normal of the planar face or plane the point was found on; null otherwise.
        /// </summary>
        public XYZ AdditionalDataNormal => (AdditionalData as PlanarFace)?.FaceNormal ?? (AdditionalData as Plane)?.Normal;

        /// <summary>
        /// Where the line crosses the element's faces, read with the given geometry options; the
        /// faces hit are returned in faces.
        /// </summary>
        public static List<XYZ> FindIntersectionsMethod(Line line, Element element, out List<Face> faces, UIApplication uiApp, Options options)
        {
            faces = new List<Face>();
            return IntersectionUtils.FindIntersections(line, element, ref faces, options ?? uiApp.Application.Create.NewGeometryOptions());
        }

        /// <summary>
        /// Where the line crosses the element's faces, each point with its face; visibleOnly
        /// leaves out the geometry that is not shown.
        /// </summary>
        public static void FindIntersectionsMethod(Line line, Element element, out List<PointAndElement> pointAndElements, bool visibleOnly = true)
        {
            pointAndElements = new List<PointAndElement>();
            var options = new Options { ComputeReferences = true, IncludeNonVisibleObjects = !visibleOnly };
            foreach (Tuple<XYZ, FaceAndTransfom> hit in line.FindIntersectionsWithFaces(element, options))
            {
                pointAndElements.Add(new PointAndElement(hit.Item1, element, hit.Item2.Face));
            }
        }

        public static PointAndElement GetNearestPoint(XYZ point, List<PointAndElement> pointAndElements)
        {
            return pointAndElements.OrderBy(p => p.Point.DistanceTo(point)).FirstOrDefault();
        }
    }
}
