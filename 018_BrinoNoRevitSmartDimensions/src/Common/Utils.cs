/*
 * Static geometry helpers that turn Revit walls and dimensions into vectors, planes and candidate
 * points for dimensions. The wall point methods all start from GetWallFaces. For planar faces they
 * project one point onto the face's plane, and for curved faces they project the wall's
 * location-curve endpoints. The plane helper also reads the active view of the passed
 * UIApplication.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using BrinoNo.Geometry;
using BrinoNo.Geometry.DataClasses;
using BrinoNo.Revit.Extentions;
using BrinoNo.Revit.SmartDimensions.Functions;
using System;
using System.Collections.Generic;

namespace BrinoNo.Revit.SmartDimensions.Common
{
	public static class Utils
	{
		public static XYZ GetWallDirectionVec(Wall wall)
		{
			// Unit vector from the start to the end point of the wall's location curve.
			return CurveUtils.GetEndPoint((wall.Location as LocationCurve).Curve, 1).Subtract(CurveUtils.GetEndPoint((wall.Location as LocationCurve).Curve, 0)).Normalize();
		}

		public static XYZ GetDimensionDirectionVec(Dimension dimension)
		{
			// Subtracts the point at raw parameter 0.5 from the one at 0, giving a unit vector
			// pointing back toward the parameter-0 end.
			return dimension.Curve.Evaluate(0.0, false)
									.Subtract(dimension.Curve.Evaluate(0.5, false)).Normalize();
		}
		/// <summary>
		/// returns end point of dimension
		/// </summary>
		/// <param name="dimension"></param>
		/// <returns></returns>
		public static XYZ GetDimensionEndPoint(Dimension dimension)
		{
			// Bound curves use CurveUtils.GetEndPoint; unbound ones are evaluated at raw parameter
			// 1.0 instead.
			if (dimension.Curve.IsBound)
			{
				return CurveUtils.GetEndPoint(dimension.Curve, 1);
			}
			else
			{
				return dimension.Curve.Evaluate(1.0, false);
			}
		}
		public static XYZ GetDimensionStartPoint(Dimension dimension)
		{
			if (dimension.Curve.IsBound)
			{
				return CurveUtils.GetEndPoint(dimension.Curve, 0);
			}
			else
			{
				return dimension.Curve.Evaluate(0.0, false);
			}
		}

		public static Plane GetDimensionPlane(Dimension dimension, UIApplication _uiApp)
		{
			var dimDirVec = GetDimensionDirectionVec(dimension);

			// The first plane is normal to the dimension direction and passes through the curve
			// start; its in-plane axes supply the normal of the returned plane.
			var pln = PlaneUtils.NewPlane(dimDirVec,
									dimension.Curve.Evaluate(0.0, false));

			var vpPln=pln;
			// If the view looks along XVec in either sign, YVec is used instead, so the returned
			// plane's normal is not the view direction.
			if (_uiApp.ActiveUIDocument.ActiveView.ViewDirection.IsAlmostEqualTo(pln.XVec) ||
				_uiApp.ActiveUIDocument.ActiveView.ViewDirection.IsAlmostEqualTo(pln.XVec.Negate())) {
				vpPln = PlaneUtils.NewPlane(pln.YVec,
						dimension.Curve.Evaluate(0.0, false));

			}
             else {
				vpPln = PlaneUtils.NewPlane(pln.XVec,
						dimension.Curve.Evaluate(0.0, false));
			}

				return vpPln;
		}

		public static List<Face> GetWallFaces(Wall wall)
		{
			List<Face> faces = new List<Face>();


			// Exterior faces are added before interior ones, so callers receive faces in that
			// order.
			var facesRefsExt = HostObjectUtils.GetSideFaces(wall, ShellLayerType.Exterior);
			GetFaces(wall, ref faces, facesRefsExt);

			var facesRefsIn = HostObjectUtils.GetSideFaces(wall, ShellLayerType.Interior);

			GetFaces(wall, ref faces, facesRefsIn);

			return faces;
		}

		private static void GetFaces(Wall wall, ref List<Face> faces, IList<Reference> facesRefs)
		{
			if (facesRefs != null)
			{
				foreach (var rf in facesRefs)
				{
					// Null references and geometry that is not a Face are skipped.
					if (rf != null)
					{

						var geometryObject = wall.GetGeometryObjectFromReference(rf);
						if (geometryObject is Face)
						{
							faces.Add(geometryObject as Face);
						}

					}
				}

			}
		}
		/// <summary>
		/// Gt points for nearest points to values, to display the dimension properly.
		/// </summary>
		/// <param name="wall"></param>
		/// <returns></returns>
		public static List<XYZ> GetPointsForNearest(Wall wall, UIApplication uiApp, XYZ pickedPoint)
		{
			List<XYZ> xYZs = new List<XYZ>();
			List<Face> faces = GetWallFaces(wall);

			foreach (var f in faces)
			{
				if (f is PlanarFace)
				{
					var pf = f as PlanarFace;
					var plan = PlaneUtils.NewPlane(pf.FaceNormal, pf.Origin);

					// Each planar face contributes the picked point dropped onto that face's
					// plane.
					var p = ProjectionUtils.PointProjectionOnPlane(plan.Normal, plan.Origin, pickedPoint);

					if (p!=null) {
						xYZs.Add(p);
					}
					
				}
				else
				{
					// Curved faces contribute up to two points: each location-curve endpoint
					// projected onto the face, kept only when the projection succeeds.
					var pp = f.Project(CurveUtils.GetEndPoint((wall.Location as LocationCurve).Curve, 0));
					
										if(pp!=null && pp.XYZPoint != null)
					{
						xYZs.Add(pp.XYZPoint);
					}
					var pp2 = f.Project(CurveUtils.GetEndPoint((wall.Location as LocationCurve).Curve, 1));
					if (pp2 != null && pp2.XYZPoint != null)
					{
						xYZs.Add(pp2.XYZPoint);
					}
				}
			}



			return xYZs;
		}

		public static List<XYZ> GetPoints(Wall wall, UIApplication uiApp)
		{
			List<XYZ> xYZs = new List<XYZ>();
			List<Face> faces = GetWallFaces(wall);

			foreach (var f in faces)
			{
				if (f is PlanarFace)
				{
					var pf = f as PlanarFace;
					var plan = PlaneUtils.NewPlane(pf.FaceNormal, pf.Origin);

					// Same scheme as GetPointsForNearest, but the location-curve start point is
					// projected instead of a picked point.
					var p = ProjectionUtils.PointProjectionOnPlane(plan.Normal, plan.Origin, CurveUtils.GetEndPoint((wall.Location as LocationCurve).Curve, 0));

					if (p != null)
					{
						xYZs.Add(p);
					}

				}
				else
				{
					var pp = f.Project(CurveUtils.GetEndPoint((wall.Location as LocationCurve).Curve, 0));

					if (pp != null && pp.XYZPoint != null)
					{
						xYZs.Add(pp.XYZPoint);
					}
					var pp2 = f.Project(CurveUtils.GetEndPoint((wall.Location as LocationCurve).Curve, 1));
					if (pp2 != null && pp2.XYZPoint != null)
					{
						xYZs.Add(pp2.XYZPoint);
					}
				}
			}



			return xYZs;
		}

		public static List<XYZ> GetPoints2(Wall wall, UIApplication uiApp, Plane dimPlane)
		{
			List<XYZ> xYZs = new List<XYZ>();
			List<Face> faces = GetWallFaces(wall);

			foreach (var f in faces)
			{
				if (f is PlanarFace)
				{
					var pf = f as PlanarFace;
					// Faces parallel to the dimension plane, with a normal equal to its normal or
					// its negation, give the curve start projected onto the face.
					if (pf.FaceNormal.IsAlmostEqualTo(dimPlane.Normal) || pf.FaceNormal.IsAlmostEqualTo(dimPlane.Normal.Negate())) {


						var plan = PlaneUtils.NewPlane(pf.FaceNormal, pf.Origin);

						var p = ProjectionUtils.PointProjectionOnPlane(plan.Normal, plan.Origin, CurveUtils.GetEndPoint((wall.Location as LocationCurve).Curve, 0));

						if (p != null)
						{
							xYZs.Add(p);
						}
					}
					else
					{
						// For other planar faces, the curve start is dropped onto the dimension
						// plane and a line through it along the plane normal is intersected with
						// the wall. The line is the same for every such face, so its points may be
						// added once per face.
						var wallpnt= ProjectionUtils.PointProjectionOnPlane(dimPlane.Normal, dimPlane.Origin, CurveUtils.GetEndPoint((wall.Location as LocationCurve).Curve, 0));
						var ln = LineUtils.NewLineUnbound(wallpnt, dimPlane.Normal);

						List<Face> faces2 = new List<Face>();
						var points = IntersectionUtils.FindIntersectionsMethod(ln, wall, ref faces2,uiApp);
						if (points.Count!=0) {
							xYZs.AddRange(points);
						}
					}

				}
				else
				{
					var pp = f.Project(CurveUtils.GetEndPoint((wall.Location as LocationCurve).Curve, 0));

					if (pp != null && pp.XYZPoint != null)
					{
						xYZs.Add(pp.XYZPoint);
					}
					var pp2 = f.Project(CurveUtils.GetEndPoint((wall.Location as LocationCurve).Curve, 1));
					if (pp2 != null && pp2.XYZPoint != null)
					{
						xYZs.Add(pp2.XYZPoint);
					}
				}
			}



			return xYZs;
		}
	}





}
