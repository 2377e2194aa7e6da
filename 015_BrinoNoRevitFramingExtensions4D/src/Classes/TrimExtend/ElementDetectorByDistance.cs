/*
 * Finds elements of one category whose bounding boxes touch a small cube around a point. The
 * constructor fixes the category, tolerance and extra predicate once, and each lookup reuses them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.TrimExtend
{
    public class ElementDetectorByDistance : IElementNeaerPointDetector
    {
        private readonly BuiltInCategory _bic;
        private readonly double _tolerance;
        private readonly Func<Element, bool> _filter;


        /// <summary>
        /// The tolerance is raised to the application's short curve tolerance, so a zero or tiny
        /// value still gives a search box larger than the shortest curve Revit allows.
        /// </summary>
        public ElementDetectorByDistance(BuiltInCategory bic, double tolerance, Document doc, Func<Element, bool> filter)
        {
            _filter = filter;
            _tolerance = tolerance;
            _bic = bic;
            if (_tolerance < doc.Application.ShortCurveTolerance)
            {
                _tolerance = doc.Application.ShortCurveTolerance;
            }
        }

        public IEnumerable<Element> GetElementsNearEnd(XYZ location, Document doc, ElementId exclude)
        {
            // The extra 1e-06 keeps the box from shrinking to exactly the tolerance. For example,
            // tolerance 0.01 gives a cube from location-0.010001 to location+0.010001 on each
            // axis.
            var boxIncrement = _tolerance + 1e-06;
            var newBox =
                new Outline(location + new XYZ(-boxIncrement, -boxIncrement, -boxIncrement),
                    location + new XYZ(boxIncrement, boxIncrement, boxIncrement));
            var bbIntersects = new BoundingBoxIntersectsFilter(newBox);
            // Only curve-driven elements pass, and the excluded id is typically the element whose
            // end is being examined. The sequence is lazy, so the predicate runs only when the
            // caller enumerates it.
            var collectorElements = new FilteredElementCollector(doc).OfCategory(_bic)
                .WherePasses(bbIntersects)
                .WhereElementIsCurveDriven()
                .Excluding(new List<ElementId> { exclude })
                .Where(_filter);

            return collectorElements;
        }
    }
}
