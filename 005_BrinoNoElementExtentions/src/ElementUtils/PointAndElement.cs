using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Geometry;

namespace BrinoNo.ElementUtils
{
    public static class PointAndElement
    {
        /// <summary>
        /// Where the line crosses the element's faces, read with the given geometry options; the
        /// faces hit are returned in faces.
        /// </summary>
        public static List<XYZ> FindIntersectionsMethod(Line line, Element element, out List<Face> faces, UIApplication uiApp, Options options)
        {
            faces = new List<Face>();
            return IntersectionUtils.FindIntersections(line, element, ref faces, options ?? uiApp.Application.Create.NewGeometryOptions());
        }
    }
}
