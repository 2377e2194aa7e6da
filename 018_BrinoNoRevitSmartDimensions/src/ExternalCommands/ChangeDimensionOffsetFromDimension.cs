/*
 * Moves one dimension so that its distance to a second, picked dimension equals the snap distance
 * of the second dimension's type. The entry point chooses the dimension to move from the selection
 * or a prompt. The user then picks the target through a filter built from the first dimension's
 * direction. GetRealOffset measures how far the target's start point lies from the moving
 * dimension's plane. The difference from the scaled snap distance becomes a move vector that is
 * applied in one transaction. The static _uiApp is set by the entry point and read by the plane
 * lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ac.Mui;
using Autodesk.Revit;

using BrinoNo.Revit.SmartDimensions.Common.Filters;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using BrinoNo.Revit.SmartDimensions.Common;
using static Ac.Mui.Localization;

using BrinoNo.Geometry;
using BrinoNo.ElementUtils;

namespace BrinoNo.Revit.SmartDimensions.ExternalCommands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    class ChangeDimensionOffsetFromDimension
    {
        /// <summary>
        /// Set by the entry point before GetRealOffset reads it for the plane lookup.
        /// </summary>
        static UIApplication _uiApp;

        public static Result ChangeDimensionOffsetsFromDimension(UIApplication uiApp, ref string message, ElementSet elements)
        {
            _uiApp = uiApp;
            // Same selection rule as the wall command: several selected elements do nothing, one
            // must be a dimension, and none opens a prompt.
            List<Element> elementsInSelection = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            if (elementsInSelection.Count > 1)
            {
                //nothing shoud happen
            }
            else if (elementsInSelection.Count == 1)
            {
                List<Dimension> selectedDimensions = SelectionUtilsSmartDimension.GetUserSelectedDimensions(uiApp);
                if (selectedDimensions.Count != 0)
                {
                    ChangeOffsetFromDimension(uiApp, selectedDimensions[0]);
                }
                else
                {
                    var sMessage = Localization.GetString("messageNoDimensionPicked");
                    var caption = Localization.GetString("messageBoxCaptionMessage");
                    var result = System.Windows.Forms.MessageBox.Show(sMessage, caption,
                         System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                Dimension selectedDimension = SelectionUtilsSmartDimension.PromptUserToSelectDimension(uiApp);
                if (selectedDimension != null)
                {
                    ChangeOffsetFromDimension(uiApp, selectedDimension);
                }
            }
            return Result.Succeeded;
        }

        private static void ChangeOffsetFromDimension(UIApplication uiApp, Dimension dimension)
        {
            XYZ dimDirVector = Utils.GetDimensionDirectionVec(dimension);
            DimensionLineSelectionFilter selectFilter = new DimensionLineSelectionFilter(dimDirVector);
            string sMessage = GetString("messagePickAnotherDimension");
            try
            {
                // Cancelling the pick throws, and the empty catch ends the command quietly; a
                // picked element that is not a Dimension is ignored.
                Reference pickingAction = uiApp.ActiveUIDocument.Selection.PickObject(
                     ObjectType.Element, selectFilter, sMessage);

                if (pickingAction != null)
                {
                    Element pickedElement = uiApp.ActiveUIDocument.Document.GetElement(pickingAction);

                    if (pickedElement != null && pickedElement is Dimension)
                    {
                        Dimension pickedDimension = pickedElement as Dimension;
                        ChangeDimensionOffsetFromAnotherDimension(dimension, pickedDimension);
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The first argument is the dimension that moves; the second only supplies the target
        /// position. If anything fails, a started transaction is rolled back.
        /// </summary>
        private static void ChangeDimensionOffsetFromAnotherDimension(Dimension dimensionToShift, Dimension dimensionToShiftTo)
        {
            Transaction transaction = null;

            try
            {
                if (dimensionToShift != null && dimensionToShift.Document != null)
                {
                    transaction = new Transaction(dimensionToShift.Document, GetString("commandChangeDimensionOffsetFromDimension"));
                    transaction.Start();

                    ChangeDimensionOffset.ShiftDimensionLineItem shiftDim = GetRealOffset(dimensionToShift, dimensionToShiftTo);

                    /// shifting dimension
                    Autodesk.Revit.DB.ElementTransformUtils.MoveElement(dimensionToShift.Document, dimensionToShift.Id, shiftDim._shiftVec);

                    transaction.Commit();
                }
            }
            catch
            {
                if (transaction != null && transaction.GetStatus() == TransactionStatus.Started)
                {
                    transaction.RollBack();
                }
            }
        }

        /// <summary>
        /// Reuses ChangeDimensionOffset's item type and its sign rule. For example, a gap of 1.5
        /// against a needed 1.0 gives 0.5, so the dimension moves 0.5 toward the target, against
        /// the target-to-plane vector. A gap of 0.4 gives -0.6, so it moves 0.6 away from the
        /// target.
        /// </summary>
        private static ChangeDimensionOffset.ShiftDimensionLineItem GetRealOffset(Dimension dimensionToShift, Dimension dimensionToShiftTo)
        {
            // A dimension without a location gets the default item, which has no shift vector.
            if (dimensionToShift.Location != null)
            {
                double offset = GetDimensionSnapDistance(dimensionToShiftTo);

                XYZ dimPointForLine = Utils.GetDimensionStartPoint(dimensionToShiftTo);

                List<double> distances = new List<double>();

                Plane plane = Utils.GetDimensionPlane(dimensionToShift, _uiApp);
                // The target's start point is projected onto the plane of the dimension being
                // moved, so the measured gap runs between the two dimensions.
                XYZ dimPointProjection = ProjectionUtils.PointProjectionOnPlane(plane.Normal, plane.Origin, dimPointForLine);

                XYZ directStartToEnd = dimPointProjection.Subtract(dimPointForLine).Normalize();

                // Only one distance is collected, so the Min below simply returns it.
                distances.Add(dimPointForLine.DistanceTo(dimPointProjection));

                ChangeDimensionOffset.ShiftDimensionLineItem shiftDim = new ChangeDimensionOffset.ShiftDimensionLineItem();
                shiftDim._dimPlane = plane;
                shiftDim._realOffset = distances.Min();
                // Unit vector that points from the target's start point toward the moving
                // dimension's plane.
                shiftDim._elementToDimVec = dimPointProjection.Subtract(dimPointForLine).Normalize();
                shiftDim._neededOffset = offset;
                shiftDim._distanceToShift = shiftDim._realOffset - shiftDim._neededOffset;

                if (shiftDim._distanceToShift > 0)
                {
                    shiftDim._shiftVec = (shiftDim._elementToDimVec.Negate()) * shiftDim._distanceToShift;
                }
                else
                {
                    shiftDim._shiftVec = shiftDim._elementToDimVec * Math.Abs(shiftDim._distanceToShift);
                }
                return shiftDim;
            }
            return new ChangeDimensionOffset.ShiftDimensionLineItem();
        }

        private static double GetDimensionSnapDistance(Dimension dimensionToShiftTo)
        {
            // Without a target the needed offset is 0, so the computed shift closes the whole
            // measured gap.
            if (dimensionToShiftTo != null)
            {
                DimensionType dimType = dimensionToShiftTo.DimensionType;
                Parameter snapDistanceParameter = ParameterUtilsAc.GetParameter(dimType, Autodesk.Revit.DB.BuiltInParameter.DIM_STYLE_DIM_LINE_SNAP_DIST);
                // The snap distance is scaled by the view scale before use as the required gap; e.g. 0.01
                // gives 1.0 at 1:100.
                return snapDistanceParameter.AsDouble() * dimensionToShiftTo.View.Scale;
            }
            return 0;
        }
    }
}
