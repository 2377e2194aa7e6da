/*
 * Runs one SmartDimensions action chosen by a string. The caller fills the public fields and calls
 * Start, which passes StartWithProtection to the licensing manager as a callback. When it runs,
 * StartProtected sets up culture, language and the app-domain configuration. It stops with Result
 * Failed on global errors or when the application-data folder is not writable. Otherwise it
 * dispatches on action and stores the handler's return value in Result. The only action
 * implemented here is DimensionLevels, which dimensions levels vertically through a picked point.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Revit.Extentions;
using BrinoNo.Revit.Extentions.Licencing;
using BrinoNo.Revit.Extentions.Nlm;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.SmartDimensions.Common;
using BrinoNo.Revit.SmartDimensions.ExternalCommands;
using BrinoNo.Revit.SmartDimensions.Menu;
using BrinoNo.Utilities.AppDomainUtils;
using Ac.Mui;
using Ac.Products;

using DebugMode = Ac.Mui.Localization;

namespace BrinoNo.Revit.SmartDimensions.Core
{
	internal class Core
	{
		/// <summary>
		/// Result is the only output of a run. It stays Failed unless a dispatched action
		/// overwrites it.
		/// </summary>
		public Result Result = Result.Failed;

		public UIApplication uiApp;
		public string message;
		public ElementSet elements;
		/// <summary>
		/// Selects the branch in StartProtected's switch. A string matching no case leaves Result
		/// at Failed.
		/// </summary>
		public string action;
		public string actionParam;
		public Autodesk.Revit.DB.Wall SelectedWall;

		public void Start()
		{
			LicencingManager.LaunchProtectedTool(StartWithProtection);
		}

		public void StartWithProtection()
		{
			StartProtected();
		}

		public void StartProtected()
		{
			Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();

			Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage(CurrentPackage.InstalledPackage.Language);
			Ac.Mui.Utils.Culture.SetEnglishDecimalNumberFormat();
			ConfigAppDomain.InitAppDomain(Ac.Mui.Localization.Language, Properties.Resources.ApplicationData_ProductDOC2,
				Properties.Resources.ApplicationData_SubProductDOC2, Common.Utility.GetHelpUrl());

			ConfigAppDomain.SetComponentName(CurrentComponent.Component.Definition.Name);

			// Reset so that every early return below reports Failed, even when an earlier run on
			// this instance set another value.
			Result = Result.Failed;

			if (GlobalErrorHandler.HaveGlobalErrors())
			{
				return;
			}

			Localization.DebugMode = false;

			if (!BrinoNo.Utilities.AppDomainUtils.ApplicationData.CheckWritePermissionsInApplicationDataFolder())
			{
				return;
			}

			Nl.ResetTimer(CurrentPackage.Package);

			// message is passed by ref to the handlers, so any text they set lands back in the
			// message field. There is no default branch.
			switch (action)
			{
				case "DimensionLevels":
					Result = DimensionLevels(uiApp);
					break;
				case "OpenSmartDimensionsSettings":
					Result = OpenSmartDimensionsSettings.OpenSmartDimensionsSettingsForm(uiApp, ref message, elements);
					break;
				case "InsertSmartDimensionsFromDefaultSettings":
					Result = InsertDimesnionsFromDefaultSettings.InsertDimesnionsUsingDefaultSettings(uiApp, ref message, elements);
					break;
				case "InsertWallDimensioning":
					Result = InsertWallDimensioning.InsertWallDimesnion(uiApp, ref message, elements);
					break;
				case "PreselectedWallsDimensioning":
					Result = Applications.PreselectedWallsDimensioning.Execute(uiApp, ref message, elements);
					break;
				case "PreselectedWallsDimensioningConfiguration":
					Result = CommandPreselectedWallsDimensioningConfiguration.PreselectedWallsDimensioningConfiguration(uiApp, ref message, elements);
					break;
				case "SameOrientationDimensioning":
					Result = CommandSameOrientationDimensioning.SameOrientationDimensioning(uiApp, ref message, elements);
					break;
				case "JoinDimensions":
					Result = CommandJoinDimensions.JoinDimensions(uiApp, ref message, elements);
					break;
				case "ChangeDimensionOffset":
					Result = ChangeDimensionOffset.ChangeDimensionOffsets(uiApp, ref message, elements);
					break;
				case "ChangeDimensionOffsetFromDimension":
					Result = ChangeDimensionOffsetFromDimension.ChangeDimensionOffsetsFromDimension(uiApp, ref message, elements);
					break;
			}
		}

		/// <summary>
		/// Starts at Cancelled and only becomes Succeeded once the dimension transaction commits.
		/// The empty catch means any exception also ends as Cancelled.
		/// </summary>
		private Result DimensionLevels(UIApplication uiApp)
		{
			Result result = Result.Cancelled;
			try
			{
				// create a new workplane
				CreateAndAssignNewWorkplane(uiApp);

				var startPoint = SelectionUtils.PromptUserToPickPoint(uiApp.ActiveUIDocument, DebugMode.GetString("messagePickStartPoint"));
				if (startPoint != null)
				{
					if (SelectionUtils.PromptUserToSelectInModel(uiApp, ObjectType.Element, new ElementUtils.SelectionFilter.ElementCategoryFilter(BuiltInCategory.OST_Levels), DebugMode.GetString("messageSelectLevel")) is Level startLevel)
					{
						// A horizontal plane at the chosen level's elevation. Projecting the pick
						// point onto it gives the point directly above or below. For example, a
						// pick at z=10 and a level at 3 give a vertical line from (x,y,10) to
						// (x,y,3).
						var plane = PlaneUtils.NewPlane(XYZ.BasisZ, new XYZ(0, 0, startLevel.ProjectElevation));
						var projectedAnchor = ProjectionUtils.PointProjectionOnPlane(plane, startPoint);
						var line = LineUtils.NewLineBound(startPoint, projectedAnchor);

						if (line != null)
						{
							var allLevels = LevelUtils.GetAllLevels(uiApp.ActiveUIDocument.Document);
							// Keeps a level only if its bounding-box outline in the active view
							// contains the pick point moved to that level's elevation, within
							// 0.001. A level with no outline gives null and is dropped by ??
							// false.
							var intersectedLevels = allLevels.Select(x => new { L = x, Outline = BoundingBoxUtils.GetOutline(BoundingBoxUtils.GetBoundingBox(x, uiApp.ActiveUIDocument.ActiveView)) })
								.Where(x => x.Outline?.Contains(new XYZ(startPoint.X, startPoint.Y, x.L.ProjectElevation), 0.001) ?? false)
								.Select(x => x.L).ToList();

							var refs = new ReferenceArray();
							intersectedLevels.ForEach(x => refs.Append(x.GetPlaneReference()));

							// Fewer than two level references cannot form a dimension, so nothing
							// is created and the result stays Cancelled.
							if (refs.Size >= 2)
							{
								using (Transaction trans = new Transaction(uiApp.ActiveUIDocument.Document, DebugMode.GetString("commandDimensionLevels")))
								{
									trans.Start();

									var dim = uiApp.ActiveUIDocument.Document.Create.NewDimension(uiApp.ActiveUIDocument.ActiveView, line, refs);

									trans.Commit();
									result = Result.Succeeded;
								}
							}
						}
					}
				}
			}
			catch { }

			return result;
		}

		/// <summary>
		/// Gives the active view a sketch plane through its origin, normal to its view direction,
		/// before point picking starts.
		/// </summary>
		public void CreateAndAssignNewWorkplane(UIApplication uiApp)
		{
			var view = uiApp.ActiveUIDocument.Document.ActiveView;
			var centerPoint = view.Origin;
			var viewDirection = view.ViewDirection;

			var plane = PlaneUtils.NewPlane(uiApp.Application.Create, viewDirection, centerPoint);

			Transaction tr = new Transaction(uiApp.ActiveUIDocument.Document, "name");
			tr.Start();
			try
			{
				var sketchPlane = PlaneUtils.NewSketchPlane(uiApp.ActiveUIDocument.Document, plane);
				sketchPlane.Name = "SmartDimension Plane";
				view.SketchPlane = sketchPlane;
			}
			catch { }
			finally { tr.Commit(); }
		}
	}
}
