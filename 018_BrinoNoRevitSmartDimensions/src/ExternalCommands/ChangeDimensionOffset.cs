/*
 * Moves a chosen dimension so that its gap to a wall it measures equals an offset read from the
 * saved configuration. The entry point picks the dimension from the current selection or a prompt,
 * and then asks the user to pick an element that the dimension measures. GetRealOffset measures
 * the wall's smallest distance to the dimension plane and compares it with the configured offset.
 * The difference becomes a shift vector that is applied inside one transaction. The static _uiApp
 * is set by the entry point and read by the plane, point and view helpers, so those helpers only
 * work after the entry point has run.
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
using BrinoNo.Revit.SmartDimensions.Forms;
using BrinoNo.Utilities;

using BrinoNo.Geometry;
using BrinoNo.ElementUtils;

namespace BrinoNo.Revit.SmartDimensions.ExternalCommands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    class ChangeDimensionOffset
    {
        /// <summary>
        /// The helpers read this instead of taking the application as a parameter, so
        /// ChangeDimensionOffsets must assign it before any of them is called.
        /// </summary>
        static UIApplication _uiApp;

        public static Result ChangeDimensionOffsets(UIApplication uiApp, ref string message, ElementSet elements)
        {
            _uiApp = uiApp;
            // The branch depends on how many elements are already selected. More than one does
            // nothing, exactly one is expected to be a dimension, and none opens an interactive
            // prompt.
            List<Element> elementsInSelection = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            if (elementsInSelection.Count > 1)
            {
                //nothing shoud happen
            }
            else if (elementsInSelection.Count == 1)
            {
                // Only the first dimension found is used; if none is found, a warning box is shown
                // and nothing moves.
                List<Dimension> selectedDimensions = SelectionUtilsSmartDimension.GetUserSelectedDimensions(uiApp);
                if (selectedDimensions.Count != 0)
                {
                    ChangeOffsetFromWall(uiApp, selectedDimensions[0]);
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
                    ChangeOffsetFromWall(uiApp, selectedDimension);
                }
            }
            // Succeeded is returned on every path here, including the do-nothing, warning and
            // cancelled ones.
            return Result.Succeeded;
        }

        private static void ChangeOffsetFromWall(UIApplication uiApp, Dimension selectedDimension)
        {
            // The wall list only gates the pick: a dimension that references no wall ends the
            // command without a prompt.
            List<Element> dimensionedElements = GetElementsInDimension(selectedDimension);

            if (dimensionedElements.Count != 0)
            {
                // The filter receives the dimension's direction vector and decides which elements
                // the pick accepts.
                ElementLocationVectorEqualSelectionFilter selectFilter =
                    new ElementLocationVectorEqualSelectionFilter(Utils.GetDimensionDirectionVec(selectedDimension));
                string sMessage = GetString("messagePickElementInDimension");
                try
                {
                    // PickObject throws when the user cancels, and the empty catch below turns
                    // that, or any other exception, into a silent exit.
                    Reference pickingAction = uiApp.ActiveUIDocument.Selection.PickObject(
                         ObjectType.Element, selectFilter, sMessage);

                    if (pickingAction != null)
                    {
                        Element pickedElement = uiApp.ActiveUIDocument.Document.GetElement(pickingAction);

                        if (pickedElement != null)
                        {
                            ChangeDimensionOffsetFromElement(pickedElement, selectedDimension);
                        }
                    }
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// MoveElement changes the model, so the computation and the move run inside one named
        /// transaction; any exception rolls back a started transaction so no partial move is kept.
        /// </summary>
        private static void ChangeDimensionOffsetFromElement(Element selectedElement, Dimension dimension)
        {
            Transaction transaction = null;

            try
            {
                // An element without a document leaves the dimension where it is, and no
                // transaction is opened.
                if(selectedElement != null && selectedElement.Document != null)
                {
                    transaction = new Transaction(selectedElement.Document, GetString("commandChangeDimensionOffset"));
                    transaction.Start();


                    ShiftDimensionLineItem shiftDim = GetRealOffset(selectedElement, dimension);

                    /// shifting dimension
                    Autodesk.Revit.DB.ElementTransformUtils.MoveElement(selectedElement.Document, dimension.Id, shiftDim._shiftVec);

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
        /// Holds the intermediate values of one shift computation; callers only use _shiftVec, and
        /// the other fields record how it was derived. The default instance, returned when no
        /// computation is possible, has null vectors and zero distances.
        /// </summary>
        public struct ShiftDimensionLineItem
        {
            public XYZ _dimVec;

            public Plane _dimPlane;

            public XYZ _elementToDimVec;

            public XYZ _shiftVec;

            public double _distanceToShift;

            public double _realOffset;

            public double _neededOffset;
        }

        /// <summary>
        /// Only elements with a LocationCurve get a real result; elements with another kind of
        /// location, or none at all, get the default item.
        /// </summary>
        private static ShiftDimensionLineItem GetRealOffset(Element selectedElement, Dimension dimension)
        {
            if (selectedElement.Location != null)
            {
                double offset = GetOffsetFromConfiguration();
                XYZ dimPointForLine = Utils.GetDimensionStartPoint(dimension);
                XYZ dimPointForLine2 = Utils.GetDimensionEndPoint(dimension);

                List<double> distances = new List<double>();

                if (selectedElement.Location is LocationCurve)
                {
                    LocationCurve locationCurve = selectedElement.Location as LocationCurve;
                    // Both curve ends are projected onto the dimension plane, but only the start
                    // point's projection sets the direction of the move.
                    XYZ startPoint = CurveUtils.GetEndPoint(locationCurve.Curve, 0);
                    XYZ endPoint = CurveUtils.GetEndPoint(locationCurve.Curve, 1);

                    Plane plane = Utils.GetDimensionPlane(dimension, _uiApp);
                    XYZ dimPointProjection = ProjectionUtils.PointProjectionOnPlane(plane.Normal, plane.Origin, startPoint);
                    XYZ dimPointProjection1 = ProjectionUtils.PointProjectionOnPlane(plane.Normal, plane.Origin, startPoint);
                    XYZ dimPointProjection2 = ProjectionUtils.PointProjectionOnPlane(plane.Normal, plane.Origin, endPoint);

                    XYZ directStartToEnd = dimPointProjection1.Subtract(startPoint).Normalize();
                    XYZ dirEndToStart = dimPointProjection2.Subtract(endPoint).Normalize();

                    distances.Add(startPoint.DistanceTo(dimPointProjection1));
                    distances.Add(endPoint.DistanceTo(dimPointProjection2));

                    ShiftDimensionLineItem shiftDim = new ShiftDimensionLineItem();
                    shiftDim._dimPlane = plane;
                    // The measured gap comes from GetDistanceToShift, which takes the smallest
                    // point-to-plane distance for the wall, not from the two end distances
                    // gathered above.
                    shiftDim._realOffset = GetDistanceToShift(dimension, selectedElement as Wall);
                    // Unit vector that points from the wall's start point toward the dimension
                    // plane.
                    shiftDim._elementToDimVec = dimPointProjection.Subtract(startPoint).Normalize();
                    shiftDim._neededOffset = offset;
                    // Positive when the dimension lies farther from the wall than configured,
                    // negative when it lies closer.
                    shiftDim._distanceToShift = shiftDim._realOffset - shiftDim._neededOffset;

                    // Both branches move the dimension by the absolute difference. A gap of 5.0
                    // with a needed 3.0 gives 2.0, and the dimension moves 2.0 back toward the
                    // wall. A gap of 1.0 gives -2.0, and it moves 2.0 away. A difference of
                    // exactly zero takes the else branch and produces a zero vector.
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
            }
            return new ShiftDimensionLineItem();
        }

        /// <summary>
        /// Sets a flag to true when the active view looks straight along that axis, in either
        /// direction. Nothing here sets a flag to false, so the other flags keep the caller's
        /// values; for example, a view direction of (0, 0, -1) sets only resetZ.
        /// </summary>
        private static void ResetXorYorZ(ref bool resetX, ref bool resetY, ref bool resetZ)
        {

            View view = _uiApp.ActiveUIDocument.Document.ActiveView;
            bool isViewNormalYPositive = view.ViewDirection.Subtract(new XYZ(0.0, 1.0, 0.0)).IsZeroLength();
            bool isViewNormalYNegative = view.ViewDirection.Subtract(new XYZ(0.0, -1.0, 0.0)).IsZeroLength();

            if (isViewNormalYPositive || isViewNormalYNegative)
            {
                resetY = true;
            }

            bool isViewNormalXPositive = view.ViewDirection.Subtract(new XYZ(1.0, 0.0, 0.0)).IsZeroLength();
            bool isViewNormalXNegative = view.ViewDirection.Subtract(new XYZ(-1.0, 0.0, 0.0)).IsZeroLength();

            if (isViewNormalXPositive || isViewNormalXNegative)
            {
                resetX = true;
            }

            bool isViewNormalZPositive = view.ViewDirection.Subtract(new XYZ(0.0, 0.0, 1.0)).IsZeroLength();
            bool isViewNormalZNegative = view.ViewDirection.Subtract(new XYZ(0.0, 0.0, -1.0)).IsZeroLength();

            if (isViewNormalZPositive || isViewNormalZNegative)
            {
                resetZ = true;
            }

            return;
        }

        /// <summary>
        /// Measures each point GetPoints2 returns for the wall against its projection onto the
        /// dimension plane and keeps the smallest distance; if there are no points, it returns 0.
        /// </summary>
        public static double GetDistanceToShift(Dimension dimension, Wall wall)
        {
            List<double> distances = new List<double>();
            Plane dimPlane = Utils.GetDimensionPlane(dimension, _uiApp);
            List<XYZ> wallPoints = Utils.GetPoints2(wall, _uiApp, dimPlane);

            foreach (var wallPoint in wallPoints)
            {
                distances.Add(wallPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(dimPlane.Normal, dimPlane.Origin, wallPoint)));
            }
            if (distances.Count > 0)
            {
                return distances.Min();
            }
            return 0;
        }

        /// <summary>
        /// If the configuration cannot be read, the default configuration is initialized and then
        /// read once more. The entry named by DefaultTableName is used, otherwise the first entry.
        /// A width of 0.0, or a configuration that is still missing, gives an offset of 0.
        /// </summary>
        public static double GetOffsetFromConfiguration()
        {
            /// Get offset from configuration
            DataSetSerializationInfo data = ((DataSetSerializationInfo)AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true));

            if (data == null)
            {
                WallDimensioningConfigurationForm.InitializeDefaultConfiguration(_uiApp);
                data = ((DataSetSerializationInfo)AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true));
            }

            if (data != null)
            {
                var offset = GetOffsetByName(data.DefaultTableName, data.dimensionOffsets);
                if (offset.selectingWidth != 0.0)
                {
                    return offset.selectingWidth;
                }
            }
            /// Else offset is 0
            return 0;
        }

        /// <summary>
        /// Searches the list by name in order. With no match it returns the first entry, and an
        /// empty list makes fca[0] throw ArgumentOutOfRangeException.
        /// </summary>
        private static SelectWidthAndName GetOffsetByName(string configurationName, List<SelectWidthAndName> fca)
        {
            foreach (var i in fca)
            {
                if (i.name == configurationName)
                {
                    return i;
                }
            }
            return fca[0];
        }

        /// <summary>
        /// Keeps only referenced elements in the Walls category and skips null references and
        /// elements without a category; a wall that is referenced twice appears twice.
        /// </summary>
        private static List<Element> GetElementsInDimension(Dimension dimension)
        {
            List<Element> elementsInDimension = new List<Element>();
            ReferenceArray references = dimension.References;
            foreach (Reference reference in references)
            {
                if (reference != null)
                {
                    Element e = dimension.Document.GetElement(reference);
                    if (e != null && e.Category != null && e.Category.Id.IntegerValue == ((int)Autodesk.Revit.DB.BuiltInCategory.OST_Walls))
                    {
                        elementsInDimension.Add(e);
                    }
                }
            }
            return elementsInDimension;
        }
    }
}
