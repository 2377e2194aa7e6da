/*
 * Keeps, for one Revit element, the references a dimension will attach to and the points where
 * they were found, with the pairs ordered along the dimension's run. Each AddPointAndReference
 * call appends to three lists and then re-sorts the paired list. The sort uses static state on
 * DimensionInformationCollector (sortByX, _startPoint, _endPoint, _uiApp), so that state must be
 * set before any points are added. The active view's direction decides whether the order is then
 * replaced by Z or Y.
 */
using Autodesk.Revit.DB;
using BrinoNo.Geometry.DataClasses;
using BrinoNo.Revit.Extentions;
using BrinoNo.Revit.SmartDimensions.Functions;

using System.Collections.Generic;

using System.Linq;

namespace BrinoNo.Revit.SmartDimensions.Common
{
	public class DimensionedElement
	{
		private ElementId _elementId;

		/// <summary>
		/// These three lists stay null until the first AddPointAndReference call, so their
		/// properties can return null. IntersectionPoints and References keep insertion order,
		/// while PointAndReference is re-sorted.
		/// </summary>
		private List<Reference> _references;
		private List<XYZ> _intersectionPoints;
		private ElementId _categoryId;
		private List<PointAndReference> _pointAndReference;

		public DimensionedElement(ElementId elementId, ElementId categoryId)
		{
			_elementId = elementId;

			_categoryId = categoryId;
		}

		public ElementId ElementId { get => _elementId; set => _elementId = value; }
		public ElementId CategoryId { get => _categoryId; set => _categoryId = value; }

		public List<XYZ> IntersectionPoints { get => _intersectionPoints; set => _intersectionPoints = value; }
		public List<Reference> References { get => _references; set => _references = value; }
		public List<PointAndReference> PointAndReference { get => _pointAndReference; set => _pointAndReference = value; }

		public void AddPointAndReference(XYZ intersectionPoint, Reference reference)
		{
			if(_intersectionPoints==null)
				_intersectionPoints = new List<XYZ>();
			if (_references == null)
				_references = new List<Reference>();
			if (_pointAndReference == null)
				_pointAndReference = new List<PointAndReference>();
			// A pair with a null point or reference is dropped, though the lists are still
			// created.
			if (intersectionPoint != null && reference != null) {
				_intersectionPoints.Add(intersectionPoint);
				_references.Add(reference);
				_pointAndReference.Add(new PointAndReference(intersectionPoint, reference));
				if (DimensionInformationCollector.sortByX)
					_pointAndReference = _pointAndReference.OrderBy(x => x.Point.X).ToList();
				else
					_pointAndReference = _pointAndReference.OrderBy(x => x.Point.Y).ToList();
				//User cannot select dimension direction precisely - must reset one axis to zero
				bool resetX = false;
				bool resetY = false;
				bool resetZ = false;
				ResetXorYorZ(ref resetX, ref resetY, ref resetZ);
				if (GeometryHellper.IsXEqual(
						DimensionInformationCollector._startPoint,
						DimensionInformationCollector._endPoint)
						|| (resetY && !DimensionInformationCollector.sortByX)
						|| (resetX && DimensionInformationCollector.sortByX))
				{
					// OrderBy is stable, so this Z sort keeps the earlier X or Y order among
					// points with equal Z.
					_pointAndReference = _pointAndReference.OrderBy(x => x.Point.Z).ToList();
				}

				if (GeometryHellper.IsZEqual(
						DimensionInformationCollector._startPoint,
						DimensionInformationCollector._endPoint)
						&& (resetX && DimensionInformationCollector.sortByX))
				{
					// Runs after the Z sort and replaces it. For example, a view looking along X
					// with sortByX set first sorts by Z, then by Y if the start and end points
					// also match in Z.
					_pointAndReference = _pointAndReference.OrderBy(x => x.Point.Y).ToList();
				}
			}
		}
		/// <summary>
		/// Sets a flag when the active view direction minus a positive or negative axis has zero
		/// length, that is, when the view looks straight along that axis. Flags are only ever set
		/// here, never cleared.
		/// </summary>
		private void ResetXorYorZ(ref bool resetX, ref bool resetY, ref bool resetZ)
		{
			View view = DimensionInformationCollector._uiApp.ActiveUIDocument.Document.ActiveView;
			// Y
			bool isPosY = view.ViewDirection.Subtract(new XYZ(0, 1, 0)).IsZeroLength();
			bool isNegY = view.ViewDirection.Subtract(new XYZ(0, -1, 0)).IsZeroLength();
			if (isPosY || isNegY)
				resetY = true;
			// X
			bool isPosX = view.ViewDirection.Subtract(new XYZ(1, 0, 0)).IsZeroLength();
			bool isNegX = view.ViewDirection.Subtract(new XYZ(-1, 0, 0)).IsZeroLength();
			if (isPosX || isNegX)
				resetX = true;
			// Z
			bool isPosZ = view.ViewDirection.Subtract(new XYZ(0, 0, 1)).IsZeroLength();
			bool isNegZ = view.ViewDirection.Subtract(new XYZ(0, 0, -1)).IsZeroLength();
			if (isPosZ || isNegZ)
				resetZ = true;
		}
	}
}
