/*
 * Places family instances for a room, either along a wall-side boundary line or on a ceiling above
 * the room, and hands each result back through the ref instance argument. The line and first
 * ceiling variants project the given points onto a boundary line and push them off the wall by the
 * offset. They then keep whichever side lands in the given room. Creation happens in a
 * SubTransaction, which the Revit API only lets start inside an already running Transaction owned
 * by the caller. The line and first ceiling variants write the elevation and then let
 * CheckIfInBoundery commit or roll back, depending on whether the new instance's bounding box
 * stays within the boundary line's limits.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic.CompilerServices;

namespace BrinoNo.Revit.Extentions.VB
{
	public partial class ElementInserRules : InsertElements.InsertElements.ElementInserRules
	{
		/// <summary>
		/// Builds a line-based instance between the projections of startPoint and endPoint on the
		/// boundary line, shifted by offset toward the room side. If either projection is null or
		/// neither side matches the room, nothing is created and oFamilyInstance keeps whatever
		/// value it came in with.
		/// </summary>
		private void InsetElementLine(UIApplication uiApp, FamilySymbol oFamilySymbol, XYZ startPoint, XYZ endPoint, FamilyInstance relatedFamilyInstance, Wall wall, SpatialElement room, Line line, double offset, double elevation, ref FamilyInstance oFamilyInstance)
		{
			XYZ pointProjected = ProjectionUtils.GetPointProjected(line, startPoint);
			XYZ pointProjected2 = ProjectionUtils.GetPointProjected(line, endPoint);
			// The non-short-circuit | evaluates both null tests, and the block runs only when both
			// projections exist.
			if (!(pointProjected is null | pointProjected2 is null))
			{
				Autodesk.Revit.DB.SpatialElement spatialElement = null;
				// Side test, for example: with orientation (0,1,0), offset 0.5 and projection
				// (10,0,0), the probe is (10,0.5,0); if that point is not in the room, the else
				// branch tries (10,-0.5,0) instead.
				XYZ normalize = wall.Orientation.Normalize();
				XYZ x = pointProjected + normalize * offset;
				XYZ point = pointProjected2 + normalize * offset;
				Autodesk.Revit.DB.Phase phase = PhaseUtils.GetPhase(relatedFamilyInstance);
				// Only the offset start point is probed, using the phase of the related instance,
				// so the end point follows whichever side the start point chose.
				Autodesk.Revit.DB.SpatialElement spatialElementAtPoint = SpatialElementUtils.GetSpatialElementAtPoint(uiApp.ActiveUIDocument.Document, phase, x, false);
				// Rooms are matched by UniqueId with a case-sensitive comparison; a different room
				// or no room at the probe leaves the match unset.
				if (!(spatialElementAtPoint is null) && Operators.CompareString(spatialElementAtPoint.UniqueId, room.UniqueId, TextCompare: false) == 0)
				{
					spatialElement = spatialElementAtPoint;
				}
				else
				{
					normalize = wall.Orientation.Normalize() * -1.0;
					x = pointProjected + normalize * offset;
					point = pointProjected2 + normalize * offset;
					spatialElementAtPoint = SpatialElementUtils.GetSpatialElementAtPoint(uiApp.ActiveUIDocument.Document, phase, x, false);
					if (!(spatialElementAtPoint is null) && Operators.CompareString(spatialElementAtPoint.UniqueId, room.UniqueId, TextCompare: false) == 0)
					{
						spatialElement = spatialElementAtPoint;
					}
				}
				if (!(spatialElement is null))
				{
					SubTransaction subTransaction = new SubTransaction(uiApp.ActiveUIDocument.Document);
					if (subTransaction.Start() == TransactionStatus.Started)
					{
						// The new line joins the two offset points, so the placed element runs
						// parallel to the boundary line at offset distance, on the room's level.
						Line line2 = LineUtils.NewLineBound(x, point);
						oFamilyInstance = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, line2, oFamilySymbol, spatialElement.Level, StructuralType.NonStructural);
						try
						{
							// A failed regenerate is caught and discarded so the elevation is
							// still written and the boundary check still runs.
							uiApp.ActiveUIDocument.Document.Regenerate();
						}
						catch (Exception ex)
						{
							ProjectData.SetProjectError(ex);
							Exception ex2 = ex;
							ProjectData.ClearProjectError();
						}
						// Writes the elevation argument into the built-in parameter cast from this
						// constant; the following regenerate lets the bounding box used by the
						// check reflect the new value.
						ParameterUtilsAc.SetParameterValue(oFamilyInstance, unchecked((BuiltInParameter)(-1001364)), elevation);
						try
						{
							uiApp.ActiveUIDocument.Document.Regenerate();
						}
						catch (Exception ex3)
						{
							ProjectData.SetProjectError(ex3);
							Exception ex4 = ex3;
							ProjectData.ClearProjectError();
						}
						// Ownership of the started SubTransaction passes here: the check either
						// commits it or rolls it back and nulls the instance.
						CheckIfInBoundery(uiApp, ref subTransaction, ref oFamilyInstance, line);
					}
				}
			}
		}

		/// <summary>
		/// Same placement as the other line overload, but the room side is chosen from the
		/// projection of insertionPoint, while startPoint and endPoint only define the created
		/// line's extent. The room is looked up in room.Document, and the level comes from
		/// LevelUtils.Level rather than the room's Level property.
		/// </summary>
		private void InsetElementLine(UIApplication uiApp, FamilySymbol oFamilySymbol, XYZ insertionPoint, XYZ startPoint, XYZ endPoint, FamilyInstance relatedFamilyInstance, Wall wall, SpatialElement room, Line lineBoundery, double offset, double elevation, ref FamilyInstance oFamilyInstance)
		{
			XYZ pointProjected = ProjectionUtils.GetPointProjected(lineBoundery, insertionPoint);
			XYZ pointProjected2 = ProjectionUtils.GetPointProjected(lineBoundery, startPoint);
			XYZ pointProjected3 = ProjectionUtils.GetPointProjected(lineBoundery, endPoint);
			// All three projections must be non-null; if one is missing, nothing is created.
			if (!(pointProjected is null | pointProjected2 is null | pointProjected3 is null))
			{
				Autodesk.Revit.DB.SpatialElement spatialElement = null;
				XYZ normalize = wall.Orientation.Normalize();
				XYZ x = pointProjected + normalize * offset;
				XYZ x2 = pointProjected2 + normalize * offset;
				XYZ point = pointProjected3 + normalize * offset;
				Autodesk.Revit.DB.Phase phase = PhaseUtils.GetPhase(relatedFamilyInstance);
				Autodesk.Revit.DB.SpatialElement spatialElementAtPoint = SpatialElementUtils.GetSpatialElementAtPoint(room.Document, phase, x, false);
				if (!(spatialElementAtPoint is null) && Operators.CompareString(spatialElementAtPoint.UniqueId, room.UniqueId, TextCompare: false) == 0)
				{
					spatialElement = spatialElementAtPoint;
				}
				else
				{
					normalize = wall.Orientation.Normalize() * -1.0;
					x = pointProjected + normalize * offset;
					// When the first side fails, all three points are recomputed with the reversed
					// normal, so the line's ends stay on the same side as the probe point.
					x2 = pointProjected2 + normalize * offset;
					point = pointProjected3 + normalize * offset;
					spatialElementAtPoint = SpatialElementUtils.GetSpatialElementAtPoint(room.Document, phase, x, false);
					if (!(spatialElementAtPoint is null) && Operators.CompareString(spatialElementAtPoint.UniqueId, room.UniqueId, TextCompare: false) == 0)
					{
						spatialElement = spatialElementAtPoint;
					}
				}
				if (!(spatialElement is null))
				{
					// The line is built before the SubTransaction starts, so any failure in
					// building it happens outside the SubTransaction.
					Line line = LineUtils.NewLineBound(x2, point);
					SubTransaction subTransaction = new SubTransaction(uiApp.ActiveUIDocument.Document);
					if (subTransaction.Start() == TransactionStatus.Started)
					{
						oFamilyInstance = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, line, oFamilySymbol, LevelUtils.Level(spatialElement), StructuralType.NonStructural);
						try
						{
							uiApp.ActiveUIDocument.Document.Regenerate();
						}
						catch (Exception ex)
						{
							ProjectData.SetProjectError(ex);
							Exception ex2 = ex;
							ProjectData.ClearProjectError();
						}
						ParameterUtilsAc.SetParameterValue(oFamilyInstance, unchecked((BuiltInParameter)(-1001364)), elevation);
						try
						{
							uiApp.ActiveUIDocument.Document.Regenerate();
						}
						catch (Exception ex3)
						{
							ProjectData.SetProjectError(ex3);
							Exception ex4 = ex3;
							ProjectData.ClearProjectError();
						}
						// The boundary check uses the unshifted boundary line, so the commit
						// decision depends on the instance's box lying within that line's limits.
						CheckIfInBoundery(uiApp, ref subTransaction, ref oFamilyInstance, lineBoundery);
					}
				}
			}
		}

		/// <summary>
		/// Places a ceiling-hosted instance above the room on the chosen side of the wall. The
		/// offset probe point is pushed off the wall as in the line variants, a ceiling is searched
		/// for above it, and the instance is placed at xYZ as returned through the ref argument of
		/// GetFaceNearest2Point. The same boundary check as the line placements then decides the
		/// result.
		/// </summary>
		private void InsetElementCeiling(UIApplication uiApp, FamilySymbol oFamilySymbol, XYZ insertionPoint, FamilyInstance relatedFamilyInstance, Wall wall, SpatialElement room, Line line, double offset, double elevation, ref FamilyInstance oFamilyInstance)
		{
			XYZ pointProjected = ProjectionUtils.GetPointProjected(line, insertionPoint);
			if (!(pointProjected is null))
			{
				Autodesk.Revit.DB.SpatialElement spatialElement = null;
				XYZ normalize = wall.Orientation.Normalize();
				// xYZ is both the room probe and, after the face lookup, the insertion point.
				XYZ xYZ = pointProjected + normalize * offset;
				Autodesk.Revit.DB.Phase phase = PhaseUtils.GetPhase(relatedFamilyInstance);
				Autodesk.Revit.DB.SpatialElement spatialElementAtPoint = SpatialElementUtils.GetSpatialElementAtPoint(uiApp.ActiveUIDocument.Document, phase, xYZ, false);
				if (!(spatialElementAtPoint is null) && Operators.CompareString(spatialElementAtPoint.UniqueId, room.UniqueId, TextCompare: false) == 0)
				{
					spatialElement = spatialElementAtPoint;
				}
				else
				{
					normalize = wall.Orientation.Normalize() * -1.0;
					xYZ = pointProjected + normalize * offset;
					spatialElementAtPoint = SpatialElementUtils.GetSpatialElementAtPoint(uiApp.ActiveUIDocument.Document, phase, xYZ, false);
					if (!(spatialElementAtPoint is null) && Operators.CompareString(spatialElementAtPoint.UniqueId, room.UniqueId, TextCompare: false) == 0)
					{
						spatialElement = spatialElementAtPoint;
					}
				}
				if (!(spatialElement is null))
				{
					// The room's location point serves as the reference for the nearest-face
					// lookup; without one, nothing is placed.
					XYZ locationPointPoint = LocationUtils.GetLocationPointPoint(spatialElement);
					if (!(locationPointPoint is null))
					{
						XYZ point = new XYZ(xYZ.X, xYZ.Y, xYZ.Z);
						double unboundedHeight = SpatialElementUtils.GetUnboundedHeight(spatialElement);
						// The search column runs from the probe point up through the room's
						// unbounded height plus 2.0; for example, Z=0 and height 9 give a top at
						// Z=11.
						XYZ point2 = new XYZ(xYZ.X, xYZ.Y, xYZ.Z + unboundedHeight + 2.0);
						Outline outline = new Outline(point, point2);
						BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(outline);
						FilteredElementCollector filteredElementCollector = new FilteredElementCollector(room.Document);
						List<Autodesk.Revit.DB.Element> list = filteredElementCollector.WherePasses(filter).ToElements().ToList();
						List<CeilingAndFloor> objCfs1 = new List<CeilingAndFloor>();
						try
						{
							foreach (Autodesk.Revit.DB.Element item in list)
							{
								Autodesk.Revit.DB.Element element = item;
								// Keeps only CeilingAndFloor elements whose category id equals
								// this constant; an element that throws here ends the loop, and
								// candidates gathered so far are kept.
								if (element is CeilingAndFloor && element.Category.Id.IntegerValue == -2000038)
								{
									objCfs1.Add((CeilingAndFloor)element);
								}
							}
						}
						catch (Exception ex)
						{
							ProjectData.SetProjectError(ex);
							Exception ex2 = ex;
							ProjectData.ClearProjectError();
						}
						CeilingAndFloor ceilingAndFloor = null;
						// A single candidate is taken directly; with zero or several candidates,
						// the vertical line is intersected with each one, and a ceiling is chosen
						// only when exactly one of them is hit.
						if (objCfs1.Count == 1)
						{
							ceilingAndFloor = objCfs1[0];
						}
						else
						{
							try
							{
								Line lineBound = LineUtils.NewLineBound(point, point2);
								// The query is lazy, so Count() and FirstOrDefault() each rerun
								// the intersection for every candidate.
								var objCfs2 = objCfs1.Select(c =>
									{
										List<Face> faces = null;
										Transform transform = null;
										return new { item = c, cutCeilings = IntersectionUtils.FindIntersectionsMethodEPP(lineBound, c, ref faces, ref transform, null) };
									})
									.Where(c => c.cutCeilings.Count > 0)
									.Select(c => new { c.item, c.cutCeilings });
								if (objCfs2.Count() == 1)
								{
									ceilingAndFloor = objCfs2.FirstOrDefault().item;
								}
							}
							catch (Exception ex3)
							{
								ProjectData.SetProjectError(ex3);
								Exception ex4 = ex3;
								ProjectData.ClearProjectError();
							}
						}
						if (!(ceilingAndFloor is null))
						{
							// xYZ is passed by ref, so the value it holds after this call is the
							// point the instance is created at, hosted on the chosen ceiling.
							Face faceNearest2Point = FaceUtils.GetFaceNearest2Point(ceilingAndFloor, ref xYZ, locationPointPoint, new XYZ(0.0, 0.0, 1.0));
							SubTransaction subTransaction = new SubTransaction(uiApp.ActiveUIDocument.Document);
							if (subTransaction.Start() == TransactionStatus.Started)
							{
								oFamilyInstance = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, xYZ, oFamilySymbol, ceilingAndFloor, LevelUtils.Level(ceilingAndFloor), StructuralType.NonStructural);
								try
								{
									uiApp.ActiveUIDocument.Document.Regenerate();
								}
								catch (Exception ex5)
								{
									ProjectData.SetProjectError(ex5);
									Exception ex6 = ex5;
									ProjectData.ClearProjectError();
								}
								ParameterUtilsAc.SetParameterValue(oFamilyInstance, unchecked((BuiltInParameter)(-1001364)), elevation);
								try
								{
									uiApp.ActiveUIDocument.Document.Regenerate();
								}
								catch (Exception ex7)
								{
									ProjectData.SetProjectError(ex7);
									Exception ex8 = ex7;
									ProjectData.ClearProjectError();
								}
								// The boundary check again uses the wall boundary line, not the
								// ceiling, to decide commit or rollback.
								CheckIfInBoundery(uiApp, ref subTransaction, ref oFamilyInstance, line);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Places an instance on the ceiling above pointOnLine, using the room found directly at
		/// that point and no wall offset. Unlike the other placements, it writes no elevation and
		/// skips the boundary check. It commits on success and rolls back if no face point is found
		/// or an exception is thrown.
		/// </summary>
		private void InsetElementCeiling(UIApplication uiApp, FamilySymbol oFamilySymbol, XYZ pointOnLine, ref FamilyInstance oFamilyInstance)
		{
			Autodesk.Revit.DB.SpatialElement spatialElement = null;
			XYZ xYZ = pointOnLine;
			// No phase is passed here; the trailing 2.0 is passed straight to the lookup.
			Autodesk.Revit.DB.SpatialElement spatialElementAtPoint = SpatialElementUtils.GetSpatialElementAtPoint(uiApp.ActiveUIDocument.Document, xYZ, false, 2.0);
			spatialElement = spatialElementAtPoint;
			if (!(spatialElement is null))
			{
				XYZ locationPointPoint = LocationUtils.GetLocationPointPoint(spatialElement);
				if (!(locationPointPoint is null))
				{
					XYZ point = new XYZ(xYZ.X, xYZ.Y, xYZ.Z);
					double unboundedHeight = SpatialElementUtils.GetUnboundedHeight(spatialElement);
					XYZ point2 = new XYZ(xYZ.X, xYZ.Y, xYZ.Z + unboundedHeight + 2.0);
					Outline outline = new Outline(point, point2);
					BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(outline);
					FilteredElementCollector filteredElementCollector = new FilteredElementCollector(spatialElement.Document);
					List<Autodesk.Revit.DB.Element> list = filteredElementCollector.WherePasses(filter).ToElements().ToList();
					List<CeilingAndFloor> objCfs1 = new List<CeilingAndFloor>();
					try
					{
						foreach (Autodesk.Revit.DB.Element item in list)
						{
							Autodesk.Revit.DB.Element element = item;
							if (element is CeilingAndFloor && element.Category.Id.IntegerValue == -2000038)
							{
								objCfs1.Add((CeilingAndFloor)element);
							}
						}
					}
					catch (Exception ex)
					{
						ProjectData.SetProjectError(ex);
						Exception ex2 = ex;
						ProjectData.ClearProjectError();
					}
					CeilingAndFloor ceilingAndFloor = null;
					// Ceiling selection follows the same rules as the other ceiling overload: one
					// candidate is taken directly, otherwise exactly one intersected candidate is
					// required.
					if (objCfs1.Count == 1)
					{
						ceilingAndFloor = objCfs1[0];
					}
					else
					{
						try
						{
							Line lineBound = LineUtils.NewLineBound(point, point2);
							var objCfs2 = objCfs1.Select(c =>
								{
									List<Face> faces = null;
									Transform transform = null;
									return new { item = c, cutCeilings = IntersectionUtils.FindIntersectionsMethodEPP(lineBound, c, ref faces, ref transform, null) };
								})
								.Where(c => c.cutCeilings.Count > 0)
								.Select(c => new { c.item, c.cutCeilings });
							if (objCfs2.Count() == 1)
							{
								ceilingAndFloor = objCfs2.FirstOrDefault().item;
							}
						}
						catch (Exception ex3)
						{
							ProjectData.SetProjectError(ex3);
							Exception ex4 = ex3;
							ProjectData.ClearProjectError();
						}
					}
					if (!(ceilingAndFloor is null))
					{
						SubTransaction subTransaction = new SubTransaction(uiApp.ActiveUIDocument.Document);
						try
						{
							if (subTransaction.Start() == TransactionStatus.Started)
							{
								Line line = LineUtils.NewLineBound(point, point2);
								List<Face> insertRefFaces = null;
								List<Face> refFaces = null;
								Transform transform = null;
								// The vertical line is intersected with the chosen ceiling;
								// refFaces and transform are passed by ref, so GetSelectedFaceData
								// receives refFaces as they stand after the intersection.
								List<XYZ> intersections = IntersectionUtils.FindIntersectionsMethodEPP(line, ceilingAndFloor, ref refFaces, ref transform, null);
								Face selectedInsertRefFace = null;
								XYZ selectedInsertPoint = null;
								GetSelectedFaceData(intersections, false, ElementGeometryType.FACE, ref insertRefFaces, ref refFaces, ref selectedInsertRefFace, ref selectedInsertPoint);
								// Without both a face and a point there is nowhere to host, so the
								// SubTransaction is rolled back and oFamilyInstance is left
								// unchanged.
								if (selectedInsertRefFace is null | selectedInsertPoint is null)
								{
									subTransaction.RollBack();
									return;
								}
								FamilyHostingBehavior hostType = HostUtils.GetFamilyHostingBehavior(oFamilySymbol);
								// Face-hosted families go through InsetElementFace on the selected
								// face, with an origin start point; any other hosting behaviour is
								// created as an instance hosted on the ceiling at the selected
								// point.
								if (hostType == FamilyHostingBehavior.Face)
								{
									XYZ startPoint = new XYZ(0.0, 0.0, 0.0);
									oFamilyInstance = InsetElementFace(uiApp, selectedInsertPoint, startPoint, selectedInsertRefFace, oFamilySymbol);
								}
								else
								{
									oFamilyInstance = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, selectedInsertPoint, oFamilySymbol, ceilingAndFloor, LevelUtils.Level(ceilingAndFloor), StructuralType.NonStructural);
								}
								try
								{
									uiApp.ActiveUIDocument.Document.Regenerate();
								}
								catch (Exception ex5)
								{
									ProjectData.SetProjectError(ex5);
									Exception ex6 = ex5;
									ProjectData.ClearProjectError();
								}
								try
								{
									uiApp.ActiveUIDocument.Document.Regenerate();
								}
								catch (Exception ex7)
								{
									ProjectData.SetProjectError(ex7);
									Exception ex8 = ex7;
									ProjectData.ClearProjectError();
								}
							}
							// Commit is reached after the body whether or not Start reported
							// Started; any exception in the block rolls back instead.
							subTransaction.Commit();
						}
						catch (Exception ex9)
						{
							ProjectData.SetProjectError(ex9);
							Exception ex10 = ex9;
							subTransaction.RollBack();
							ProjectData.ClearProjectError();
						}
					}
				}
			}
		}

		/// <summary>
		/// Decides the fate of a started SubTransaction. A null transaction does nothing. A null
		/// instance, a missing bounding box, or a box whose Min or Max fails IsPointInBoundLimits
		/// against the line causes a rollback, and the instance is set to null in the last two
		/// cases. Otherwise the work is committed and the document regenerated.
		/// </summary>
		private void CheckIfInBoundery(UIApplication uiApp, ref SubTransaction transaction, ref FamilyInstance oFamilyInstance, Line line)
		{
			if (!(transaction is null))
			{
				if (oFamilyInstance is null)
				{
					transaction.RollBack();
				}
				else
				{
					BoundingBoxXYZ boundingBoxXYZ = oFamilyInstance.get_BoundingBox(null);
					if (boundingBoxXYZ is null)
					{
						transaction.RollBack();
						oFamilyInstance = null;
					}
					else
					{
						// The non-short-circuit & tests both corners, and both must pass for the
						// commit.
						if (!(PointUtils.IsPointInBoundLimits(boundingBoxXYZ.Min, line) & PointUtils.IsPointInBoundLimits(boundingBoxXYZ.Max, line)))
						{
							transaction.RollBack();
							oFamilyInstance = null;
						}
						else
						{
							transaction.Commit();
							try
							{
								// Regenerating after the commit refreshes the document for the
								// caller; a failure here is swallowed and does not undo the
								// commit.
								uiApp.ActiveUIDocument.Document.Regenerate();
							}
							catch (Exception ex)
							{
								ProjectData.SetProjectError(ex);
								Exception ex2 = ex;
								ProjectData.ClearProjectError();
							}
						}
					}
				}
			}
		}
	}
}
