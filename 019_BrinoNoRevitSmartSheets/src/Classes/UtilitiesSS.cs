/*
 * Works out where a viewport should sit on a new sheet so that it lines up with a template
 * viewport, moves viewports there, and builds the WinForms dialogs whose results fill a
 * SheetGeneratorInfo config. The geometry path runs from CalculateLocation, which picks the plan
 * or section/elevation math by view type, to a UV that MoveVieport turns into a translation. The
 * view picker relies on shared static state and event order: SelectViews sets ViewCount and
 * SelectedViewPortsCount, then opens the form. The form's after-shown event restyles it and adds a
 * checkbox whose CheckedChanged handler hides views already placed. The settings dialogs load a
 * persisted RuleParameterSet, or build defaults, and save it again on OK.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Lighting;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Revit.Extentions.Common.Forms;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.SmartSheets.Common.Forms;
using BrinoNo.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using GlobalConstantsSS = BrinoNo.Revit.SmartSheets.SmartSheetsConstants.GlobalConstantsSS;
using Label = System.Windows.Forms.Label;
using View = Autodesk.Revit.DB.View;
using BrinoNo.Revit.SmartSheets.Core;

namespace BrinoNo.Revit.SmartSheets.Classes
{
    public class UtilitiesSS
    {

        /// <summary>
        /// Set by SelectViews from its count argument and read by ManageFormDesignForNotes. A value
        /// above zero selects the "views to replace" label. The initial -1, or any value of zero or
        /// below, selects the existing-viewports label instead.
        /// </summary>
        public static int ViewCount = -1;
        /// <summary>
        /// Set by SelectViews to the number of already selected viewports. Shown in the notes label
        /// only when ViewCount is not positive.
        /// </summary>
        public static int SelectedViewPortsCount = 0;

        /// <summary>
        /// Dispatches on the pair of view types. If both views are plan-like (floor, ceiling, area
        /// or engineering plan), the plan math is used. If both are sections or both are
        /// elevations, the section math is used. Any mixed pair, such as a floor plan template with
        /// a section, falls through and returns null, and so does any exception. Callers must treat
        /// null as "no location computed".
        /// </summary>
        public static UV CalculateLocation(Element TemplateViewport, View TemplateView, View NewView, ViewSheet TemplateSheet, ViewSheet NewSheet)
        {
            try
            {
                if (
                        (NewView.ViewType == ViewType.FloorPlan || NewView.ViewType == ViewType.CeilingPlan || NewView.ViewType == ViewType.AreaPlan || NewView.ViewType == ViewType.EngineeringPlan)
                        &&
                        (TemplateView.ViewType == ViewType.FloorPlan || TemplateView.ViewType == ViewType.CeilingPlan || TemplateView.ViewType == ViewType.AreaPlan || TemplateView.ViewType == ViewType.EngineeringPlan)
                    )
                {
                    return CalculateLocationPlan(TemplateViewport, TemplateView, NewView, TemplateSheet, NewSheet);
                }
                if (
                     NewView.ViewType == ViewType.Section && TemplateView.ViewType == ViewType.Section
                    )
                {
                    return CalculateLocationSection(TemplateViewport, TemplateView, NewView, TemplateSheet, NewSheet);
                }
                // Elevations reuse the section routine, because both are measured along the view's
                // RightDirection and UpDirection rather than along model X and Y.
                if (
                     NewView.ViewType == ViewType.Elevation && TemplateView.ViewType == ViewType.Elevation
                    )
                {
                    return CalculateLocationSection(TemplateViewport, TemplateView, NewView, TemplateSheet, NewSheet);
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// For each view, measures a signed distance along the view's horizontal axis, and then its
        /// vertical axis. The distance runs from the point where the model origin projects onto the
        /// axis line through View.Origin, to the corner of the view outline. The new-minus-template
        /// difference, converted to sheet units, shifts the template viewport's box minimum.
        /// Returns null when templateViewport is null or when any step throws.
        /// </summary>
        public static UV CalculateLocationSection(Element templateViewport, View templateView, View newView, ViewSheet templateSheet, ViewSheet newSheet)
        {
            try
            {
                if (templateViewport != null)
                {
                    Autodesk.Revit.ApplicationServices.Application application = templateView.Document.Application;

                    // The minimum corner of the template viewport's bounding box is the
                    // sheet-space anchor that both shifts are later subtracted from.
                    XYZ templSheetOrigin = templateViewport.get_BoundingBox(newSheet).Min;
                    // Unbounded lines through each view origin along RightDirection, so that
                    // projecting the model origin onto them gives a foot point on the view's
                    // horizontal axis.
                    Line templateViewVertical = LineUtils.NewLineUnbound(templateView.Origin, templateView.RightDirection);
                    Line newViewVertical = LineUtils.NewLineUnbound(newView.Origin, newView.RightDirection);

                    XYZ pointV11 = GetPointProjected(templateViewVertical, new XYZ(0, 0, 0));
                    XYZ pointV12 = GetPointProjected(newViewVertical, new XYZ(0, 0, 0));


                    // View.Outline is in paper units, so multiplying Min.U by the view scale gives
                    // a model-space offset from the origin along RightDirection. That locates the
                    // outline's left edge on the same axis line.
                    XYZ pointV21 = templateView.Origin + templateView.RightDirection * (templateView.Outline.Min.U * templateView.Scale);
                    XYZ pointV22 = newView.Origin + newView.RightDirection * (newView.Outline.Min.U * newView.Scale);

                    // Both points lie on the same axis line, so this unit vector points either
                    // along RightDirection (angle near 0) or against it (angle near π).
                    XYZ vectorV1 = (pointV11 - pointV21).Normalize();
                    XYZ vectorV2 = (pointV12 - pointV22).Normalize();

                    double angleV1 = vectorV1.AngleTo(templateView.RightDirection);
                    double angleV2 = vectorV2.AngleTo(newView.RightDirection);

                    // DistanceTo is never negative; the sign is restored in the checks below.
                    double distanceV1 = pointV21.DistanceTo(pointV11);
                    double distanceV2 = pointV22.DistanceTo(pointV12);

                    // The distance is negated when the corner-to-projection direction points
                    // against RightDirection, that is, when the angle is within 0.001 of π.
                    // Distances of 0.001 or less skip the test, because normalizing a near-zero
                    // vector gives no meaningful direction, and the value is close to zero anyway.
                    if (distanceV1 > 0.001)
                    {
                        if (Math.PI - angleV1 < 0.001)
                        {
                            distanceV1 = distanceV1 * -1;
                        }
                    }

                    if (distanceV2 > 0.001)
                    {
                        if (Math.PI - angleV2 < 0.001)
                        {
                            distanceV2 = distanceV2 * -1;
                        }
                    }



                    // The same measurement is repeated for the vertical axis, using UpDirection
                    // and Outline.Min.V.
                    Line templateViewHorizontal = LineUtils.NewLineUnbound(templateView.Origin, templateView.UpDirection);
                    Line newViewHorizontal = LineUtils.NewLineUnbound(newView.Origin, newView.UpDirection);

                    XYZ pointH11 = GetPointProjected(templateViewHorizontal, new XYZ(0, 0, 0));
                    XYZ pointH12 = GetPointProjected(newViewHorizontal, new XYZ(0, 0, 0));

                    XYZ pointH21 = templateView.Origin + templateView.UpDirection * (templateView.Outline.Min.V * templateView.Scale);
                    XYZ pointH22 = newView.Origin + newView.UpDirection * (newView.Outline.Min.V * newView.Scale);

                    double distanceH1 = pointH21.DistanceTo(pointH11);
                    double distanceH2 = pointH22.DistanceTo(pointH12);

                    XYZ vectorH1 = (pointH11 - pointH21).Normalize();
                    XYZ vectorH2 = (pointH12 - pointH22).Normalize();

                    double angleH1 = vectorH1.AngleTo(templateView.UpDirection);
                    double angleH2 = vectorH2.AngleTo(newView.UpDirection);

                    // Same sign rule as the horizontal case: opposite to UpDirection means a
                    // negative distance.
                    if (distanceH1 > 0.001)
                    {
                        if (Math.PI - angleH1 < 0.001)
                        {
                            distanceH1 = distanceH1 * -1;
                        }
                    }

                    if (distanceH2 > 0.001)
                    {
                        if (Math.PI - angleH2 < 0.001)
                        {
                            distanceH2 = distanceH2 * -1;
                        }
                    }


                    // Only newView.Scale converts the model-unit difference to sheet units. The
                    // result therefore matches the template layout when both views share a scale,
                    // and IsOriginRecalculationNeeded returns true only in that case. Example:
                    // distanceV1 = 10, distanceV2 = 16, scale 100 gives ddelta1 = 0.06.
                    double ddelta1 = (distanceV2 - distanceV1) / newView.Scale;
                    double ddelta2 = (distanceH2 - distanceH1) / newView.Scale;

                    // Subtracting the shift moves the box minimum left or down when the new view's
                    // outline extends further from the origin. Continuing the example above, U =
                    // templSheetOrigin.X − 0.06.
                    UV uv = new UV(templSheetOrigin.X - ddelta1, templSheetOrigin.Y - ddelta2);
                    return uv;
                }

            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Line.Project returns the closest point on the line. A null result or a null point gives
        /// null, and the caller's vector arithmetic on that null throws, so
        /// CalculateLocationSection's catch turns it into a null location.
        /// </summary>
        private static XYZ GetPointProjected(Line line, XYZ point)
        {
            IntersectionResult intersectionResult = line.Project(point);
            if (intersectionResult != null)
            {
                if (intersectionResult.XYZPoint != null)
                {
                    return intersectionResult.XYZPoint;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first non-null point in the intersection array, or null when the array is
        /// null or has no points. The SetComparisonResult itself is not inspected.
        /// </summary>
        private static XYZ GetLinesIntersectionPoint(Line oLine1, Line oLine2)
        {
            IntersectionResultArray iResultArray = null;
            XYZ pointReturn = null;
            SetComparisonResult results = oLine1.Intersect(oLine2, out iResultArray);
            if (iResultArray != null)
            {
                foreach (IntersectionResult ir in iResultArray)
                {
                    if (ir.XYZPoint != null)
                    {
                        return ir.XYZPoint;
                    }
                }
            }

            return pointReturn;
        }

        /// <summary>
        /// Moves the viewport so that its outline minimum lands on loc. The translation is loc
        /// minus the current box minimum, with Z dropped. Example: loc (1.2, 0.8) and current
        /// minimum (1.0, 0.5) give a move of (0.2, 0.3, 0). The move is applied in the active UI
        /// document, so the viewport must belong to it.
        /// </summary>
        public static void MoveVieport(UV loc, ViewSheet sheet, Element viewPort)
        {
            XYZ XYZLocation = new XYZ(loc.U, loc.V, 0);
            // The explicit cast means viewPort must actually be a Viewport; any other element
            // throws here, and nothing in this method catches it.
            XYZ XYZMin = BoundingBoxUtils.GetBoxOutline((Viewport)viewPort).MinimumPoint;
            XYZ pointMin1 = new XYZ(XYZMin.X, XYZMin.Y, 0);
            XYZ deltaXYZ = XYZLocation - pointMin1;
            TransformationUtils.Move(CommonUiApplication.Application.ActiveUIDocument.Document, viewPort, deltaXYZ);
        }

        /// <summary>
        /// Returns true only when recalculation is not suppressed, both views have the same scale,
        /// and the view types form one of the pairs CalculateLocation handles (plan-like with
        /// plan-like, section with section, elevation with elevation). Every other case, including
        /// an exception, returns false.
        /// </summary>
        public static bool IsOriginRecalculationNeeded(View view, View TemplateView, bool notRecalculate)
        {
            try
            {
                if (notRecalculate)
                {return false;}
                if (TemplateView.Scale != view.Scale)
                {
                    return false;
                }
                if (
                    (view.ViewType == ViewType.FloorPlan || view.ViewType == ViewType.CeilingPlan || view.ViewType == ViewType.AreaPlan || view.ViewType == ViewType.EngineeringPlan)
                    &&
                    (TemplateView.ViewType == ViewType.FloorPlan || TemplateView.ViewType == ViewType.CeilingPlan || TemplateView.ViewType == ViewType.AreaPlan || TemplateView.ViewType == ViewType.EngineeringPlan)
                )
                {
                    return true;
                }
                if (
                     view.ViewType == ViewType.Section && TemplateView.ViewType == ViewType.Section
                    )
                {
                    return true;
                }
                if (
                     view.ViewType == ViewType.Elevation && TemplateView.ViewType == ViewType.Elevation
                    )
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// For plan-like views, works in model X and Y. The outline minimum of each view is
        /// converted to model units as scale times Outline.Min, using each view's own scale. The
        /// corner difference and the origin difference are then each divided by the new view's
        /// scale and summed. The sum is subtracted from the template viewport's box minimum.
        /// Returns null when TemplateViewport is null or on an exception.
        /// </summary>
        public static UV CalculateLocationPlan(Element TemplateViewport, View TemplateView, View NewView, ViewSheet TemplateSheet, ViewSheet NewSheet)
        {

            try
            {
                if (TemplateViewport != null)
                {
                     XYZ viewport1Origin = BoundingBoxUtils.GetBoxOutline((Viewport)TemplateViewport).MinimumPoint;
                     XYZ view1Origin = TemplateView.Origin;
                     int scale1 = TemplateView.Scale;
                     BoundingBoxUV viewOutline1Origin = TemplateView.Outline;
                     // Only X and Y of the origins are used, and no view direction is applied, so
                     // the comparison is made in model axes.
                     XYZ viewOutlineMin1OriginCoord = new XYZ(scale1 * viewOutline1Origin.Min.U, scale1 * viewOutline1Origin.Min.V, view1Origin.Z);

                     XYZ view2Origin = NewView.Origin;
                     int scale2 = NewView.Scale;
                     BoundingBoxUV viewOutline2Origin = NewView.Outline;
                     XYZ viewOutlineMin2OriginCoord = new XYZ(scale2 * viewOutline2Origin.Min.U, scale2 * viewOutline2Origin.Min.V, view2Origin.Z);

                     // Example with both scales 100: template Outline.Min.U = -0.5 gives -50, and
                     // new Outline.Min.U = -0.6 gives -60, so deviation1 = 10 / 100 = 0.1.
                     double deviation1 = (viewOutlineMin1OriginCoord.X - viewOutlineMin2OriginCoord.X) / scale2;
                     double deviation2 = (viewOutlineMin1OriginCoord.Y - viewOutlineMin2OriginCoord.Y) / scale2;
                    // Continuing the example, origin X values of 0 for the template and 5 for the
                    // new view give delta1 = (-5 + 0) / 100 = -0.05. So result1 = 0.05, and U =
                    // viewport1Origin.X − 0.05.
                    double delta1 = ( - view2Origin.X + view1Origin.X) / scale2;
                    double delta2 = ( - view2Origin.Y + view1Origin.Y) / scale2;

                     double result1 = (deviation1 + delta1);
                     double result2 = (deviation2 + delta2);

                    UV xyOut = new UV(viewport1Origin.X - result1, viewport1Origin.Y - result2);

                    return xyOut;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// As an iterator, the collector is only created when enumeration starts, and it yields
        /// every Level element of the document active at that moment.
        /// </summary>
        public static IEnumerable<Level> GetLevels()
        {
            FilteredElementCollector collector = new FilteredElementCollector(CommonUiApplication.Application.ActiveUIDocument.Document);
            collector.OfClass(typeof(Level));
            var levels = collector.GetEnumerator();
            while (levels.MoveNext())
            {
                yield return levels.Current as Level;
            }
        }

        /// <summary>
        /// config.Sheets is reset to an empty list first, so a cancelled dialog leaves no sheets
        /// selected. Rows pair the SheetInfo object with its dictionary key. After OK, the
        /// SheetInfo of each selected row is collected.
        /// </summary>
        public static DialogResult SelectSheet(ref SheetGeneratorInfo config)
        {
            config.Sheets = new List<SheetInfo>();

            SortedDictionary<string, SheetInfo> dict = SheetManager.GetSheets();

            // create source
            DataTable sourceTable = new DataTable();

            sourceTable.Columns.Add(GlobalConstantsSS.ColumnName_SheetInfo, typeof(SheetInfo));
            sourceTable.Columns.Add(GlobalConstantsSS.ColumnName_Name);

            // One row per SheetManager entry, in the SortedDictionary's key order.
            foreach (KeyValuePair<string, SheetInfo> pair in dict)
            {
                sourceTable.Rows.Add(new object[] { pair.Value, pair.Key });
            }
            GC.Collect();
            string caption = Localization.GetString("_SelectSheets");
            string express = Localization.GetString("_Sheets");
            FormShowData f = new FormShowData(sourceTable.DefaultView, caption, DataGridViewSelectionMode.FullRowSelect, new[] { false, true, false }, new[] { 10, 500 }, new[] { GlobalConstantsSS.ColumnName_SheetInfo, express });
            // Hiding the progress display has to happen before ShowDialog, because the modal call
            // blocks until the user closes the form.
            ProgressUtilities.Hide();

            DialogResult result = f.ShowDialog();
            if (f.DialogResult == DialogResult.OK)
            {
                DataGridViewSelectedRowCollection rows = f.dataGrid.SelectedRows;
                // When the selection collection is null, the returned result becomes Cancel even
                // though the user pressed OK, and config.Sheets stays empty.
                if (rows != null)
                {
                    List<SheetInfo> data = new List<SheetInfo>();
                    foreach (DataGridViewRow dataRow in rows)
                    {
                        try
                        {
                            SheetInfo info = dataRow.Cells[GlobalConstantsSS.ColumnName_SheetInfo].Value as SheetInfo;

                            data.Add(info);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    config.Sheets = data;
                }
                else
                {
                    result = DialogResult.Cancel;
                }
            }

            return result;
        }

        /// <summary>
        /// Hides the progress display, then shows the localized message with an exclamation icon
        /// under the progress form's title. Any exception is swallowed, so a message that cannot be
        /// shown produces no error.
        /// </summary>
        public static void ShowMessage(string messageCode)
        {
            try
            {
                ProgressUtilities.Hide();
                MessageBox.Show(Localization.GetString(messageCode), Core.Core.FormProgressTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates the checkbox and hands it back through the ref parameter. When called from
        /// FormShowData_FormAfterShown, that parameter is SheetManager's field. The index argument
        /// is passed as the column of the container, with row 0.
        /// </summary>
        public static void AddNotSelectedViewsCheckBox(ref CheckBox checkBoxOnlyNotSelectedViews, ref FormShowData f, int tableLayoutPanelContainerRowIndex)
        {
            checkBoxOnlyNotSelectedViews = new CheckBox();
            checkBoxOnlyNotSelectedViews.AutoSize = true;
            checkBoxOnlyNotSelectedViews.Location = new System.Drawing.Point(12, 12);
            checkBoxOnlyNotSelectedViews.Name = "checkBoxOnlyNotSelectedViews";
            checkBoxOnlyNotSelectedViews.Size = new System.Drawing.Size(80, 17);
            checkBoxOnlyNotSelectedViews.TabIndex = 0;
            checkBoxOnlyNotSelectedViews.Text = Localization.GetString("msg20");
            checkBoxOnlyNotSelectedViews.UseVisualStyleBackColor = true;
            checkBoxOnlyNotSelectedViews.Dock = DockStyle.Bottom;
            // The handler is attached, and the control added to the form, before Checked is set to
            // true. That change from the default unchecked state fires ProceedViewsOnSelectionGrid
            // at once, and FindForm can reach the form. As a result, placed views are already
            // hidden when the user first sees the grid.
            checkBoxOnlyNotSelectedViews.CheckedChanged += ProceedViewsOnSelectionGrid;

            f.tableLayoutPanelContainer.Controls.Add(checkBoxOnlyNotSelectedViews, tableLayoutPanelContainerRowIndex, 0);
            checkBoxOnlyNotSelectedViews.Checked = true;
        }

        /// <summary>
        /// Subscribed in SelectViews to the form's after-shown event. It restyles the form first,
        /// then adds the checkbox to column 1 of the container.
        /// </summary>
        private static void FormShowData_FormAfterShown(object sender, EventArgs e)
        {
            FormShowData f = sender as FormShowData;
            if (f != null)
            {
                ManageFormDesignForNotes(f);
                AddNotSelectedViewsCheckBox(ref SheetManager.CheckBoxOnlyNotSelectedViews, ref f, 1);
            }
        }

        /// <summary>
        /// Adds a notes group box docked at the top of the form. It moves f._msg out of the
        /// container into a row beside a view-count label, and shifts the grid, the buttons and the
        /// container down to fit. Layout is suspended on every new panel and on the form, so the
        /// layout is worked out once at the end. Exceptions are swallowed.
        /// </summary>
        internal static void ManageFormDesignForNotes(FormShowData f)
        {
            try
            {
                var tableLayoutPanelNotesMain = new TableLayoutPanel();
                var groupBoxNotes = new GroupBox();
                var tableLayoutPanelNote = new TableLayoutPanel();
                var tableLayoutPanelSelection = new TableLayoutPanel();
                var labelViewCount = new Label();
                var labelNote = new Label();
                tableLayoutPanelNotesMain.SuspendLayout();
                groupBoxNotes.SuspendLayout();
                tableLayoutPanelNote.SuspendLayout();
                tableLayoutPanelSelection.SuspendLayout();
                f.SuspendLayout();

                // f._msg is taken out of the container here and re-added inside
                // tableLayoutPanelSelection below, next to the count label.
                f.tableLayoutPanelContainer.Controls.Remove(f._msg);
                //
                // tableLayoutPanelNotesMain
                //
                tableLayoutPanelNotesMain.AutoSize = true;
                tableLayoutPanelNotesMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                tableLayoutPanelNotesMain.ColumnCount = 1;

                tableLayoutPanelNotesMain.ColumnStyles.Add(new ColumnStyle());
                tableLayoutPanelNotesMain.Controls.Add(groupBoxNotes, 0, 0);
                tableLayoutPanelNotesMain.Dock = DockStyle.Top;
                tableLayoutPanelNotesMain.Location = new System.Drawing.Point(0, 0);
                tableLayoutPanelNotesMain.Name = "tableLayoutPanelNotesMain";
                tableLayoutPanelNotesMain.RowCount = 1;
                tableLayoutPanelNotesMain.RowStyles.Add(new RowStyle());
                tableLayoutPanelNotesMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 68F));
                tableLayoutPanelNotesMain.Size = new System.Drawing.Size(384, 68);
                tableLayoutPanelNotesMain.TabIndex = 8;
                //
                // groupBoxNotes
                //
                groupBoxNotes.AutoSize = true;
                groupBoxNotes.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                groupBoxNotes.Controls.Add(tableLayoutPanelNote);
                groupBoxNotes.Dock = DockStyle.Fill;
                groupBoxNotes.Location = new System.Drawing.Point(3, 3);
                groupBoxNotes.Margin = new Padding(12, 3, 12, 8);
                groupBoxNotes.Name = "groupBoxNotes";
                groupBoxNotes.Size = new System.Drawing.Size(378, 57);
                groupBoxNotes.TabIndex = 0;
                groupBoxNotes.TabStop = false;
                groupBoxNotes.Text = Localization.GetString("groupBoxNotes");
                //
                // tableLayoutPanelNote
                //
                tableLayoutPanelNote.AutoSize = true;
                tableLayoutPanelNote.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                tableLayoutPanelNote.ColumnCount = 1;

                tableLayoutPanelNote.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
                tableLayoutPanelNote.Controls.Add(tableLayoutPanelSelection, 0, 1);
                tableLayoutPanelNote.Controls.Add(labelNote, 0, 0);
                tableLayoutPanelNote.Dock = DockStyle.Fill;
                tableLayoutPanelNote.Location = new System.Drawing.Point(3, 16);
                tableLayoutPanelNote.Name = "tableLayoutPanelNote";
                tableLayoutPanelNote.RowCount = 2;

                tableLayoutPanelNote.RowStyles.Add(new RowStyle());
                tableLayoutPanelNote.RowStyles.Add(new RowStyle());
                tableLayoutPanelNote.Size = new System.Drawing.Size(372, 38);
                tableLayoutPanelNote.TabIndex = 0;
                //
                // tableLayoutPanelSelection
                //
                tableLayoutPanelSelection.AutoSize = true;
                tableLayoutPanelSelection.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                tableLayoutPanelSelection.ColumnCount = 2;

                tableLayoutPanelSelection.ColumnStyles.Add(new ColumnStyle());

                tableLayoutPanelSelection.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
                tableLayoutPanelSelection.Controls.Add(f._msg, 1, 0);
                tableLayoutPanelSelection.Controls.Add(labelViewCount, 0, 0);
                tableLayoutPanelSelection.Dock = DockStyle.Fill;
                tableLayoutPanelSelection.Location = new System.Drawing.Point(0, 22);
                tableLayoutPanelSelection.Margin = new Padding(0, 3, 0, 3);
                tableLayoutPanelSelection.Name = "tableLayoutPanelSelection";
                tableLayoutPanelSelection.RowCount = 1;

                tableLayoutPanelSelection.RowStyles.Add(new RowStyle());
                tableLayoutPanelSelection.Size = new System.Drawing.Size(372, 13);
                tableLayoutPanelSelection.TabIndex = 0;
                //
                // labelViewCount
                //
                labelViewCount.Anchor = AnchorStyles.Left;
                labelViewCount.AutoSize = true;
                labelViewCount.Location = new System.Drawing.Point(3, 0);
                labelViewCount.Name = "labelViewCount";
                labelViewCount.Size = new System.Drawing.Size(64, 13);
                labelViewCount.TabIndex = 6;
                // ViewCount above zero shows how many views are to be replaced. Otherwise the
                // label shows SelectedViewPortsCount, the number of existing viewports. Both
                // values come from the statics that SelectViews sets before opening the form.
                if (ViewCount > 0)
                {
                    labelViewCount.Text = Localization.GetString("labelViewsToReplace", ViewCount.ToString());
                }
                else
                {
                    labelViewCount.Text = Localization.GetString("labelExistingViewports", SelectedViewPortsCount.ToString());
                }

                //
                // labelNote
                //
                labelNote.Anchor = AnchorStyles.Left;
                labelNote.AutoSize = true;
                labelNote.Location = new System.Drawing.Point(3, 0);
                labelNote.Margin = new Padding(3, 0, 3, 6);
                labelNote.Name = "labelNote";
                labelNote.Size = new System.Drawing.Size(19, 13);
                labelNote.TabIndex = 1;
                labelNote.Text = Localization.GetString("labelSelectViewsForPlace");
                //
                // dataGrid
                //
                f.dataGrid.Location = new System.Drawing.Point(12, 77);
                f.dataGrid.Size = new System.Drawing.Size(520, 291);


                //
                // TableLayoutPanel1 (Buttons)
                //
                f.TableLayoutPanel1.Location = new System.Drawing.Point(403, 374);
                //
                // tableLayoutPanelContainer (CheckBox)
                //
                f.tableLayoutPanelContainer.Location = new System.Drawing.Point(12, 385);
                //
                // FormShowData
                //
                f.ClientSize = new System.Drawing.Size(544, 415);
                // The notes panel is added to the form only after all its children are configured.
                f.Controls.Add(tableLayoutPanelNotesMain);
                // Layout resumes from the innermost new panel's parent outward and ends with the
                // form, so the final PerformLayout sees every child already sized.
                tableLayoutPanelNotesMain.ResumeLayout(false);
                tableLayoutPanelNotesMain.PerformLayout();
                groupBoxNotes.ResumeLayout(false);
                groupBoxNotes.PerformLayout();
                tableLayoutPanelNote.ResumeLayout(false);
                tableLayoutPanelNote.PerformLayout();
                tableLayoutPanelSelection.ResumeLayout(false);
                tableLayoutPanelSelection.PerformLayout();
                f.ResumeLayout(false);
                f.PerformLayout();

            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads the persisted core settings set. If none exists, it builds six yes/no options, all
        /// false: scale, crop, keep crop, visual style, detail level, and origin-to-origin
        /// placement. Any additional parameters are appended, and the tooltips are refreshed. On
        /// OK, the chosen values are copied into config and the set is saved. Returns the form's
        /// DialogResult.
        /// </summary>
        public static DialogResult GetRuleParameters(ref SheetGeneratorInfo config, out RuleParameterSet returnRuleParameterSet, RuleParameterSet additionalRuleParameterSet)
        {
            returnRuleParameterSet = new RuleParameterSet();


            //загрузим существующие параметры
            RuleParameterSet set = RuleParameterSet.Init(GlobalConstantsSS.RuleParameterSetName_Core);

            // Defaults are built only when nothing could be loaded under the core set name.
            if (set == null)
            {
                set = new RuleParameterSet();
                set.CaptionWidth = 150;
                set.RuleParameters = new List<RuleParameter>();


                RuleParameter parameter1 = new RuleParameter();
                parameter1.Name = GlobalConstantsSS.RuleParameterName_Scale;
                parameter1.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_Scale;
                parameter1.Caption = Localization.GetString("_Scale");
                parameter1.ValueString = Convert.ToString(false);
                parameter1.SetDataType(typeof(bool));

                set.RuleParameters.Add(parameter1);

                RuleParameter parameter2 = new RuleParameter();
                parameter2.Name = GlobalConstantsSS.RuleParameterName_Crop;
                parameter2.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_Crop;
                parameter2.Caption = Localization.GetString("_Crop");
                parameter2.ValueString = Convert.ToString(false);
                parameter2.SetDataType(typeof(bool));

                set.RuleParameters.Add(parameter2);


                RuleParameter parameter3 = new RuleParameter();
                parameter3.Name = GlobalConstantsSS.RuleParameterName_KeepCrop;
                parameter3.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_KeepCrop;
                parameter3.Caption = Localization.GetString("_KeepCrop");
                parameter3.ValueString = Convert.ToString(false);
                parameter3.SetDataType(typeof(bool));

                set.RuleParameters.Add(parameter3);

                RuleParameter parameter4 = new RuleParameter();
                parameter4.Name = GlobalConstantsSS.RuleParameterName_VisualStyle;
                parameter4.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_VisualStyle;
                parameter4.Caption = Localization.GetString("CreateSheetsSettings_rbVisualStyle");
                parameter4.ValueString = Convert.ToString(false);
                parameter4.SetDataType(typeof(bool));

                set.RuleParameters.Add(parameter4);


                RuleParameter parameter5 = new RuleParameter();
                parameter5.Name = GlobalConstantsSS.RuleParameterName_DetailLevel;
                parameter5.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_DetailLevel;
                parameter5.Caption = Localization.GetString("CreateSheetsSettings_rbDetailLevel");
                parameter5.ValueString = Convert.ToString(false);
                parameter5.SetDataType(typeof(bool));

                set.RuleParameters.Add(parameter5);

                RuleParameter parameter17 = new RuleParameter();
                parameter17.Name = GlobalConstantsSS.RuleParameterName_PlacementMethodOrigin;
                parameter17.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_PlacementMethodOrigin;
                parameter17.Caption = Localization.GetString("CreateSheetsSettings_rbOriginToOrigin");
                parameter17.ValueString = Convert.ToString(false);
                parameter17.SetDataType(typeof(bool));

                set.RuleParameters.Add(parameter17);

            }
            // Extra parameters are appended on every call, to either the loaded or the default
            // set. The names array given to Serialize below lists only the six core names.
            if (additionalRuleParameterSet != null && additionalRuleParameterSet.RuleParameters != null)
            {
                foreach (RuleParameter ruleParameter in additionalRuleParameterSet.RuleParameters)
                {
                    set.RuleParameters.Add(ruleParameter);
                }
            }

            // Tooltips are re-applied for five known names whether the set was loaded or built.
            // KeepCrop and any additional parameters keep the tooltip they already carry.
            foreach (RuleParameter mRuleParameter in set.RuleParameters)
            {
                if (mRuleParameter.Name == GlobalConstantsSS.RuleParameterName_Scale)
                {
                    mRuleParameter.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_Scale;
                }
                else if (mRuleParameter.Name == GlobalConstantsSS.RuleParameterName_Crop)
                {
                    mRuleParameter.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_Crop;
                }
                else if (mRuleParameter.Name == GlobalConstantsSS.RuleParameterName_VisualStyle)
                {
                    mRuleParameter.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_VisualStyle;
                }
                else if (mRuleParameter.Name == GlobalConstantsSS.RuleParameterName_DetailLevel)
                {
                    mRuleParameter.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_DetailLevel;
                }
                else if (mRuleParameter.Name == GlobalConstantsSS.RuleParameterName_PlacementMethodOrigin)
                {
                    mRuleParameter.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_PlacementMethodOrigin;
                }
            }

            string t = Localization.GetString("CreateSheetsSettings");
            FormRuleParameters f = new FormRuleParameters(set, t, false, null);
            f.dgData.Columns["Caption"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            f.dgData.Columns["Value"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // The form is 150 pixels shorter than its default height before it opens.
            f.Height -= 150;
            f.ShowDialog();
            if (f.DialogResult == DialogResult.OK)
            {
                // One yes/no value picks the placement mode: CenterToCenter is always set to the
                // opposite of OriginToOrigin.
                config.OriginToOrigin = f.ParameterSet.GetValueBoolean(GlobalConstantsSS.RuleParameterName_PlacementMethodOrigin);
                config.CenterToCenter = !config.OriginToOrigin;
                config.Crop = f.ParameterSet.GetValueBoolean(GlobalConstantsSS.RuleParameterName_Crop);
                config.KeepCrop = f.ParameterSet.GetValueBoolean(GlobalConstantsSS.RuleParameterName_KeepCrop);
                config.Scale = f.ParameterSet.GetValueBoolean(GlobalConstantsSS.RuleParameterName_Scale);
                config.VisualStyle = f.ParameterSet.GetValueBoolean(GlobalConstantsSS.RuleParameterName_VisualStyle);
                config.DetailLevel = f.ParameterSet.GetValueBoolean(GlobalConstantsSS.RuleParameterName_DetailLevel);
                returnRuleParameterSet = f.ParameterSet;
                // Saving happens only on OK. After a cancel, config and the stored set stay
                // unchanged, and returnRuleParameterSet is the empty set created at the start.
                RuleParameterSet.Serialize(GlobalConstantsSS.RuleParameterSetName_Core, returnRuleParameterSet, new[] { GlobalConstantsSS.RuleParameterName_Scale, GlobalConstantsSS.RuleParameterName_Crop, GlobalConstantsSS.RuleParameterName_KeepCrop, GlobalConstantsSS.RuleParameterName_VisualStyle, GlobalConstantsSS.RuleParameterName_DetailLevel, GlobalConstantsSS.RuleParameterName_PlacementMethodOrigin });
            }

            return f.DialogResult;
        }

        /// <summary>
        /// A smaller variant stored under its own set name. It offers scale, crop, visual style,
        /// detail level and view template, with no keep-crop, no placement method and no extra
        /// parameters. On OK only these five config values are written; the other config fields
        /// keep whatever they held before.
        /// </summary>
        public static DialogResult GetRuleParametersMini(ref SheetGeneratorInfo config, out RuleParameterSet returnRuleParameterSet)
        {
            returnRuleParameterSet = new RuleParameterSet();


            //загрузим существующие параметры
            RuleParameterSet set = RuleParameterSet.Init(GlobalConstantsSS.RuleParameterSetName_Mini);

            // With nothing saved, or a loaded set whose RuleParameters is null, defaults are built
            // with every option false.
            if (set == null || set.RuleParameters == null)
            {
                set = new RuleParameterSet();
                set.CaptionWidth = 150;
                set.RuleParameters = new List<RuleParameter>();


                RuleParameter parameter1 = new RuleParameter();
                parameter1.Name = GlobalConstantsSS.RuleParameterName_Scale;
                parameter1.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_Scale;
                parameter1.Caption = Localization.GetString("_Scale");
                parameter1.ValueString = Convert.ToString(false);
                parameter1.SetDataType(typeof(bool));

                set.RuleParameters.Add(parameter1);

                RuleParameter parameter2 = new RuleParameter();
                parameter2.Name = GlobalConstantsSS.RuleParameterName_Crop;
                parameter2.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_Crop;
                parameter2.Caption = Localization.GetString("_Crop");
                parameter2.ValueString = Convert.ToString(false);
                parameter2.SetDataType(typeof(bool));

                set.RuleParameters.Add(parameter2);


                RuleParameter parameter4 = new RuleParameter();
                parameter4.Name = GlobalConstantsSS.RuleParameterName_VisualStyle;
                parameter4.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_VisualStyle;
                parameter4.Caption = Localization.GetString("CreateSheetsSettings_rbVisualStyle");
                parameter4.ValueString = Convert.ToString(false);
                parameter4.SetDataType(typeof(bool));

                set.RuleParameters.Add(parameter4);


                RuleParameter parameter5 = new RuleParameter();
                parameter5.Name = GlobalConstantsSS.RuleParameterName_DetailLevel;
                parameter5.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_DetailLevel;
                parameter5.Caption = Localization.GetString("CreateSheetsSettings_rbDetailLevel");
                parameter5.ValueString = Convert.ToString(false);
                parameter5.SetDataType(typeof(bool));

                set.RuleParameters.Add(parameter5);

                RuleParameter parameter7 = new RuleParameter();
                parameter7.Name = GlobalConstantsSS.RuleParameterName_ViewTemplate;
                parameter7.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_ViewTemplate;
                parameter7.Caption = Localization.GetString("CreateSheetsSettings_rbViewTemplate");
                parameter7.ValueString = Convert.ToString(false);
                parameter7.SetDataType(typeof(bool));

                set.RuleParameters.Add(parameter7);
            }

            foreach (RuleParameter mRuleParameter in set.RuleParameters)
            {
                if (mRuleParameter.Name == GlobalConstantsSS.RuleParameterName_Scale)
                {
                    mRuleParameter.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_Scale;
                }
                else if (mRuleParameter.Name == GlobalConstantsSS.RuleParameterName_Crop)
                {
                    mRuleParameter.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_Crop;
                }
                else if (mRuleParameter.Name == GlobalConstantsSS.RuleParameterName_VisualStyle)
                {
                    mRuleParameter.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_VisualStyle;
                }
                else if (mRuleParameter.Name == GlobalConstantsSS.RuleParameterName_DetailLevel)
                {
                    mRuleParameter.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_DetailLevel;
                }
                else if (mRuleParameter.Name == GlobalConstantsSS.RuleParameterName_ViewTemplate)
                {
                    mRuleParameter.ToolTipDescription = GlobalConstantsSS.RuleParameterToolTip_ViewTemplate;
                }
            }

            string t = Localization.GetString("CreateSheetsSettings");
            FormRuleParameters f = new FormRuleParameters(set, t, false, null);
            f.dgData.Columns["Caption"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            f.dgData.Columns["Value"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            f.Height -= 150;
            f.ShowDialog();
            if (f.DialogResult == DialogResult.OK)
            {
                config.Crop = f.ParameterSet.GetValueBoolean(GlobalConstantsSS.RuleParameterName_Crop);
                config.Scale = f.ParameterSet.GetValueBoolean(GlobalConstantsSS.RuleParameterName_Scale);
                config.VisualStyle = f.ParameterSet.GetValueBoolean(GlobalConstantsSS.RuleParameterName_VisualStyle);
                config.DetailLevel = f.ParameterSet.GetValueBoolean(GlobalConstantsSS.RuleParameterName_DetailLevel);
                config.ViewTemplate = f.ParameterSet.GetValueBoolean(GlobalConstantsSS.RuleParameterName_ViewTemplate);
                returnRuleParameterSet = f.ParameterSet;
                // Only the five mini names are passed to Serialize, matching the options read into
                // config just above.
                RuleParameterSet.Serialize(GlobalConstantsSS.RuleParameterSetName_Mini, returnRuleParameterSet, new[] { GlobalConstantsSS.RuleParameterName_Scale, GlobalConstantsSS.RuleParameterName_Crop, GlobalConstantsSS.RuleParameterName_VisualStyle, GlobalConstantsSS.RuleParameterName_DetailLevel, GlobalConstantsSS.RuleParameterName_ViewTemplate });
            }

            return f.DialogResult;
        }

        /// <summary>
        /// Builds a three-column table of views: the ViewInfo object, a localized discipline, and
        /// the display name. Views already placed by selectedViewports are removed from it. The
        /// count statistics are stored in the statics, and the picker opens with its after-shown
        /// and statistics handlers attached. On OK, the ViewInfo of each selected row becomes
        /// config.Views.
        /// </summary>
        public static DialogResult SelectViews(ref SheetGeneratorInfo config, int count, List<ElementInfoCS> selectedViewports, bool addSchedules = false)
        {
            ViewManager vm = new ViewManager();
            SortedDictionary<string, ViewInfo> dict = vm.GetViews(addSchedules);

            // create source
            DataTable sourceTable = new DataTable();

            sourceTable.Columns.Add(GlobalConstantsSS.ColumnName_ViewInfo, typeof(ViewInfo));
            sourceTable.Columns.Add(GlobalConstantsSS.ColumnName_Discipline, typeof(string));
            sourceTable.Columns.Add(GlobalConstantsSS.ColumnName_ViewName);

            foreach (KeyValuePair<string, ViewInfo> pair in dict)
            {
                try
                {
                    // The text stays at the localized "none" label unless the view has a
                    // discipline parameter. In that case its integer value is mapped to the
                    // ViewDiscipline enum name, and the localization key is "label" plus that
                    // name, for example "labelArchitectural".
                    string val = Localization.GetString("labelNone");
                    Parameter pp = ParameterUtilsAc.GetParameter(pair.Value.View, BuiltInParameter.VIEW_DISCIPLINE);
                    if (pp != null)
                    {
                        try
                        {
                            int viewDiscipline = pp.AsInteger();
                            val = Enum.GetName(typeof(ViewDiscipline), viewDiscipline);
                            val = Localization.GetString("label" + val);
                        }
                        catch
                        {
                        }
                    }

                    sourceTable.Rows.Add(new object[] { pair.Value, val, pair.Key });
                }
                catch
                {
                }
            }

            // delete placed views
            foreach (var selectedViewport in selectedViewports)
            {
                // Removal matches on DisplayName. SqlEncode escapes the name for the DataView
                // filter expression. Only an exactly single match is deleted, so a name matching
                // no rows or several rows removes nothing.
                View placedView = ViewManager.GetView(selectedViewport.Element, dict, true);
                if (placedView != null)
                {
                    ViewInfo placedViewInfo = ViewManager.GetInfo(placedView);
                    if (placedViewInfo != null)
                    {
                        string selectedName = placedViewInfo.DisplayName;
                        DataView dataViewByViewName = new DataView(sourceTable, GlobalConstantsSS.ColumnName_ViewName + "='" + DataSetUtilities.SqlEncode(selectedName) + "'", @"", DataViewRowState.CurrentRows);
                        if (dataViewByViewName.Count == 1)
                        {
                            dataViewByViewName[0].Delete();
                        }
                    }
                }
            }

            // AcceptChanges commits the deletions, so the deleted rows are gone from the table
            // before DefaultView is handed to the form.
            sourceTable.AcceptChanges();
            GC.Collect();



            string caption = Localization.GetString("_SelectViews");
            string express = LabelUtils.GetLabelFor(BuiltInParameter.VIEW_DISCIPLINE);
            string sViews = Localization.GetString("_Views");
            
            // These statics must be set before ShowDialog, because ManageFormDesignForNotes reads
            // them from the after-shown event.
            SelectedViewPortsCount = selectedViewports.Count;
            ViewCount = count;


            FormShowData f = new FormShowData(sourceTable.DefaultView, caption, DataGridViewSelectionMode.FullRowSelect,
                                              new[] { false, true, true }, new[] { 10, 200, 300 },
                                              new[] { GlobalConstantsSS.ColumnName_ViewInfo, express, sViews },count);
            f.FormatedMessage = Localization.GetString("msg24");

            // The after-shown handler adds the notes panel and the "not placed only" checkbox. The
            // statistics handler keeps the selected-views count label current.
            f.ShowDataAfterShown += FormShowData_FormAfterShown;
            f.SetStatisticsEvent += FormSelectView_SetStatisticsEvent;

            ProgressUtilities.Hide();
            DialogResult result = f.ShowDialog();
            if (f.DialogResult == DialogResult.OK)
            {
                DataGridViewSelectedRowCollection rows = f.dataGrid.SelectedRows;
                // If the selection collection is null, config.Views keeps its previous value while
                // the result is still OK.
                if (rows != null)
                {
                    List<ViewInfo> data = new List<ViewInfo>();
                    foreach (DataGridViewRow dataRow in rows)
                    {
                        try
                        {
                            ViewInfo info = dataRow.Cells[GlobalConstantsSS.ColumnName_ViewInfo].Value as ViewInfo;

                            data.Add(info);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    config.Views = data;
                }
            }


            return result;
        }

        /// <summary>
        /// Writes the localized "selected views" text followed by the current number of selected
        /// grid rows, for example "… - 3".
        /// </summary>
        private static void FormSelectView_SetStatisticsEvent(object sender, EventArgs e)
        {
            FormShowData f = sender as FormShowData;
            if (f != null)
            {
                f._msg.Text = Localization.GetString("labelSelectedViews") + @" - " + f.dataGrid.SelectedRows.Count;
            }
        }

        /// <summary>
        /// When checked, each row whose view IsPlaced reports as placed is deselected and hidden.
        /// Placement is judged against all sheets from SheetManager and the document's
        /// ScheduleSheetInstance elements. When unchecked, every row is made visible again. Only
        /// the checkbox's own FormShowData is touched.
        /// </summary>
        public static void ProceedViewsOnSelectionGrid(object sender, EventArgs e)
        {
            CheckBox c = sender as CheckBox;
            if (c != null)
            {
                FormShowData f = c.FindForm() as FormShowData;
                if (f != null)
                {
                    if (c.Checked)
                    {
                        SortedDictionary<string, SheetInfo> dict = SheetManager.GetSheets();
                        List<Element> assemblies = CollectorUtils.GetElementsOfClass(CommonUiApplication.Application.ActiveUIDocument.Document, typeof(ScheduleSheetInstance));

                        foreach (DataGridViewRow r in f.dataGrid.Rows)
                        {
                            ViewInfo info = r.Cells[GlobalConstantsSS.ColumnName_ViewInfo].Value as ViewInfo;
                            if (info != null)
                            {
                                bool placed = ViewManager.IsPlaced(dict, info.View, assemblies);
                                if (placed)
                                {
                                    // Placed rows are deselected first, so hiding them cannot
                                    // leave them in the selection returned on OK.
                                    DgvUtils.SetDataGridViewRowCellsSelected(r, false);

                                    // A data-bound DataGridView refuses to hide the row that holds
                                    // the current cell. These steps set or move the current cell
                                    // before the row is hidden.
                                    if (f.dataGrid.CurrentCell == null)
                                    {
                                        r.Visible = true;
                                        f.dataGrid.CurrentCell = r.Cells[GlobalConstantsSS.ColumnName_ViewName];
                                    }

                                    if (r.Index == f.dataGrid.CurrentCell.RowIndex)
                                    {
                                        DgvUtils.SetDataGridViewCurrentCell(f.dataGrid, r.Index);
                                    }

                                    // If hiding still throws, the current cell is cleared and the
                                    // hide is tried once more. A second failure leaves that row
                                    // visible.
                                    try
                                    {
                                        r.Visible = false;
                                    }
                                    catch
                                    {
                                        try
                                        {
                                            f.dataGrid.CurrentCell = null;
                                            r.Visible = false;
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }                        
                    }
                    else
                    {
                        foreach (DataGridViewRow r in f.dataGrid.Rows)
                        {
                            r.Visible = true;
                        }                        
                    }
                }
            }
        }

        /// <summary>
        /// Returns the view's parameter with the main-view name only when its data type is yes/no.
        /// A missing parameter, any other type, or an exception gives null.
        /// </summary>
        public static Parameter GetMainViewParameter(View v)
        {
            Parameter parameter = null;
            try
            {
                Parameter p = ParameterUtilsAc.GetParameter(v, GlobalConstantsSS.ParameterName_MainView);
                if (p != null && p.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                {
                    parameter = p;
                }                
            }
            catch
            {}

            return parameter;
        }

    }
}
