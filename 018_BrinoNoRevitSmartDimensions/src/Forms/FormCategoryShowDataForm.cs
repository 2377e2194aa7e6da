/*
 * Shows a DataView in a Windows Forms grid hosted in Revit and gathers rebar lines for
 * dimensioning. The constructor binds the view to the grid, applies per-column visibility,
 * read-only, width and header settings, then loads category lists and runs the category-hiding and
 * settings steps. setCommandData must be called before the geometry methods, because they read the
 * active document and view through the stored UIApplication. CollectAndSortRebarLines picks one
 * straight rebar center line, collects equal-length lines from the rebar's view geometry, orders
 * them and groups them in threes into DimensionedElement entries appended to the caller's list,
 * with IsUpright, GetRebarLine, IsRebarsUprightToIntersectingLine and GetOriginalLines as helpers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Form = System.Windows.Forms.Form;
using Point = System.Drawing.Point;
using View = Autodesk.Revit.DB.View;
using System.Diagnostics;
using System.IO;
using Autodesk.Revit.Attributes;
using BrinoNo.Geometry;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB.Mechanical;
using System.Drawing;
using System.Data;
using BrinoNo.Revit.Extentions;
using BrinoNo.ElementExtentions;
using Ac.Revit.Menu;
using BrinoNo.Utilities;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.UnitUtilities;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : Form
    {
        private bool removeGridDuplicatesWithWall = false;
        public Wall lastMasterWall = null;
        public bool multipleWallSelectMode = false;
        public List<DimensionedElement> masterSortedDimensionElementsList = null;
        /// <summary>
        /// Category ids stored as BuiltInCategory integer values, filled by
        /// InitializeCategoriesOnlyCenterLineList; null until that runs, which the data constructor
        /// does.
        /// </summary>
        public List<int> onlyCenterLine = null;
        /// <summary>
        /// Filled by InitializeCategoriesNoCenterLineList and null until then, like onlyCenterLine.
        /// </summary>
        public List<int> noCenterLine = null;
        public bool joinGridDimensions = false;
        public bool wallCenterLines = false;
        private XYZ pickedSideOrientation = null;
        private XYZ sidePoint = null;
        public bool selectDimension = false;
        public Dimension selectedDimension = null;
        public XYZ pickedDimensionPoint = null;
        Wall firstSelectedWall = null;
        public ReferenceArray fiCenter;
        private int _maxCount = -1;
        private List<int> selectedCategories = new List<int>();
        public Element oneOfMultipleWall = null;
        /// <summary>
        /// Set by setCommandData; CreateAndAssignNewWorkplane and CollectAndSortRebarLines
        /// dereference it, so they need that call first.
        /// </summary>
        public UIApplication _uiApp = null;
        /// <summary>
        /// When not null, CollectAndSortRebarLines swaps its chosen rebar center line for the
        /// straight center line nearest to this point.
        /// </summary>
        private XYZ globalSelectedPoint = null;
        private XYZ _modifiedStartPoint = null;
        private XYZ _modifiedEndPoint = null;
        private System.ComponentModel.IContainer components = null;
        public List<Wall> multipleWallList = null;
        /// <summary>
        /// Static, so the stored position and size outlive one form instance; SetPosition treats a
        /// locationX of 0, the default before anything is stored, as nothing saved.
        /// </summary>
        private static int locationX;
        private static int locationY;
        private static int formHeight;
        private static int formWidth;
        private Dictionary<ElementId, DimensionCreationMode> dimensionModes;
        private DataView dataTView;
        private List<int> architecturalCategories;
        private List<int> mechanicalCategories;
        private List<int> structuralCategories;
        private List<int> commonCategories;
        public static bool useActiveViewGeometry;
        public static bool sortByX;
        public XYZ vd;
        public XYZ upD;
        public XYZ rd;
        public DataSetSerializationInfo dataSSIAuto;
        public string ExitCode;

        internal System.Windows.Forms.TableLayoutPanel TableLayoutPanel1;
        public System.Windows.Forms.DataGridView dgData;
        private System.Windows.Forms.ComboBox dimensionPresetComboBox;
        private System.Windows.Forms.Button buttonRename;
        private System.Windows.Forms.Button buttonSaveAs;
        internal System.Windows.Forms.Button buttonInsertDimension;
        private System.Windows.Forms.GroupBox groupBoxConfiguration;
        internal System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        internal System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        public System.Windows.Forms.CheckBox checkBoxKilnoti;
        private System.Windows.Forms.Button buttonDelete;
        public System.Windows.Forms.CheckBox checkBoxOneDimensionLine;
        private System.Windows.Forms.GroupBox groupBoxShowCategories;
        private System.Windows.Forms.CheckBox checkBoxMechanical;
        private System.Windows.Forms.CheckBox checkBoxArchitectural;
        private System.Windows.Forms.CheckBox checkBoxStructural;
        private System.Windows.Forms.Button buttonDefault;
        internal System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;

        public static XYZ _endPoint;
        public static XYZ _startPoint;

        /// <summary>
        /// Returns the element a reference points to, or null when either argument is null or the
        /// lookup throws.
        /// </summary>
        public static Element GetElementFromReference(Reference reference, Document doc)
        {
            try
            {
                if(reference != null && doc != null)
                {
                    return doc.GetElement(reference);
                }
            }
            catch(Exception ex)
            {

            }
            
            
            return null;
        }
        
        /// <summary>
        /// Resolves through the active document; any exception, such as a null uiApp or no active
        /// document, yields null instead of propagating.
        /// </summary>
        public static Element GetElementFromReference(Reference reference, UIApplication uiApp)
        {
            try
            {
                return GetElementFromReference(reference, uiApp.ActiveUIDocument.Document);
            }
            catch(Exception ex)
            {

            }
            return null;

        }
        /// <summary>
        /// When the element lookup returns null, the member call throws and the catch turns that
        /// into a null result, so callers get null rather than an exception.
        /// </summary>
        public static GeometryObject GetGeometryObjectFromReference(Reference reference, UIApplication uiApp)
        {
            try
            {
                return GetElementFromReference(reference, uiApp).GetGeometryObjectFromReference(reference);
            }
            catch(Exception ex)
            {

            }
            return null;
        }
        private void SetPosition()
        {
            // Restores the stored bounds only when a position was saved; otherwise the designer
            // location and size stand. Example: locationX of 0 leaves the form as laid out.
            if (locationX != 0)
            {
                this.Location = new Point(locationX, locationY);
                this.Size = new Size(formWidth, formHeight);
            }
        }
        public static UIApplication _uiAppStatic;

        /// <summary>
        /// Win32 call that asks Windows to bring the window with the given handle to the
        /// foreground.
        /// </summary>
        [DllImport("USER32.DLL", EntryPoint = "SetForegroundWindow")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Parameterless path, also used by the designer; control text is localized only outside
        /// design mode.
        /// </summary>
        public FormCategoryShowDataForm()
        {
            InitializeComponent();
            if (!DesignMode)
            {
                Ac.Mui.Localization.SetControlsText(this);
            }
        }
        /// <summary>
        /// Chains to the parameterless constructor first, so the grid exists before the DataView is
        /// bound and columns are configured.
        /// </summary>
        public FormCategoryShowDataForm(DataView dataView, string capture,
            DataGridViewSelectionMode selectionMode, bool[] columnsVisibilityMatrix, int[] columnsWidthsMatrix,
            string[] columnsHeaderTextsMatrix) : this()
        {
            Text = capture;
            dgData.DataSource = dataView;
            dgData.SelectionMode = selectionMode;
            this.dataTView = dataView;

            // Both center-line lists are built before the grid steps, so they exist even if a
            // later step throws and is caught.
            InitializeCategoriesNoCenterLineList();
            InitializeCategoriesOnlyCenterLineList();

            

            try
            {
                // Each matrix is applied by column index in its own try block; if a matrix is
                // longer than the column count, the index error stops only that loop and columns
                // already set keep their values.
                if (columnsVisibilityMatrix != null)
                {
                    for (int i = 0; i < columnsVisibilityMatrix.Length; i++) dgData.Columns[i].Visible = columnsVisibilityMatrix[i];
                }
            }
            catch (Exception exception)
            {
                
            }

            // Fixed read-only pattern for the first six columns: only column 2 stays editable.
            // Example: with five columns, indexes 0 to 4 are set, then index 5 throws and is
            // swallowed.
            bool[] readonlyColumnsMatrix = { true, true, false, true, true, true };

            try
            {
                if (readonlyColumnsMatrix != null)
                {
                    for (int i = 0; i < readonlyColumnsMatrix.Length; i++) dgData.Columns[i].ReadOnly = readonlyColumnsMatrix[i];
                }
            }
            catch (Exception exception)
            {
                
            }

            try
            {
                if (columnsWidthsMatrix != null)
                {
                    for (int i = 0; i < columnsWidthsMatrix.Length; i++) dgData.Columns[i].Width = columnsWidthsMatrix[i];
                }
            }
            catch (Exception exception)
            {
                
            }

            try
            {
                if (columnsHeaderTextsMatrix != null)
                {
                    for (int i = 0; i < columnsHeaderTextsMatrix.Length; i++)
                        dgData.Columns[i].HeaderText = columnsHeaderTextsMatrix[i];
                }
            }
            catch (Exception exception)
            {
               
            }
            // The category lists are assigned here, before the two Process calls below, so they
            // are set by the time those run.
            DimensionCategorysList dimensionCategorysList = new DimensionCategorysList();
            architecturalCategories = dimensionCategorysList.GetArchitecturalcategoriesList();
            mechanicalCategories = dimensionCategorysList.GetMechanicalCategoriesList();
            structuralCategories = dimensionCategorysList.GetStructuralCategoriesList();
            commonCategories = dimensionCategorysList.GetCommoncategoriesList();

            // Runs after the visibility matrix, so column 0 ends hidden whatever the caller passed
            // for it.
            SetDataViewSortableAndSizebleColumConstraints();
            ProccesCategoryHiding();
            ProcessDimensioningSettingTable();
        }

        private void SetDataViewSortableAndSizebleColumConstraints()
        {
            try
            {
                // Columns 1 to 5 get fixed widths and only column 1 keeps its sort mode, so rows
                // can be reordered by that column alone; with fewer than six columns the index
                // error leaves the remaining settings unapplied.
                dgData.Columns[0].Visible = false;
                dgData.Columns[1].Resizable = DataGridViewTriState.False;
                dgData.Columns[2].Resizable = DataGridViewTriState.False;
                dgData.Columns[3].Resizable = DataGridViewTriState.False;
                dgData.Columns[4].Resizable = DataGridViewTriState.False;
                dgData.Columns[5].Resizable = DataGridViewTriState.False;

                dgData.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
                dgData.Columns[3].SortMode = DataGridViewColumnSortMode.NotSortable;
                dgData.Columns[4].SortMode = DataGridViewColumnSortMode.NotSortable;
                dgData.Columns[5].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            catch (Exception exception)
            {
                
            }
        }


        /// <summary>
        /// Takes the main window handle of the current process, which is the host application's
        /// window when this runs in-process, and asks Windows to bring it to the front.
        /// </summary>
        public void SetMainWindowFocus()
        {
            WindowHandle _hwndRevit = null;

            if (_hwndRevit == null)
            {
                Process rvtProcess = Process.GetCurrentProcess();
                IntPtr rvtHwnd = rvtProcess.MainWindowHandle;
                _hwndRevit = new WindowHandle(rvtHwnd);
                SetForegroundWindow(_hwndRevit.Handle);
            }
        }

        private bool useUserSelectedPoint = false;

        /// <summary>
        /// Categories listed here are dimensioned only at their center line.
        /// </summary>
        public void InitializeCategoriesOnlyCenterLineList()
        {
            onlyCenterLine = new List<int>();
            onlyCenterLine.Add(((int)BuiltInCategory.OST_Grids));
            onlyCenterLine.Add(((int)BuiltInCategory.OST_Lines));
            onlyCenterLine.Add(((int)BuiltInCategory.OST_StructuralTruss));
        }
        /// <summary>
        /// Floors are the single entry; calling again replaces the list rather than adding to it.
        /// </summary>
        public void InitializeCategoriesNoCenterLineList()
        {
            noCenterLine = new List<int>();
            noCenterLine.Add(((int)BuiltInCategory.OST_Floors));
        }

        /// <summary>
        /// Stores the application in both the instance and the static field, so static callers see
        /// the most recently set one.
        /// </summary>
        public void setCommandData(UIApplication cd)
        {
            _uiApp = cd;
            _uiAppStatic = cd;
        }

        public double _dimensionOffsetRvtUnits = 0.0;

        /// <summary>
        /// Builds a plane through the active view's origin with the view direction as its normal,
        /// so the new sketch plane lies in the view plane.
        /// </summary>
        public void CreateAndAssignNewWorkplane()
        {
            View av = _uiApp.ActiveUIDocument.Document.ActiveView;
            XYZ origin = av.Origin;
            XYZ sketchNormal = av.ViewDirection;

            Plane plane = PlaneUtils.NewPlane(_uiApp.Application.Create, sketchNormal, origin);
            // The transaction is started before the sketch plane is created because document
            // changes need an open transaction; it commits even when the try block fails, keeping
            // any change made before the failure.
            Transaction transaction = new Transaction(_uiApp.ActiveUIDocument.Document, Ac.Mui.Localization.GetString("buttonInsertDimension"));
            transaction.Start();
            try
            {
                SketchPlane sketchPlane = PlaneUtils.NewSketchPlane(_uiApp.ActiveUIDocument.Document, plane);
                sketchPlane.Name = "SmartDimension Plane";
                av.SketchPlane = sketchPlane;
            }
            catch {
                

            }
            transaction.Commit();

        }
        /// <summary>
        /// Returns the single intersection point of two lines, or null when Intersect does not
        /// report Overlap or reports anything other than exactly one result.
        /// </summary>
        private XYZ GetIntersection(Line line1, Line line2)
        {
            if (line1.Intersect(line2, out var intersection) != SetComparisonResult.Overlap)
            {
                return null;
            }

            if (intersection == null || intersection.Size != 1)
            {
                return null;
            }

            if (!intersection.IsEmpty)
            {
                IntersectionResult inter = intersection[0];
                return inter.XYZPoint;
            }

            return null;

        }
        /// <summary>
        /// Treats the lines as perpendicular when the cosine of the angle between their direction
        /// vectors lies between -0.001 and 0.0001. Example: directions (1,0,0) and (0,1,0) give dot
        /// 0 and cosine 0, so true; a zero-length line gives 0/0, NaN fails both comparisons and
        /// the result is false.
        /// </summary>
        public bool IsUpright(Line line1, Line line2)
        {
            if ((null == line1) || (null == line2))
                return false;


            XYZ vecline1 = new XYZ(line1.GetEndPoint(1).X - line1.GetEndPoint(0).X, line1.GetEndPoint(1).Y - line1.GetEndPoint(0).Y, line1.GetEndPoint(1).Z - line1.GetEndPoint(0).Z);
            double a = vecline1.X * vecline1.X;
            double b = vecline1.Y * vecline1.Y;
            double c = vecline1.Z * vecline1.Z;
            double AM1 = Math.Sqrt(a + b + c);
            XYZ vecline2 = new XYZ(line2.GetEndPoint(1).X - line2.GetEndPoint(0).X, line2.GetEndPoint(1).Y - line2.GetEndPoint(0).Y, line2.GetEndPoint(1).Z - line2.GetEndPoint(0).Z);

            double d = vecline2.X * vecline2.X;
            double e = vecline2.Y * vecline2.Y;
            double f = vecline2.Z * vecline2.Z;
            double BM1 = Math.Sqrt(d + e + f);

            double AB = vecline1.X * vecline2.X + vecline1.Y * vecline2.Y + vecline1.Z * vecline2.Z;

            double cosAngleBetweenNormals = AB / (AM1 * BM1);

            if ((-0.001 <= cosAngleBetweenNormals) && (0.0001 >= cosAngleBetweenNormals))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The squared length of the cross product of two unit vectors is the squared sine of their
        /// angle. Example: at 1 degree it is about 0.0003, under 0.001, so parallel; at 2 degrees
        /// it is about 0.0012, so not. Opposite directions give 0 and also count as parallel.
        /// </summary>
        public bool IsLinesParallel(Line line1, Line line2)
        {
            // get the direction vectors of each line
            XYZ vecDir1 = line1.GetEndPoint(1) - line1.GetEndPoint(0);
            vecDir1 = vecDir1.Normalize();
            XYZ vecDir2 = line2.GetEndPoint(1) - line2.GetEndPoint(0);
            vecDir2 = vecDir2.Normalize();

            // the cross product of the direction vectors must be zero if they are parallel
            double crossLength = vecDir1.CrossProduct(vecDir2).GetLength();

            double crossLength2 = Math.Pow(vecDir1.CrossProduct(vecDir2).GetLength(), 2);

            if (Math.Abs(crossLength2) < 0.001)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Appends DimensionedElement entries for one rebar element to dimensionElements and
        /// returns early, adding nothing, whenever a check below fails; startPoint is the point all
        /// dimension points are projected from, and dcm chooses which lines of each triple are
        /// kept.
        /// </summary>
        public void CollectAndSortRebarLines(Element el, XYZ startPoint, ref List<DimensionedElement> dimensionElements, DimensionCreationMode dcm, Line intersectingLine)
        {

            View av = _uiApp.ActiveUIDocument.Document.ActiveView;

            // Geometry is read for the active view with references computed, because the collected
            // lines' Reference values are what get stored, and with non-visible objects included.
            Options opt = _uiApp.Application.Create.NewGeometryOptions();
            opt.ComputeReferences = true;
            opt.IncludeNonVisibleObjects = true;
            opt.View = _uiApp.ActiveUIDocument.Document.ActiveView;

            Rebar r = (el as Rebar);

            Line rebarCurveLine = null;

            IList<Curve> rebarCenterLines = RebarUtils.GetRebarCenterLines(r, true, false, false, MultiplanarOption.IncludeOnlyPlanarCurves);

            // Considering a single rebar, 1 curve as line will only be upright to wall
            // And other curve lines in this rebar are forming a right angle

            // We are plotting dimension for every rebar in collective set of rebars in part'
            // However, at each iteration, multiple rebars will be selected.
            // breaking iteration from next operations would be useful
            // if the rebars are not upright to the intersecting line


            if (!IsRebarsUprightToIntersectingLine(intersectingLine, rebarCenterLines))
            {
                return;
            }


            foreach (Curve curve in rebarCenterLines)
            {

                // Center curves that are not lines are skipped.
                Line curveLine = (curve as Line);
                if (curveLine == null)
                {
                    continue;
                }
                // Project returns the nearest point on the bounded line, so the segment from
                // startPoint is perpendicular to the line when that point falls inside it; the
                // first line that passes becomes rebarCurveLine.
                IntersectionResult intersection = curveLine.Project(startPoint);

                Line fromWallStartPointToRebarCurveLine = LineUtils.NewLineBound(startPoint, intersection.XYZPoint);

                if (IsUpright(curveLine, fromWallStartPointToRebarCurveLine))
                {
                    rebarCurveLine = curveLine;
                    break;
                }


            }
            // No straight center line passed the check, so this rebar adds nothing.
            if (rebarCurveLine == null)
            {

                return;
            }

            // A point the user picked takes priority: the nearest straight center line to it
            // replaces the one found above, unless GetRebarLine finds none.
            if (this.globalSelectedPoint != null)
            {

                Line fromSelectedPointOnRebarToRebarCurveLine = GetRebarLine(r, this.globalSelectedPoint);

                if (fromSelectedPointOnRebarToRebarCurveLine != null)
                {
                    rebarCurveLine = fromSelectedPointOnRebarToRebarCurveLine;
                }

            }

            // The chosen line must lie in the view plane: the dot product of its direction with
            // the view direction has to be within 1e-9 of zero, or the rebar is skipped.
            XYZ viewDir = _uiApp.ActiveUIDocument.Document.ActiveView.ViewDirection;

            // Get Rebar Curve Direction
            XYZ rebarCurveDirection = rebarCurveLine.GetEndPoint(0).Subtract(rebarCurveLine.GetEndPoint(1)).Normalize();


            // Validation against the view direction
            double alignmentCheck = rebarCurveDirection.DotProduct(viewDir);

            if ((alignmentCheck > -0.000000001) && (alignmentCheck < 0.000000001))
            {
                // The current curve test is upright to the view      
            }
            else
            {
                return;
            }

            Line rebarDistributionPath = RebarUtils.GetRebarDistributionPath(r) as Line;

            var geom = el.get_Geometry(opt);

            System.Collections.Generic.List<Line> flatPolyLines = new System.Collections.Generic.List<Line>();


            // Every candidate line must match the chosen center line's length within 0.0001;
            // GetOriginalLines applies that filter and drops repeats.
            double requiredLength = rebarCurveLine.ApproximateLength;

            System.Collections.Generic.List<Line> originalLines = GetOriginalLines(geom, requiredLength);

            foreach (GeometryObject geomObj in geom)
            {
                Line line = geomObj as Line;
                if (null != line)
                {
                    IntersectionResult intersection = line.Project(startPoint);

                    Line fromWallStartPointToRebarCurveLine = LineUtils.NewLineBound(startPoint, intersection.XYZPoint);

                    XYZ intersectionPoint = GetIntersection(line, fromWallStartPointToRebarCurveLine);

                    if (intersectionPoint != null)
                    {

                        XYZ p1 = line.GetEndPoint(1);
                        XYZ p2 = line.GetEndPoint(0);

                        if (rebarCurveLine == null) continue;

                        XYZ r0 = rebarCurveLine.GetEndPoint(0);
                        XYZ r1 = rebarCurveLine.GetEndPoint(1);


                        // GEOMETRIC SHAPE AND DECISION ROOM
                        // Compare if both lines are same exact line then do not enquire dimension point
                        // Because that specific line is the line at which we begun the dimensioning
                        // Our main purpose is to dimension from wall as first selected element to
                        // all the remaining lines (imlies rebars) developed that are in direct
                        // attachment to the wall, not the same exact line device.

                        bool cond1 = p2.IsAlmostEqualTo(r0);
                        bool cond2 = p2.IsAlmostEqualTo(r1);
                        bool cond3 = p1.IsAlmostEqualTo(r0);
                        bool cond4 = p1.IsAlmostEqualTo(r1);

                        

                        if (cond1 | cond2 | cond3 | cond4)
                        {

                            // means this is the rebarCurveLine
                            // do not change states 
                            continue;
                        }

                        XYZ rebarDistributionPathpos1 = rebarDistributionPath.GetEndPoint(0);
                        XYZ rebarDistributionPathpos2 = rebarDistributionPath.GetEndPoint(1);

                        IList<XYZ> tess = rebarDistributionPath.Tessellate();

                        bool cond5 = p2.IsAlmostEqualTo(rebarDistributionPathpos1);
                        bool cond6 = p2.IsAlmostEqualTo(rebarDistributionPathpos2);

                        if (Math.Abs(line.ApproximateLength - requiredLength) < 0.0001)
                        {
                            if (IsUpright(line, rebarCurveLine))
                            {
                                // This branch brings me straightline neccesry points to be dimensioned
                            }
                            else
                            {
                                flatPolyLines.Add(line);
                            }
                        }

                    }

                }

            }
            List<Line> orderedList = originalLines;
            // Lines are sorted by start point X, then Y, then Z, so the triple counting below
            // walks them in a fixed spatial order.
            orderedList = orderedList.OrderBy(x => x.GetEndPoint(0).X).ThenBy(x => x.GetEndPoint(0).Y).ThenBy(x => x.GetEndPoint(0).Z).ToList();
            // A single candidate has nothing to be dimensioned against.
            if (orderedList.Count == 1)
            {
                // Exit from operation and continue with next rebar in collection
                return;
            }
            int lineCountIteration = 0;
            // Each group gets its own entry tagged with the rebar's element id and category id.
            DimensionedElement dimensionedElement = new DimensionedElement(el.Id, el.Category.Id);

            // Trims the list when its count is one more than a multiple of three. Example: seven
            // lines become six, which the loop can split into two triples; counts of 5 or 6 are
            // left as they are.
            if (orderedList.Count % 3 == 1)
            {
                orderedList.RemoveAt(0);
            }

            bool dimCenterlines = false;

            // CenterLine mode keeps the middle line of each triple; any other mode keeps the outer
            // two.
            if (dcm == DimensionCreationMode.CenterLine)
            {
                dimCenterlines = true;
            }
            foreach (Line rebarCurveLineOrder in orderedList)
            {
                // Lines whose direction differs from the chosen center line, including the same
                // line stored reversed, are skipped.
                if (!rebarCurveLineOrder.Direction.IsAlmostEqualTo(rebarCurveLine.Direction))
                {
                    continue;
                }
                else
                {

                    if (Math.Abs(rebarCurveLineOrder.ApproximateLength - requiredLength) > 0.0001)
                    {
                        continue;
                    }
                    else
                    {


                        // Only lines whose start lies on the line through the chosen curve line's
                        // start along the distribution path advance the counter. All other lines of
                        // matching direction and length are skipped.
                        XYZ offsetAlongSet = rebarCurveLineOrder.GetEndPoint(0) - rebarCurveLine.GetEndPoint(0);
                        if (offsetAlongSet.CrossProduct(rebarDistributionPath.Direction).GetLength() < 0.0001)
                        {
                            // The counter runs 1, 2, 3 and then resets, grouping the accepted
                            // lines into triples in sorted order.
                            lineCountIteration++;

                            if (dimCenterlines)
                            {
                                // Example: accepted lines A to F give one single-point entry for B
                                // and another for E, each added as soon as its point is recorded.
                                if (lineCountIteration == 2)
                                {
                                    IntersectionResult intersection = rebarCurveLineOrder.Project(startPoint);
                                    dimensionedElement.AddPointAndReference(intersection.XYZPoint, rebarCurveLineOrder.Reference, null);
                                    dimensionElements.Add(dimensionedElement);
                                    dimensionedElement = new DimensionedElement(el.Id, el.Category.Id);
                                }
                                else if (lineCountIteration == 3)
                                {
                                    lineCountIteration = 0;
                                }
                            }
                            else
                            {
                                // Points come from projecting startPoint onto each line; since the
                                // lines share one direction, the points of an entry lie on a
                                // common perpendicular through startPoint.
                                IntersectionResult intersection = rebarCurveLineOrder.Project(startPoint);
                                // Example: accepted lines A to F put A and C into one entry and D
                                // and F into a second; the middle line of each triple is left out.
                                if (lineCountIteration != 2)
                                {
                                    dimensionedElement.AddPointAndReference(intersection.XYZPoint, rebarCurveLineOrder.Reference, null);
                                }


                                // An entry is added only when its third line is reached, so a
                                // trailing group of one or two lines is dropped. Example: five
                                // accepted lines add only the A and C entry.
                                if (lineCountIteration == 3)
                                {
                                    lineCountIteration = 0;
                                    dimensionElements.Add(dimensionedElement);
                                    dimensionedElement = new DimensionedElement(el.Id, el.Category.Id);
                                }
                                
                            }
                            
                            
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns the straight rebar center line closest to the given point, measured to the
        /// nearest point Project finds on each line; the first line wins a tie, and the result is
        /// null when no center line is a Line.
        /// </summary>
        Line GetRebarLine(Rebar r, XYZ globalSelectedPoint)
        {
            IList<Curve> rebarCenterLines = RebarUtils.GetRebarCenterLines(r, true, false, false, MultiplanarOption.IncludeOnlyPlanarCurves);

            double distance = double.MaxValue;
            Curve minCurve = null;

            foreach (Curve curve in rebarCenterLines)
            {
                
                if (curve is Line)
                {

                    IntersectionResult interRes = curve.Project(globalSelectedPoint);
                    
                    if(interRes != null)
                    {
                        if(Math.Abs(interRes.XYZPoint.DistanceTo(globalSelectedPoint)) < distance)
                        {
                            distance = interRes.XYZPoint.DistanceTo(globalSelectedPoint);
                            minCurve = (curve as Line);
                        }
                    }
                    
                }

            }
            return minCurve as Line;
        }

        /// <summary>
        /// True as soon as any non-cyclic center line is perpendicular, by IsUpright, to the
        /// intersecting line; false for an empty list or when none qualify.
        /// </summary>
        bool IsRebarsUprightToIntersectingLine(Line intersectingLine, IList<Curve> rebarCenterlines)
        {
            foreach (Curve rebarCenterline in rebarCenterlines)
            {
                if (rebarCenterline.IsCyclic == false)
                {
                    if (IsUpright((Line)rebarCenterline, intersectingLine))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Collects lines from the geometry whose length is within 0.0001 of reqLen. A line counts
        /// as a repeat only when both endpoints match in the same order, so the same segment stored
        /// reversed is kept twice. Example: with reqLen 2.0, lines of 2.00005 and 1.9 give only the
        /// first.
        /// </summary>
        List<Line> GetOriginalLines(GeometryObject geometryObjectArray, double reqLen)
        {
            
            List<Line> lines = new List<Line>();
            GeometryElement ge = geometryObjectArray as GeometryElement;
            foreach (GeometryObject geomObj in ge)
            {
                if(geomObj is Line)
                {
                    Line line = (Line)geomObj;
                    if (Math.Abs(line.ApproximateLength - reqLen) <= 0.0001)
                    {                        
                        if (!lines.Any(x => x.GetEndPoint(0).IsAlmostEqualTo(line.GetEndPoint(0))
                        && x.GetEndPoint(1).IsAlmostEqualTo(line.GetEndPoint(1))))
                        {
                            lines.Add(line);
                        }
                        
                    }
                }
            }
            return lines;
        }
    }
}
