/*
 * Holds the dimensioning settings model for a Revit add-in, along with the helpers that work on
 * it. It defines which built-in categories can be dimensioned and their group lists, and builds a
 * two-column table of those categories from the active document. It also keeps a settings
 * container that is persisted as DimensionProfiles.xml, and that container is repaired on load. A
 * selection filter limits picking to those categories, and it can restrict walls to ones parallel
 * to a first chosen wall. A provider finds the vertical face edge where two walls meet at a
 * non-right angle and records it as a dimension reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;


using System.Data.Common;
using System.Runtime.CompilerServices;

using Autodesk.Revit.DB.Structure;

using BrinoNo.Geometry;
using BrinoNo.Revit.Extentions;
using BrinoNo.Revit.SmartDimensions.Core;
using BrinoNo.Revit.UnitUtilities;
namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : System.Windows.Forms.Form
    {
        
    }
    /// <summary>
    /// Supplies the category id sets that drive dimensioning, as integer values of BuiltInCategory
    /// so they can be stored in tables and compared with Category.Id.IntegerValue.
    /// </summary>
    public class DimensionCategorysList
    {

        /// <summary>
        /// Returns the 16 dimensionable categories: every entry of the grouped lists below plus
        /// Doors and Windows, which belong to no group. The HashSet collapses Floors, which the
        /// architectural and structural lists both contain, into one entry.
        /// </summary>
        public HashSet<int> getDimensionCategorysList()
        {
            HashSet<int> myCategoryIdstParam = new HashSet<int>();
            myCategoryIdstParam.Add((int)BuiltInCategory.OST_CableTray);
            myCategoryIdstParam.Add((int)BuiltInCategory.OST_Columns);
            myCategoryIdstParam.Add((int)BuiltInCategory.OST_Conduit);
            myCategoryIdstParam.Add((int)BuiltInCategory.OST_DuctCurves);
            myCategoryIdstParam.Add((int)BuiltInCategory.OST_Lines);
            myCategoryIdstParam.Add((int)BuiltInCategory.OST_PipeCurves);
            myCategoryIdstParam.Add((int)BuiltInCategory.OST_StructuralColumns);
            myCategoryIdstParam.Add((int)BuiltInCategory.OST_StructuralFoundation);
            myCategoryIdstParam.Add((int)BuiltInCategory.OST_Floors);
            myCategoryIdstParam.Add((int)BuiltInCategory.OST_StructuralFraming);
            myCategoryIdstParam.Add((int)BuiltInCategory.OST_StructuralTruss);
            myCategoryIdstParam.Add((int)BuiltInCategory.OST_Walls);
            myCategoryIdstParam.Add((int)BuiltInCategory.OST_Grids);
            myCategoryIdstParam.Add((int)BuiltInCategory.OST_Rebar);
            myCategoryIdstParam.Add((int)BuiltInCategory.OST_Doors);
            myCategoryIdstParam.Add((int)BuiltInCategory.OST_Windows);

            return myCategoryIdstParam;
        }




        /// <summary>
        /// Lines and Grids, the categories offered regardless of discipline.
        /// </summary>
        public List<int> GetCommoncategoriesList()
        {
            List<int> settingsCategoryIdstParam = new List<int>();
            settingsCategoryIdstParam.Add((int)BuiltInCategory.OST_Lines);
            settingsCategoryIdstParam.Add((int)BuiltInCategory.OST_Grids);
            return settingsCategoryIdstParam;
        }
        public List<int> GetArchitecturalcategoriesList()
        {
            List<int> architecturalCategoryIdstParam = new List<int>();
            architecturalCategoryIdstParam.Add((int)BuiltInCategory.OST_Columns);
            architecturalCategoryIdstParam.Add((int)BuiltInCategory.OST_Floors);
            architecturalCategoryIdstParam.Add((int)BuiltInCategory.OST_Walls);

            return architecturalCategoryIdstParam;
        }
        public List<int> GetMechanicalCategoriesList()
        {
            List<int> mechanicalCategoryIdstParam = new List<int>();

            mechanicalCategoryIdstParam.Add((int)BuiltInCategory.OST_CableTray);
            mechanicalCategoryIdstParam.Add((int)BuiltInCategory.OST_Conduit);
            mechanicalCategoryIdstParam.Add((int)BuiltInCategory.OST_DuctCurves);
            mechanicalCategoryIdstParam.Add((int)BuiltInCategory.OST_PipeCurves);
            return mechanicalCategoryIdstParam;
        }
        /// <summary>
        /// Floors also appears in the architectural list, so a category can belong to more than one
        /// discipline group.
        /// </summary>
        public List<int> GetStructuralCategoriesList()
        {
            
            List<int> structuralCategoryIdstParam = new List<int>();
            structuralCategoryIdstParam.Add((int)BuiltInCategory.OST_StructuralColumns);
            structuralCategoryIdstParam.Add((int)BuiltInCategory.OST_StructuralFoundation);
            structuralCategoryIdstParam.Add((int)BuiltInCategory.OST_Floors);
            structuralCategoryIdstParam.Add((int)BuiltInCategory.OST_StructuralFraming);
            structuralCategoryIdstParam.Add((int)BuiltInCategory.OST_StructuralTruss);
            structuralCategoryIdstParam.Add((int)BuiltInCategory.OST_Rebar);
            return structuralCategoryIdstParam;
        }


        /// <summary>
        /// Builds one row per id, holding the document's Category id and name, in the set's
        /// enumeration order. It needs an active UI document, and each id must resolve to a
        /// category in that document.
        /// </summary>
        public System.Data.DataTable getDimensionsDataTable(HashSet<int> catIds, UIApplication uiApp)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add("CategoryID", typeof(int));
            dt.Columns.Add("Name");

            Categories categories = uiApp.ActiveUIDocument.Document.Settings.Categories;

            Category category = null;


            foreach (int catId in catIds)
            {
                // The id is cast back to BuiltInCategory because Categories.get_Item is looked up
                // by the enum here, not by ElementId.
                category = categories.get_Item((BuiltInCategory)catId);
                dt.Rows.Add(category.Id.IntegerValue, category.Name);
            }
            return dt;
        }
    }
    
    /// <summary>
    /// Per-profile choice of whether openings are dimensioned at their centre, at their sides, or
    /// both, tagged with the profile name.
    /// </summary>
    public class MeasureOpeningOptions
    {
        public bool MeasureCenter { get; set; }
        public bool MeasureSides { get; set; }
        public string Name;

        public MeasureOpeningOptions()
        {
        }

        public MeasureOpeningOptions(bool measureCenter, bool measureSides, string name)
        {
            MeasureCenter = measureCenter;
            MeasureSides = measureSides;
            Name = name;
        }
    }


    
    /// <summary>
    /// Settings container saved to and loaded from DimensionProfiles.xml. Ds holds one table per
    /// profile, and the parallel lists hold per-profile options. RemoveAtIndex removes entries from
    /// these lists by index, so they are expected to stay in the same order as the tables.
    /// </summary>
    public class DataSetSerializationInfo
    {

        private DataSet _ds;
        private string _defaultTableName;

        private IList<string> nameList;
        public List<bool> oneDimensionLine;
        public double measuringHeight;
        public List<FilteringCategories> filteringCategories;
        public List<BrinoNo.Revit.SmartDimensions.Forms.FilteringCategoriesAndName> filteringCategoriesAndName;
        public List<SelectWidthAndName> selectingWidth;
        public List<ForgeTypeId> unitTypes;
        public List<SelectWidthAndName> dimensionOffsets;
        public List<BoolAndName> userSelectedPoints;
        /// <summary>
        /// Exposes the private kilnoti field, which defaults to false.
        /// </summary>
        public bool Kilnoti { get => kilnoti; set => kilnoti = value; }
        private bool kilnoti = false;

        /// <summary>
        /// Initialised inline, so it is non-null even when the parameterless constructor runs; the
        /// other lists stay null in that case.
        /// </summary>
        public List<MeasureOpeningOptions> OpeningMeasureOptions = new List<MeasureOpeningOptions>();

        public string DefaultTableName
        {
            get { return _defaultTableName; }
            set { _defaultTableName = value; }
        }

        public DataSetSerializationInfo()
        {
        }
        /// <summary>
        /// Starts with empty option lists so profiles can be appended straight away.
        /// </summary>
        public DataSetSerializationInfo(DataSet ds, string defaultTableName)
        {
            _ds = ds;
            _defaultTableName = defaultTableName;
            oneDimensionLine = new List<bool>();
            filteringCategories = new List<FilteringCategories>();
            unitTypes = new List<ForgeTypeId>();
            filteringCategoriesAndName = new List<BrinoNo.Revit.SmartDimensions.Forms.FilteringCategoriesAndName>();
            selectingWidth = new List<SelectWidthAndName>();
            dimensionOffsets = new List<SelectWidthAndName>();
            userSelectedPoints = new List<BoolAndName>();
            OpeningMeasureOptions = new List<MeasureOpeningOptions>();
        }

        public DataSet Ds
        {
            get { return _ds; }
            set { _ds = value; }
        }



        /// <summary>
        /// Writes the whole object, including the DataSet and all option lists, to
        /// DimensionProfiles.xml through the shared application-data serializer.
        /// </summary>
        public void Persist()
        {
            BrinoNo.Utilities.AppDomainUtils.ApplicationData.SerializeXml(this, "DimensionProfiles.xml");
        }

        /// <summary>
        /// Loads the saved profiles. If nothing is loaded, it first runs a FormCategoryShowDataForm
        /// default-configuration pass, then reads the file again. Any exception makes the method
        /// return null, so callers must handle a null result.
        /// </summary>
        public static DataSetSerializationInfo GetPersited()
        {
            try
            {
                DataSetSerializationInfo ds = (DataSetSerializationInfo)BrinoNo.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), "DimensionProfiles.xml");
                if (ds == null)
                {
                    // The form is only used for its default-configuration routine. It is given the
                    // static UI application first when one is available.
                    FormCategoryShowDataForm preForm = new FormCategoryShowDataForm();
                    if (BrinoNo.Revit.SmartDimensions.Forms.FormCategoryShowDataForm._uiAppStatic !=null)
                    {
                        preForm.setCommandData(FormCategoryShowDataForm._uiAppStatic);
                    }
                    preForm.InitalizeDefaultConfiguration();
                    
                }
                // The read is repeated on both paths, so the object returned is always what is
                // currently on disk.
                ds = (DataSetSerializationInfo)BrinoNo.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), "DimensionProfiles.xml");
                
                // Older saved profiles may have no Floors row; they are patched before being
                // returned.
                ds = AddMissingRowsToOldConfigurations(ds);
                return ds;
            }
            catch ( Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Checks each profile table for a row whose first column parses to the Floors category id.
        /// If a table has no such row, it appends a Floors row with the four flag columns set to
        /// false. Errors are swallowed, and the input is returned either way.
        /// </summary>
        private static DataSetSerializationInfo AddMissingRowsToOldConfigurations(DataSetSerializationInfo ds)
        {
            try
            {
                if (ds != null)
                {
                    foreach (DataTable dt in ds.Ds?.Tables)
                    {
                        bool contained = false;
                        foreach (DataRow row in dt.Rows)
                        {
                            if (row.ItemArray.Length > 0)
                            {
                                int catId;
                                // The first cell is compared as text, so a value stored as a
                                // string or as an int both match.
                                if (Int32.TryParse(row.ItemArray[0].ToString(), out catId))
                                {
                                    contained = catId == (int)BuiltInCategory.OST_Floors;
                                    if (contained) break;
                                }
                            }

                        }
                        if (!contained)
                        {
                            // The row supplies six values, which assumes the id, name and four
                            // boolean columns of the saved profile table layout.
                            dt.Rows.Add((int)BuiltInCategory.OST_Floors, "Floors", false, false, false, false);
                        }

                    }
                }
            }
            catch { }
            return ds;

        }

        /// <summary>
        /// Removes the profile at index from the two option lists and drops the given table by
        /// name. Each removal is wrapped on its own, so an out-of-range index or a missing table in
        /// one step does not stop the others.
        /// </summary>
        public void RemoveAtIndex(int index, DataTable dt)
        {
            try
            {
                
                this.oneDimensionLine.RemoveAt(index);
            }
            catch
            {
            }
            try
            {
                this.filteringCategories.RemoveAt(index);
            }
            catch
            {
            }
            try
            {
                this.Ds.Tables.Remove(dt.TableName);
            }
            catch
            {
            }
        }
    }





   
    /// <summary>
    /// Discipline filters for a profile; all three are on by default.
    /// </summary>
    public class FilteringCategories
    {
        public bool architectural = true;
        public bool mechanical = true;
        public bool structural = true;
        public FilteringCategories()
        {

        }
        public FilteringCategories(bool architectural, bool mechanical, bool structural)
        {
            this.architectural = architectural;
            this.mechanical = mechanical;
            this.structural = structural;
        }
    }

   

    /// <summary>
    /// Pairs a user-selected-point flag with a profile name for XML storage.
    /// </summary>
    public class BoolAndName
    {
        public bool userSelectedPoint;
        public string name;
        public BoolAndName()
        {
        }
        public BoolAndName(bool userSelectedPoint, string name)
        {
            this.userSelectedPoint = userSelectedPoint;
            this.name = name;
        }
    }

    /// <summary>
    /// Pairs a numeric width or offset with a profile name. The settings container reuses it for
    /// both selectingWidth and dimensionOffsets.
    /// </summary>
    public class SelectWidthAndName
    {
        public double selectingWidth;
        public string name;
        public SelectWidthAndName()
        {
        }
        public SelectWidthAndName(double selectingWidth, string name)
        {
            this.selectingWidth = selectingWidth;
            this.name = name;
        }
    }

    public class temp
    {
        public temp()
        {

        }
    }


    /// <summary>
    /// Carries the two face-based dimensioning switches between callers as one object.
    /// </summary>
    public class DimensionModePassing
    {
        private bool _betweenOwnFaces;
        private bool _faceToFace;

        public DimensionModePassing(bool betweenOwnFaces, bool faceToFace)
        {
            _betweenOwnFaces = betweenOwnFaces;
            _faceToFace = faceToFace;
        }
        public bool FaceToFace
        {
            get
            {
                return _faceToFace;
            }
            set
            {
                _faceToFace = value;
            }
        }

        public bool BetweenOwnFaces
        {
            get
            {
                return _betweenOwnFaces;
            }
            set
            {
                _betweenOwnFaces = value;
            }
        }
    }

    /// <summary>
    /// Describes one dimensionable category: its integer id, display name and chosen creation mode.
    /// </summary>
    public class DimensionCategoriesInfo
    {
        private int _categoryId;
        private string _categoryName;
        private DimensionCreationMode _dimensionMode;

        public int CategoryId
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }

        public string CategoryName
        {
            get { return _categoryName; }
            set { _categoryName = value; }
        }
        public DimensionCreationMode DimensionMode
        {
            get { return _dimensionMode; }
            set { _dimensionMode = value; }
        }
    }
    public enum DimensionCreationMode
    {
        None, FaceToFace, BetweenElements, OnlyOnElements, OnlyAutoDimension, CenterLine,
        FaceToFaceOnly, BetweenOwnFacesOnly, Both
    }

    /// <summary>
    /// Selection filter for interactive picking. setFilterCategories must be called before Revit
    /// queries AllowElement, because the category list is only set there.
    /// </summary>
    public class DimensionSelectionFilter : ISelectionFilter
    {
        private List<int> _catIdFilter;

        public DimensionSelectionFilter()
        {

        }

        /// <summary>
        /// Once set, walls are only accepted when their location line is parallel or antiparallel
        /// to this wall's line.
        /// </summary>
        private Wall _firstSelectedWall;
        private XYZ _wallLcLineDirection;
        private XYZ _wallLcLineDirectionNegated;

        /// <summary>
        /// Accepts an element only if its category is in the filter list. Walls must also pass the
        /// wall validity check, and when a first wall is set they must run in the same or opposite
        /// direction. Other categories are accepted when the element has a location curve, or is a
        /// Grid or Rebar.
        /// </summary>
        public bool AllowElement(Element element)
        {
            if (element == null || element.Category == null)
            {
                return false;
            }

            
            foreach (int catId in _catIdFilter)
            {
                if (element.Category.Id.IntegerValue == catId)
                {
                     if (element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Walls)
                    {
                        Wall originalWall = element as Wall;
                        if (BrinoNo.Revit.SmartDimensions.Core.Hellper.IsWallValid(originalWall))
                        {
                            if (_firstSelectedWall == null)
                            {
                                return true;
                            }
                            else
                            {
                                LocationCurve lc = originalWall.Location as LocationCurve;
                                Line locationLine = lc.Curve as Line;
                                // The unit direction from end 0 to end 1 is compared with both
                                // stored directions, so a wall drawn in the opposite sense still
                                // matches. For example, (1,0,0) matches a first wall whose
                                // direction is (-1,0,0). This cast assumes the wall's location
                                // curve is a straight Line.
                                XYZ currentLcLineDirection = (BrinoNo.Geometry.CurveUtils.GetEndPoint(locationLine, 1) - BrinoNo.Geometry.CurveUtils.GetEndPoint(locationLine, 0)).Normalize();
                                if (currentLcLineDirection.IsAlmostEqualTo(_wallLcLineDirection) || currentLcLineDirection.IsAlmostEqualTo(_wallLcLineDirectionNegated))
                                {
                                    return true;
                                }
                            }
                        }
                        return false;
                    }
                    else if (element.Location is LocationCurve)
                    {
                        return true;
                    }
                        
                    else if (element is Grid)
                    {
                        return true;
                    }
                    else if (element is Autodesk.Revit.DB.Structure.Rebar)
                    {
                        return true;
                    }
                    else if (element.Location is LocationPoint)
                    {
                        LocationPoint lp = element.Location as LocationPoint;
                        XYZ point = lp.Point;
                        double rotation = lp.Rotation;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// References are never accepted, so this filter only supports element picking.
        /// </summary>
        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }

        public void setFilterCategories(List<int> catIdFilter)
        {
            this._catIdFilter = catIdFilter;
        }

        /// <summary>
        /// Stores the wall and caches its location-line direction and the negated direction, so
        /// each AllowElement call compares against both without recomputing them. The wall's
        /// location curve must be a Line.
        /// </summary>
        public void SetFirstSelectedWall(Wall firstSelectedWall)
        {
            _firstSelectedWall = firstSelectedWall;
            LocationCurve lc = firstSelectedWall.Location as LocationCurve;
            Line locationLine = lc.Curve as Line;
            _wallLcLineDirection = (BrinoNo.Geometry.CurveUtils.GetEndPoint(locationLine, 1) - BrinoNo.Geometry.CurveUtils.GetEndPoint(locationLine, 0)).Normalize();
            _wallLcLineDirectionNegated = _wallLcLineDirection.Negate();
            
        }
    }

    /// <summary>
    /// Finds a dimension reference at a junction where two walls meet at a non-right angle. The
    /// edge is chosen relative to the point the user picked for the dimension line and the
    /// direction of the master line.
    /// </summary>
    class NonPerpendicularWallJoinReferenceProvider
    {
        /// <summary>
        /// Tag attached to references produced here, so later code can tell them apart from
        /// ordinary wall-face references.
        /// </summary>
        public static string DiagonalWallEdgeReference = "DiagonalWallEdgeReference";

        readonly UIApplication _uiApp;
        readonly XYZ _pickedDimensionPoint;
        private Line _masterLine;

        public NonPerpendicularWallJoinReferenceProvider(UIApplication uiApp, XYZ pickedDimensionPoint, Line masterLine)
        {
            _masterLine = masterLine;
            _pickedDimensionPoint = pickedDimensionPoint;
            _uiApp = uiApp;
        }
        /// <summary>
        /// When a junction edge is found, records it as a new DimensionedElement for the connected
        /// wall. Its point is the edge's start projected onto theOneWall's centre line, lengthened
        /// by 5 at each end so the projection still lands on the line near the wall ends. If no
        /// edge is found, nothing is added.
        /// </summary>
        public void GetVerticalEdgeReferenceInNonPerpendicularWallJoin(Wall theOneWall, List<FormCategoryShowDataForm.DimensionedElement> dimensionElements, Line myLine, Wall connectedWall, int theOneWallEndInConnection)
        {
            EdgeAndTransfom verticalEdgeReference = GetVerticalEdgeInNonPerpWallJoin(theOneWall, myLine, connectedWall, theOneWallEndInConnection);

            if (verticalEdgeReference != null)
            {
                FormCategoryShowDataForm.DimensionedElement dimensionedElement = new FormCategoryShowDataForm.DimensionedElement(connectedWall.Id, connectedWall.Category.Id);
                Line centerLine = theOneWall.GetLocationCurveLine();
                centerLine = LineUtils.LengthenLine(centerLine, 5, 5);
                var pointProjectedOnCenterline = ProjectionUtils.GetPointProjected(centerLine, verticalEdgeReference.GetCurveInModelCoordinates().GetEndPoint(0));
                dimensionedElement.AddPointAndReference(pointProjectedOnCenterline, verticalEdgeReference.Edge.Reference, DiagonalWallEdgeReference);
                dimensionElements.Add(dimensionedElement);
            }
        }

        /// <summary>
        /// Finds the face of each wall that lies at the junction and collects the extreme vertical
        /// edges of both faces. It sorts them by the sides facing the picked dimension point and by
        /// Z, and returns the last edge. Any failure gives null.
        /// </summary>
        private EdgeAndTransfom GetVerticalEdgeInNonPerpWallJoin(Wall theOneWall, Line myLine, Wall connectedWall, int theOneWallEndInConnection)
        {
            EdgeAndTransfom resultEdgeAndTransform = null;

            try
            {
                Line connectedLine = connectedWall.GetLocationCurveLine();
                // The connected wall's line is moved to myLine's height and extended by 100 in
                // both directions. This makes sure it passes through the wall's solid at the
                // dimension height when faces are intersected.
                connectedLine = LineUtils.NewLineBound(PointUtils.GetXYZWithZ(connectedLine.GetEndPoint(0), myLine.Origin.Z) + connectedLine.Direction.Negate() * 100, PointUtils.GetXYZWithZ(connectedLine.GetEndPoint(1), myLine.Origin.Z) + connectedLine.Direction * 100);

                // theOneWallEndInConnection selects which end (0 or 1) of theOneWall's location
                // line is the junction.
                XYZ connectionPoint_ByTheOneWall = theOneWall.GetLocationCurveLine().GetEndPoint(theOneWallEndInConnection);

                var myLineDirectionToJunction = GetDirectionToConnection(myLine, connectionPoint_ByTheOneWall);
                var connectedLineDirectionToJunction = GetDirectionToConnection(connectedLine, connectionPoint_ByTheOneWall);

                FaceAndTransfom faceOfTheOneInJunction = GetOwnFaceInConnection(theOneWall, myLine, myLineDirectionToJunction);
                FaceAndTransfom faceOfConnectedInJunction = GetOwnFaceInConnection(connectedWall, connectedLine, connectedLineDirectionToJunction);

                var edges_theOne = GetMostDistantVerticalEdges(faceOfTheOneInJunction, theOneWall.Orientation);
                var edges_connected = GetMostDistantVerticalEdges(faceOfConnectedInJunction, connectedWall.Orientation);

                // edges_theOne is used as the combined list, so the connected wall's edges are
                // appended to it in place.
                List<EdgeAndTransfom> potentialEdgeRefs = edges_theOne;
                potentialEdgeRefs.AddRange(edges_connected);

                var myPickedSide = PickSide(theOneWall);
                var connectedSide = PickSide(connectedWall);

                potentialEdgeRefs.Sort(new BrinoNo.Geometry.Comparers.EdgeAndTransfomByTripleDirectionComparer(myPickedSide, connectedSide, XYZ.BasisZ));

                resultEdgeAndTransform = potentialEdgeRefs.LastOrDefault();
            }
            catch { }

            return resultEdgeAndTransform;
        }

        /// <summary>
        /// Returns the side of the wall facing the picked dimension line. A line is drawn through
        /// the picked point along the master direction, the wall's middle point is projected onto
        /// it, and PickVector is given the wall orientation and the vector from the middle to that
        /// projection. On any failure it falls back to the wall orientation.
        /// </summary>
        private XYZ PickSide(Wall wall)
        {
            XYZ pickedSide;
            try
            {
                Line pickedLine = LineUtils.NewLineUnbound(_pickedDimensionPoint, _masterLine.Direction);
                XYZ middlePoint = LocationUtils.GelLocationMiddlePoint(wall);
                XYZ projectedMiddlePoint = ProjectionUtils.GetPointProjected(pickedLine, middlePoint);
                pickedSide = VectorUtils.PickVector(wall.Orientation, VectorUtils.GetVector(middlePoint, projectedMiddlePoint));
            }
            catch
            {
                pickedSide = wall.Orientation; //default
            }

            return pickedSide;
        }

        /// <summary>
        /// Gives the line's direction pointing toward the junction point. For a line from (0,0,0)
        /// to (10,0,0) and a point at (1,0,0), the point is nearer end 0, so the result is
        /// (-1,0,0). A point nearer end 1, or exactly midway, returns the unchanged direction.
        /// </summary>
        private XYZ GetDirectionToConnection(Line wallLine, XYZ pointInConnection)
        {
            if (pointInConnection.DistanceTo(wallLine.GetEndPoint(0)) < pointInConnection.DistanceTo(wallLine.GetEndPoint(1)))
            {
                return wallLine.Direction.Negate();
            }
            return wallLine.Direction;
        }

        /// <summary>
        /// Intersects the line with the wall's faces and sorts the hits along pickFaceVector. The
        /// last hit is taken, meaning the face furthest toward the junction. Returns null when
        /// there is no intersection or the intersection fails.
        /// </summary>
        private FaceAndTransfom GetOwnFaceInConnection(Wall wall, Line intersectionLine, XYZ pickFaceVector)
        {
            FaceAndTransfom resultFaceAndTransform = null;

            try
            {
                var intersectionPointsWithFace = intersectionLine.FindIntersectionsWithFaces(wall);
                intersectionPointsWithFace = intersectionPointsWithFace.OrderBy(x => x.Item1, new BrinoNo.Geometry.Comparers.XYZ_ByDirectionComparer(pickFaceVector)).ToList();
                var myIntersectionFaceAndTransform = intersectionPointsWithFace.LastOrDefault();

                if (myIntersectionFaceAndTransform != null)
                {
                    resultFaceAndTransform = myIntersectionFaceAndTransform.Item2;
                }
            }
            catch { }
            return resultFaceAndTransform;
        }


        /// <summary>
        /// Keeps only the face's edges that run vertically in either Z direction, and sorts them
        /// along the given direction. A null face or an error yields an empty list.
        /// </summary>
        private List<EdgeAndTransfom> GetMostDistantVerticalEdges(FaceAndTransfom face, XYZ direction)
        {
            List<EdgeAndTransfom> edgeList = new List<EdgeAndTransfom>();
            try
            {
                if (face != null)
                {
                    edgeList = face.Face.GetEdges().Select(e => new EdgeAndTransfom(e, face.T)).Where(x => VectorUtils.IsVectorsEqualAnySide(x.GetCurveInModelCoordinates().GetVectorOfCurve(), XYZ.BasisZ)).ToList();
                    edgeList.Sort(new BrinoNo.Geometry.Comparers.EdgeAndTransfomByTripleDirectionComparer(direction, XYZ.BasisZ, XYZ.BasisZ));

                    // With more than two edges, only the first and last are kept. For example,
                    // with 5 edges, RemoveRange(1, 3) leaves the original indices 0 and 4. Lists
                    // of one or two edges are returned unchanged.
                    if (edgeList.Count > 2)
                    {
                        edgeList.RemoveRange(1, edgeList.Count - 2);
                    }
                }
            }
            catch { }
            return edgeList;
        }
    }
}
