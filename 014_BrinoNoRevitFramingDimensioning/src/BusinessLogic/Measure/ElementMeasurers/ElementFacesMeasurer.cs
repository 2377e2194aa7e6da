using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    /// <summary>
    /// Measures an element between its planar faces that stand square to the view's right and up
    /// directions: an overall dimension each way, below and left of the element, and with cut
    /// faces a chain over every face position, nearer to the element.
    /// </summary>
    public class ElementFacesMeasurer : IElementMeasurer
    {
        private const double Tolerance = 1e-6;
        private readonly ElementMeasureRule _rule;
        private readonly View _view;

        public ElementFacesMeasurer(ElementMeasureRule rule, View view)
        {
            _rule = rule;
            _view = view;
        }

        public FacesMeasurement Measure(Element element)
        {
            var faces = (element.get_Geometry(new Options()) ?? Enumerable.Empty<GeometryObject>())
                .OfType<Solid>().SelectMany(x => x.Faces.OfType<PlanarFace>()).Where(x => x.Reference != null).ToList();
            var box = element.get_BoundingBox(null);
            if (faces.Count == 0 || box == null)
            {
                return new FacesMeasurement(new List<Measurement>());
            }
            var corners = new[] { box.Min.X, box.Max.X }.SelectMany(x => new[] { box.Min.Y, box.Max.Y }
                .SelectMany(y => new[] { box.Min.Z, box.Max.Z }.Select(z => new XYZ(x, y, z)))).ToList();

            var chains = new List<Measurement>();
            Measurement horizontal = null, vertical = null;
            if (_rule.MeasureHorizontal)
            {
                horizontal = MeasureAlong(faces, corners, _view.RightDirection, _view.UpDirection, chains);
            }
            if (_rule.MeasureVertical)
            {
                vertical = MeasureAlong(faces, corners, _view.UpDirection, _view.RightDirection, chains);
            }
            return new FacesMeasurement(chains, horizontal, vertical);
        }

        /// <summary>
        /// The overall dimension along the direction, its line 2 offsets beside the element on the
        /// negative side of across; the chain of all face positions goes one offset from it.
        /// </summary>
        private Measurement MeasureAlong(List<PlanarFace> faces, List<XYZ> corners, XYZ direction, XYZ across, List<Measurement> chains)
        {
            var positions = faces.Where(x => Math.Abs(Math.Abs(x.FaceNormal.DotProduct(direction)) - 1) < Tolerance)
                .GroupBy(x => Math.Round(x.Origin.DotProduct(direction), 6))
                .OrderBy(x => x.Key)
                .Select(x => new { Position = x.Key, x.First().Reference })
                .ToList();
            if (positions.Count < 2)
            {
                return null;
            }
            var depth = _view.ViewDirection.Multiply(_view.Origin.DotProduct(_view.ViewDirection));
            var side = corners.Min(x => x.DotProduct(across));
            Func<double, double, XYZ> point = (along, beside) => direction.Multiply(along) + across.Multiply(beside) + depth;

            if (_rule.CutsSettings.MeasureCutFaces && positions.Count > 2)
            {
                var chainSide = side - _rule.Offset;
                chains.Add(new Measurement(positions.Select(x => x.Reference),
                    Line.CreateBound(point(positions.First().Position, chainSide), point(positions.Last().Position, chainSide))));
            }
            var totalSide = side - 2 * _rule.Offset;
            return new Measurement(new[] { positions.First().Reference, positions.Last().Reference },
                Line.CreateBound(point(positions.First().Position, totalSide), point(positions.Last().Position, totalSide)));
        }
    }
}
