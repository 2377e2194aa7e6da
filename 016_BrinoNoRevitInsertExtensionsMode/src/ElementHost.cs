/*
 * Wraps one Revit element as a host and derives its geometry: three dimension lines (length, width
 * and height) built from the element's face-edge points, a center, six bounding planes, face
 * lookups along lines and reference directions for a given face. Construct must run once before
 * any other member is used. It stores the element, reads the facing orientation, builds the
 * dimension lines and then the real-length line, because each step reads what the one before it
 * set. Queries for nearby elements are cached per category for the life of the object. The static
 * GetObjectHost picks the concrete subclass from the element's type, category and location kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using BrinoNo.CollectionExtensions;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.ElementUtils.PartUtilities;
using BrinoNo.Geometry;
using BrinoNo.MepUtils;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.Utils.SmartAssemblySpecific;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLigItem;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLogItem;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using BrinoNo.Revit.InsertExtensions.Common.ExtensionMethods;
using BrinoNo.Revit.InsertExtensions.Insertion.Validators;
using BrinoNo.Revit.InsertExtensions.Intersections.Validators;
using BrinoNo.Revit.InsertExtensions.Model.Hosts;
using BrinoNo.Revit.Extentions.GravityPoint;
using BrinoNo.Utilities;
using BrinoNo.WorkshopDrawings.Model;
using Line = Autodesk.Revit.DB.Line;
using Transform = Autodesk.Revit.DB.Transform;
using Location = BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;
using BrinoNo.Revit.UnitUtilities;

namespace BrinoNo.Revit.InsertExtensions.Model.Base
{
    public abstract class ElementHost : ElementHostBase
    {
        protected Element _element;
        protected Line _realLengthLocationLine;
        /// <summary>
        /// Facing orientation, read once in Construct. SetDimensionLines and
        /// ReverseDimensionLinesIfNeeded read it, so it must be set before the dimension lines are
        /// built.
        /// </summary>
        protected XYZ fr;
        protected Line _originalLocationLine;
        private bool _canBeCut;
        /// <summary>
        /// Passed to the main constructor. It is read there only to be stored.
        /// </summary>
        protected bool TopByProject;

        private FamilySymbol _familySymbol;

        /// <summary>
        /// Cache of GetAroundCurveElements results, keyed by the integer value of the queried
        /// category. It is filled on first use and never cleared.
        /// </summary>
        private Dictionary<int, List<ElementId>> _aroundCurveElements;
        /// <summary>
        /// Cache of GetAroundElements results, keyed by category only. The search distance is not
        /// part of the key.
        /// </summary>
        private Dictionary<int, List<ElementId>> _aroundElements;
        private Dictionary<Location, Plane> _sidePlanes;
        public abstract XYZ GetFacingOrientation();
        public abstract Line GetLocationLine();

        /// <summary>
        /// Faces whose edge points define the dimension lines. Subclasses can narrow or replace
        /// them.
        /// </summary>
        protected virtual List<Face> DimensionFaces => _element.GetFacesAll();

        /// <summary>
        /// Local frame of the element. GetReferenceDirection applies its inverse before computing
        /// directions, and with the identity default that step changes nothing.
        /// </summary>
        protected virtual Transform _transform => Transform.Identity;

        /// <summary>
        /// Does not call Construct, so _element, fr, the dimension lines and the caches stay unset.
        /// A subclass using this overload must call Construct itself before any member that reads
        /// them.
        /// </summary>
        public ElementHost(Element element, bool conctructorWithNoConstructCalled) : base(element.Document)
        {
        }

        public ElementHost(Element element, bool topByProject = false, bool constructorOverloadFix = false) : base(
            element
                .Document)
        {
            TopByProject = topByProject;

            // Builds all derived state immediately, so any virtual override that Construct reaches
            // runs before the subclass constructor body.
            Construct(element);

        }
        /// <summary>
        /// Order matters here. Initialize sets _element, which GetFacingOrientation and the
        /// geometry calls read. SetDimensionLines needs fr. GetRealLengthLocationLine needs the
        /// dimension lines. The null check only guards callers that reach Construct directly.
        /// </summary>
        protected void Construct(Element element)
        {
            if (element == null)
            {
                throw new Exception("Host element cannot be null.");
            }
            Initialize(element);
            fr = GetFacingOrientation();

            SetDimensionLines();
            _aroundCurveElements = new Dictionary<int, List<ElementId>>();
            _aroundElements = new Dictionary<int, List<ElementId>>();
            // Computed once here. CanBeCut returns this stored value unless a subclass overrides
            // it.
            _canBeCut = InstanceVoidCutUtils.CanBeCutWithVoid(_element);

            // Without measures no real-length line is built, and RealLengthLocationLine stays
            // null.
            if (HasMeasures)
            {
                _realLengthLocationLine = GetRealLengthLocationLine();
            }
        }

        #region Properties
        public Element Element
        {
            get => _element;
            protected set => _element = value;
        }

        public Line RealLengthLocationLine => _realLengthLocationLine;

        /// <summary>
        /// Computed lazily on first read and then reused for the life of the object.
        /// </summary>
        public Line OriginalLocationLine
        {
            get
            {
                if (_originalLocationLine == null)
                {
                    _originalLocationLine = GetOriginalLocationLine();
                }
                return _originalLocationLine;
            }
        }

        /// <summary>
        /// These three sizes are the approximate lengths of the dimension lines after
        /// SetDimensionLines has trimmed them to the geometry.
        /// </summary>
        public double Height => _heightCurve.ApproximateLength;

        public double Width => _widthCurve.ApproximateLength;

        public double Length => _lengthCurve.ApproximateLength;

        public XYZ FacingDirection { get => fr; private set => fr = value; }

        /// <summary>
        /// The base returns the facing direction unchanged. Subclasses can override it, which
        /// changes how ReverseDimensionLinesIfNeeded orients the height line.
        /// </summary>
        public virtual XYZ FacingToLeft => fr;

        public virtual bool IsFacesInsideHost => false;

        public virtual bool IsFacingFlipped()
        {
            return false;
        }
        public virtual bool IsHandFlipped()
        {
            return false;
        }
        public virtual bool CanBeCut => _canBeCut;

        public override List<FaceAndTransfom> AllFaces => _element.GetFacesAndTransformAll(true).ToList();

        /// <summary>
        /// Assumes the element has a category; Element.Category is dereferenced without a null
        /// check.
        /// </summary>
        public override BuiltInCategory Category => (BuiltInCategory)Element.Category.Id.IntegerValue;

        #endregion

        /// <summary>
        /// Among faces that the line overlaps or lies in, prefers one whose normal is parallel to
        /// faceSearchingDirection. If none is, it falls back to the first such face, and it returns
        /// null when the line touches no face.
        /// </summary>
        public FaceAndTransfom GetFaceOnLine(Line line, XYZ faceSearchingDirection)
        {
            var allFaces = GetFacesOnLine(line);
            var face = allFaces.FirstOrDefault(f => f.GetNormal().AreParallel(faceSearchingDirection));
            return face ?? (allFaces.Count > 0 ? allFaces.First() : null);
        }

        /// <summary>
        /// Requires a LocationCurve whose curve is a Line; otherwise an `as` cast yields null and
        /// the member access throws. Point-based hosts override this.
        /// </summary>
        public virtual XYZ GetLocationLineDirection() => ((Element.Location as LocationCurve).Curve as Line).Direction;

        /// <summary>
        /// Finds other instances of the same category whose bounds meet this element's bounding
        /// box, taken in model coordinates because no view is passed. The element itself and type
        /// elements are left out.
        /// </summary>
        public override List<Element> GetElementsInBoundingBox()
        {
            BoundingBoxXYZ bb = _element.get_BoundingBox(null);
            Outline outline = BoundingBoxUtils.GetOutline(_element.Document, bb.Min, bb.Max);
            var filter = new BoundingBoxIntersectsFilter(outline);
            var collector = new FilteredElementCollector(_element.Document);
            var excludedElementIds = new List<ElementId>() { _element.Id };

            List<Element> elements = collector
                .WherePasses(filter)
                .Excluding(excludedElementIds)
                .OfCategory((BuiltInCategory)_element.Category.Id.IntegerValue)
                .WhereElementIsNotElementType()
                .ToList();

            return elements;
        }

        /// <summary>
        /// The first call for a category runs the query and stores the list, even when it is empty.
        /// Later calls return that stored list, so changes to the model after the first call are
        /// not seen.
        /// </summary>
        public IEnumerable<ElementId> GetAroundCurveElements(BuiltInCategory category)
        {
            if (_aroundCurveElements.ContainsKey((int)category))
            {
                return _aroundCurveElements[(int)category];
            }

            Element element = Element;
            Line lengthLine = LengthCurve;

            Outline outline = _element.get_BoundingBox(null).GetOutline();

            // Enlarges the element's outline by a factor of 1.5, so curve-driven elements near but
            // not touching the element are also found.
            outline.Scale(1.5);

            List<ElementId> excludedElementIds = new List<ElementId>() { element.Id };
            FilteredElementCollector collector = new FilteredElementCollector(element.Document);

            ElementId bic = new ElementId(category);

            var elements = collector
                .WherePasses(new BoundingBoxIntersectsFilter(outline))
                .WhereElementIsNotElementType()
                .OfCategoryId(bic)
                .Excluding(excludedElementIds)
                .WhereElementIsCurveDriven()
                .Where(e => e.IsValidObject)
                .Select(e => e.Id)
                .ToList();

            _aroundCurveElements.Add((int)category, elements);
            return elements;
        }

        /// <summary>
        /// Same caching as GetAroundCurveElements. Because the key is the category alone, a second
        /// call with a different maxSearchDistance returns the list found with the first distance.
        /// </summary>
        public IEnumerable<ElementId> GetAroundElements(BuiltInCategory category, double maxSearchDistance)
        {
            if (_aroundElements.ContainsKey((int)category))
            {
                return _aroundElements[(int)category];
            }
            Element element = Element;
            Line lengthLine = LengthCurve;


            Outline outline = _element.get_BoundingBox(null).GetOutline();

            List<ElementId> excludedElementIds = new List<ElementId>() { element.Id };
            FilteredElementCollector collector = new FilteredElementCollector(element.Document);

            ElementId bic = new ElementId(category);

            var elements = collector
                .WherePasses(new BoundingBoxIntersectsFilter(outline, maxSearchDistance))
                .WhereElementIsNotElementType()
                .OfCategoryId(bic)
                .Excluding(excludedElementIds)
                .Where(e => e.IsValidObject)
                .Where(e => !IsPartAndIsSplit(e))
                .Select(e => e.Id)
                .ToList();

            _aroundElements.Add((int)category, elements);
            return elements;
        }

        /// <summary>
        /// True only for a Part that PartUtilities reports as split. Any non-part element gives
        /// false.
        /// </summary>
        public static bool IsPartAndIsSplit(Element e)
        {
            if (e is Part)
            {
                return PartUtilities.IsPartSplitted(e as Part);
            }
            return false;
        }
        /// <summary>
        /// Maps a direction to the face it points at, testing ±width, ±length and ±height in that
        /// order and returning the first match. For example, a direction equal to the reversed
        /// length direction gives LeftFace. Matching uses IsAlmostEqualTo, so oblique or non-unit
        /// directions give null. Only length and height can be replaced by arguments; width always
        /// comes from WidthCurve.
        /// </summary>
        public Location? GetLocationSearch(XYZ direction, Line lengthCurve = null, Line heightCurve = null)
        {
            if (lengthCurve == null)
            {
                lengthCurve = LengthCurve;
            }

            if (heightCurve == null)
            {
                heightCurve = HeightCurve;
            }

            if (direction.IsAlmostEqualTo(WidthCurve.Direction))
            {
                return Location.DownFace;
            }

            if (direction.IsAlmostEqualTo(-WidthCurve.Direction))
            {
                return Location.UpFace;
            }

            if (direction.IsAlmostEqualTo(lengthCurve.Direction))
            {
                return Location.RightFace;
            }

            if (direction.IsAlmostEqualTo(-lengthCurve.Direction))
            {
                return Location.LeftFace;
            }

            if (direction.IsAlmostEqualTo(heightCurve.Direction))
            {
                return Location.FacingFace;
            }

            if (direction.IsAlmostEqualTo(-heightCurve.Direction))
            {
                return Location.FacingBackFace;
            }

            return null;
        }
        /// <summary>
        /// Regenerates the document first so the calculation sees current geometry. Any exception
        /// makes the method return null.
        /// </summary>
        public override XYZ GetGravityPoint()
        {
            try
            {

                DocumentRefreshUtils.RegenerateDocument(_element.Document);
                var gravityPointManager = new GravityPointManager();
                var errors = new List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>>();

                var point =
                    gravityPointManager
                        .CalculateGravityPoint(_element.Document, DetailSettings.SmartDetailsTransaction,
                            true, _element, ref errors, SmartAssemblyUtils.IsElementAllowedForGravityPointCalculation)?.Point;

                // A failed calculation that reports errors publishes them through the static
                // LastGravityPointErrors and adds a log entry. Every other outcome, including a
                // null point with no errors, resets that static list to empty, so it only ever
                // holds the errors of the latest call.
                if (point == null && errors.Count > 0)
                {
                    SmartDetailsErrorManager.LastGravityPointErrors = errors;
                    try
                    {
                        // Logging failures are swallowed so that they cannot hide the result.
                        SmartDetailsErrorLoger.LogItems.Add(new SmartDetailsErrorLogItem(_element,
                            "Gravity Point Caculation Failed", SDReportItemType.Error, "xxx", null));
                    }
                    catch
                    {
                    }
                }
                else
                {
                    SmartDetailsErrorManager.LastGravityPointErrors =
                        new List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent,
                            GravityPointManager.GravityPointErroLogItemTextData>>();
                }

                return point;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Intersects the line with all faces of the element and returns the face hit farthest from
        /// the line's start, with that hit point in intersectionPoint.
        /// </summary>
        public override FaceAndTransfom GetFarestFace(Line searchingLine, out XYZ intersectionPoint)
        {
            Options opt = new Options
            {
                ComputeReferences = true
            };

            List<Tuple<XYZ, FaceAndTransfom>> iPoints = searchingLine.FindIntersectionsWithFaces(_element, opt);

            XYZ farestPoint = GetFarestPoint(searchingLine.GetEndPoint(0), iPoints.Select(x => x.Item1));
            intersectionPoint = farestPoint;

            // Several faces can share the farthest point, for example at an edge. In that case the
            // face whose normal is parallel to the line, facing either way, is preferred.
            if (intersectionPoint != null && iPoints.Count > 1)
            {
                var intersectionsOnFarestPoint = iPoints.FindAll(x => x.Item1.IsTwoPointsEqual(farestPoint));
                if (intersectionsOnFarestPoint.Count > 1)
                {
                    for (int i = 0; i < iPoints.Count; i++)
                    {
                        if (iPoints[i].Item1.IsTwoPointsEqual(farestPoint))
                        {
                            if (iPoints[i].Item2.GetNormal()
                                .IsVectorsEqualAnySide(searchingLine.Direction))
                            {
                                return iPoints[i].Item2;
                            }
                        }

                    }
                }
            }

            // Otherwise the first face recorded at the farthest point is returned, or null when
            // nothing matched.
            var indexOfFarestIntersection = iPoints.FindIndex(x => x.Item1.IsTwoPointsEqual(farestPoint));
            return indexOfFarestIntersection < 0 ? null : iPoints.ElementAt(indexOfFarestIntersection).Item2;
        }

        /// <summary>
        /// The base allows every insertion through an EmptyValidator. Subclasses supply stricter
        /// rules.
        /// </summary>
        public virtual IInsertionValidator GetInsertionValidator(SDRule rule)
        {
            return new EmptyValidator();
        }

        /// <summary>
        /// The checks run in order and the first match wins, so specific kinds must stay ahead of
        /// the general FamilyInstance cases. For example, a point-located FamilyInstance of a
        /// category not tested earlier reaches PointBasedHost, and only a later non-point instance
        /// reaches FamilyInstanceHost. Elements that match nothing return null.
        /// </summary>
        public static ElementHost GetObjectHost(Element element, bool topByProject = false)
        {
            // catId is null for an element without a category, and every category comparison below
            // is then false.
            var catId = element.Category?.Id.IntegerValue;

            if (catId == -2000014)
            {
                return new WindowHost((FamilyInstance)element);
            }

            if (element is Part)
            {
                return new PartHost(element as Part);
            }

            if (element is Panel)
            {
                return new CurtainPanelHost(element as Panel);
            }

            if (element is MEPCurve)
            {
                return new MepHost(element as MEPCurve);
            }

            if (SmartDetailSupportedCategories.IfFabricationParts(element.GetBuiltinCategoryOfElement()))
            {
                return new FabricationMepHost(element as FabricationPart);
            }

            if (element is Wall)
            {
                return new WallHost(element as Wall);
            }

            if (element is Floor)
            {
                return new FloorHost(element as Floor);
            }

            if (element is RoofBase)
            {
                return new RoofHost(element as RoofBase);
            }

            if (element is WallFoundation)
            {
                return new WallFoundationHost(element as WallFoundation);
            }

            if (catId == -2001300 && (element.Location is LocationPoint) && element is FamilyInstance)
            {
                return new PointBasedFamilyInstanceHeightBasisZ(element as FamilyInstance);
            }

            if (IsStrColumnHostSmartDetails(element))
            {
                return new StrColumnHost(element as FamilyInstance);
            }

            // The same category gives a StructuralFramingHost when curve-located and a
            // FamilyInstanceHost when point-located. topByProject is passed on only in the
            // curve-located case.
            if (catId == -2001320 && element.Location is LocationCurve)
            {
                return new StructuralFramingHost((FamilyInstance)element, topByProject);
            }

            if (catId == -2001320 && element.Location is LocationPoint)
            {
                return new FamilyInstanceHost((FamilyInstance)element, false);
            }
            if (catId == -2000151 && element is FamilyInstance)
            {
                return new GenericModelHost(element as FamilyInstance);
            }

            if ((element.Location is LocationPoint) && element is FamilyInstance)
            {
                return new PointBasedHost(element as FamilyInstance);
            }

            if (element is FamilyInstance)
            {
                return new FamilyInstanceHost(element as FamilyInstance, false);
            }

            return null;
        }

        /// <summary>
        /// Any exception while reading the category or location is treated as not matching.
        /// </summary>
        public static bool IsStrColumnHostSmartDetails(Element element)
        {
            bool isStr;
            try
            {
                var catId = element.Category?.Id.IntegerValue;
                isStr = catId == -2001330 && element.Location is LocationPoint && element is FamilyInstance;
            }
            catch
            {
                isStr = false;
            }

            return isStr;
        }

        /// <summary>
        /// Subclasses override this to keep a typed copy of the element as well. It runs before
        /// anything else in Construct reads the element.
        /// </summary>
        protected virtual void Initialize(Element element)
        {
            _element = element;
        }

        /// <summary>
        /// With topByProject, the direction comes from project-based searching directions.
        /// Otherwise the face direction and the length and height lines are first mapped into the
        /// element's local frame by the inverse of _transform, and the result is returned in that
        /// same frame without being mapped back.
        /// </summary>
        public XYZ GetReferenceDirection(XYZ faceSearchingDirection, Location location,
            IPlaceOnHostSideValidator placeOnHostSideValidator, bool topByProject)
        {
            if (topByProject)
            {
                // Stays zero when the location is not one of the listed cases or when the project
                // vector found is zero.
                var referenceDirection = XYZ.Zero;
                switch (location)
                {
                    case Location.DownFace:
                    case Location.UpFace:
                    case Location.LeftFace:
                    case Location.RightFace:
                    case Location.UpLeft:
                    case Location.DownRight:
                        // For side locations, the reference is the project facing vector crossed
                        // with the face direction, then negated.
                        var vector = GetSearchingDirectionsByProject(Location.FacingFace).FirstOrDefault();
                        if (!vector.IsVectorsEqual(XYZ.Zero))
                        {
                            referenceDirection =
                                vector
                                    .CrossProduct(faceSearchingDirection)
                                    .Negate()
                                    .Normalize();
                        }

                        break;
                    case Location.FacingFace:
                    case Location.FacingBackFace:
                    case Location.UpRight:
                        // For facing locations, the project down vector is used instead, without
                        // negation.
                        var searchingDirection = GetSearchingDirectionsByProject(Location.DownFace).FirstOrDefault();
                        if (!searchingDirection.IsVectorsEqual(XYZ.Zero))
                        {
                            referenceDirection = searchingDirection.CrossProduct(faceSearchingDirection).Normalize();
                        }
                        break;
                }

                return referenceDirection;
            }
            else
            {
                var transform = _transform.Inverse;
                var faceSearchingDirectionNormal = transform.OfVector(faceSearchingDirection);
                var lengthCurve = transform.OfLine(_lengthCurve);
                var heightCurve = transform.OfLine(_heightCurve);
                var referenceDirection =
                    GetReferenceDirection(faceSearchingDirectionNormal, lengthCurve, heightCurve, location,
                        placeOnHostSideValidator, topByProject);
                return referenceDirection;
            }
        }


        /// <summary>
        /// Hook for subclasses. The base forwards to the shared element-level rule below.
        /// </summary>
        protected virtual XYZ GetReferenceDirection(XYZ faceSearchingDirection, Line lengthCurve, Line heightCurve, Location location, IPlaceOnHostSideValidator placeOnHostSideValidator, bool topByProject)
        {
            return GetReferenceDirectionElementHostLevel(faceSearchingDirection, lengthCurve, heightCurve, location,
                placeOnHostSideValidator, topByProject);
        }
        /// <summary>
        /// The location is re-derived from the face direction when possible. The passed location is
        /// only a fallback for directions that match no axis.
        /// </summary>
        protected XYZ GetReferenceDirectionElementHostLevel(XYZ faceSearchingDirection, Line lengthCurve, Line heightCurve, Location location, IPlaceOnHostSideValidator placeOnHostSideValidator, bool topByProject)
        {
            var referenceDirection = new XYZ();
            var midleLocation = GetLocationSearch(faceSearchingDirection, lengthCurve, heightCurve);

            midleLocation ??= location;

            switch (midleLocation)
            {
                case Location.DownFace:
                case Location.UpFace:
                case Location.LeftFace:
                case Location.RightFace:
                case Location.UpLeft:
                case Location.DownRight:
                    // For side faces, the reference lies in the face plane: height direction
                    // crossed with the face direction.
                    referenceDirection = heightCurve.Direction.CrossProduct(faceSearchingDirection).Normalize();
                    break;
                case Location.FacingFace:
                case Location.FacingBackFace:
                case Location.UpRight:
                    // For facing faces, the first candidate is the element normal (length ×
                    // height) crossed with the face direction. When that is zero because the face
                    // direction is parallel to the normal, it falls back to −(height × face), then
                    // to −(length × face). Example: length (1,0,0), height (0,0,1) gives normal
                    // (0,−1,0); a face direction of (0,−1,0) makes the first cross zero, and
                    // −((0,0,1) × (0,−1,0)) gives (−1,0,0).
                    var tempCrossDirection = lengthCurve.Direction.CrossProduct(heightCurve.Direction).Normalize();
                    referenceDirection = tempCrossDirection.CrossProduct(faceSearchingDirection).Normalize();
                    if (referenceDirection.IsVectorsEqual(XYZ.Zero))
                    {
                        referenceDirection = heightCurve.Direction.CrossProduct(faceSearchingDirection).Negate()
                            .Normalize();
                        if (referenceDirection.IsVectorsEqual(XYZ.Zero))
                        {
                            referenceDirection = lengthCurve.Direction.CrossProduct(faceSearchingDirection).Negate()
                                .Normalize();
                        }
                    }

                    break;
            }

            return referenceDirection;
        }

        protected virtual void SetDimensionLines()
        {
            SetDimensionLinesElementHostLevel();
        }
        /// <summary>
        /// Three planes through the origin have normals along the facing direction, the
        /// location-line direction and their cross product. Each dimension line is built from the
        /// two planes that share the direction it is later aligned with: length along the location
        /// direction, height along the cross product and width along the facing direction.
        /// </summary>
        protected void SetDimensionLinesElementHostLevel()
        {
            XYZ locationLineDirection = GetLocationLineDirection();

            XYZ origin = new XYZ();

            Plane planeFacing = PlaneUtils.NewPlane(fr, origin);
            Plane planeLocLine = PlaneUtils.NewPlane(locationLineDirection, origin);
            Plane planeCrossProduct = PlaneUtils.NewPlane(locationLineDirection.CrossProduct(fr), origin);

            HashSet<XYZ> allPointsInGeometry = GetAllPointsInGeometry();

            _lengthCurve = GetDimensionLine(planeFacing, planeCrossProduct, allPointsInGeometry);
            _heightCurve = GetDimensionLine(planeLocLine, planeFacing, allPointsInGeometry);
            _widthCurve = GetDimensionLine(planeCrossProduct, planeLocLine, allPointsInGeometry);
            // Only hosts with measures get a center, lines moved through it and consistent
            // directions. The others keep the lines exactly as GetDimensionLine built them.
            if (HasMeasures)
            {
                Center = GetCenterPoint(_lengthCurve, _widthCurve, _heightCurve, origin);
                MoveDimensionLinesToPoint(Center);
                ReverseDimensionLinesIfNeeded(locationLineDirection);
            }
        }

        /// <summary>
        /// Collects edge points of DimensionFaces and removes near-duplicate points with the shared
        /// point comparer before the dimension lines are fitted.
        /// </summary>
        protected virtual HashSet<XYZ>  GetAllPointsInGeometry()
        {
            return DimensionFaces.GetPointsOfFaceEadges().ToHashSetExt(_pointEqualityComparer);
        }

        protected double GetHeightParameterValue()
        {
            var heightValue = _element.GetH();
            // An exact zero from the height reading falls back to the Thickness parameter, read
            // from the instance or its type.
            if (heightValue == 0)
            {
                heightValue = ParameterUtilsAc.GetParameterValueInstaceOrTypeDoubleNotNulable(_element, "Thickness");
            }

            return heightValue;
        }

        protected double GetWidthParameterValue()
        {
            var widthValue = _element.GetB();
            return widthValue;
        }

        /// <summary>
        /// Flips each dimension line so that length points along the location line, width along fr,
        /// and height along the location direction crossed with FacingToLeft. Lines that already
        /// match are left unchanged.
        /// </summary>
        private void ReverseDimensionLinesIfNeeded(XYZ locationLineDirection)
        {
            XYZ crossVector = locationLineDirection.CrossProduct(FacingToLeft);

            if (!locationLineDirection.IsAlmostEqualTo(_lengthCurve.Direction))
            {
                _lengthCurve = LineUtils.ReverseLine(_lengthCurve);
            }

            if (!fr.IsAlmostEqualTo(_widthCurve.Direction))
            {
                _widthCurve = LineUtils.ReverseLine(_widthCurve);
            }

            if (!crossVector.IsAlmostEqualTo(_heightCurve.Direction))
            {
                _heightCurve = LineUtils.ReverseLine(_heightCurve);
            }
        }

        /// <summary>
        /// Projects the length line onto a plane through the location line's midpoint normal to the
        /// height direction, then onto a plane through the same point normal to the facing
        /// orientation. This keeps the geometric length but moves the line onto the location line's
        /// center.
        /// </summary>
        private Line GetRealLengthLocationLine()
        {
            Line line = GetLocationLine();

            XYZ center = line.GetCenter();

            Plane heighPlane = PlaneUtils.NewPlane(_heightCurve.Direction, center);
            Plane facingPlane = PlaneUtils.NewPlane(GetFacingOrientation(), center);

            Line projLen = ProjectionUtils.LineProjectationOnPlane(heighPlane, _lengthCurve);
            projLen = ProjectionUtils.LineProjectationOnPlane(facingPlane, projLen);
            return projLen;
        }

        /// <summary>
        /// Elements without a LocationCurve fall back to the length dimension line. The cast to
        /// Line throws if the location curve is not a straight line.
        /// </summary>
        private Line GetOriginalLocationLine()
        {
            LocationCurve locationCurve = _element.Location as LocationCurve;
            if (locationCurve == null)
            {
                return LengthCurve;
            }

            return (Line)locationCurve.Curve;
        }

        private List<FaceAndTransfom> GetFacesOnLine(Line line)
        {
            List<FaceAndTransfom> allFaces = _element.GetFacesAndTransformAll(true);
            List<FaceAndTransfom> faces = new List<FaceAndTransfom>();
            foreach (var faceTransform in allFaces)
            {
                SetComparisonResult intersection =
                    faceTransform.Intersect(line);

                // Faces that the line crosses (Overlap) or lies fully in (Subset) count; faces it
                // misses are dropped.
                if (intersection == SetComparisonResult.Overlap || intersection == SetComparisonResult.Subset)
                {
                    faces.Add(faceTransform);
                }
            }
            return faces;
        }

        /// <summary>
        /// Each plane starts at one end of a dimension line. Each of the six directions used always
        /// adds exactly one plane in GetElementPlane, so First never meets an empty list.
        /// </summary>
        public SixBoundingPlanes GetBoundingPlanes()
        {
            XYZ widthDirection;
            XYZ topLeftDirection = GetTopLeftDirectionConnectionLogic(out widthDirection);

            Plane frontPlane = GetElementPlane(ConnectionDirection.Left, HeightCurve.GetEndPoint(1)).First();
            Plane backPlane = GetElementPlane(ConnectionDirection.Right, HeightCurve.GetEndPoint(0)).First();
            Plane leftPlane = GetElementPlane(ConnectionDirection.Up, WidthCurve.GetEndPoint(0)).First();
            Plane rightPlane = GetElementPlane(ConnectionDirection.Down, WidthCurve.GetEndPoint(1)).First();
            Plane topPlane = GetElementPlane(ConnectionDirection.Top, LengthCurve.GetEndPoint(0)).First();
            Plane bottomPlane = GetElementPlane(ConnectionDirection.Bottom, LengthCurve.GetEndPoint(1)).First();

            // If the top-left direction does not point along the height line, front and back swap
            // the height-line ends they use.
            if (!topLeftDirection.IsVectorPointingToSide(HeightCurve.Direction, 0))
            {
                frontPlane = GetElementPlane(ConnectionDirection.Left, HeightCurve.GetEndPoint(0)).First();
                backPlane = GetElementPlane(ConnectionDirection.Right, HeightCurve.GetEndPoint(1)).First();
            }

            // Left and right swap ends when the connection width direction points along the width
            // line.
            if (widthDirection.IsVectorPointingToSide(WidthCurve.Direction, 0))
            {
                leftPlane = GetElementPlane(ConnectionDirection.Up, WidthCurve.GetEndPoint(1)).First();
                rightPlane = GetElementPlane(ConnectionDirection.Down, WidthCurve.GetEndPoint(0)).First();
            }

            // Top and bottom swap ends when width × top-left does not point along the length line,
            // keeping the top plane on the side that direction indicates.
            if (!widthDirection.CrossProduct(topLeftDirection).IsVectorPointingToSide(LengthCurve.Direction, 0))
            {
                topPlane = GetElementPlane(ConnectionDirection.Top, LengthCurve.GetEndPoint(1)).First();
                bottomPlane = GetElementPlane(ConnectionDirection.Bottom, LengthCurve.GetEndPoint(0)).First();
            }

            return new SixBoundingPlanes(frontPlane, backPlane, leftPlane, rightPlane, topPlane, bottomPlane);
        }

        /// <summary>
        /// Public form that places the planes through the element center.
        /// </summary>
        public virtual List<Plane> GetElementPlane(ConnectionDirection connectionDirection)
        {
            XYZ origin = Center;
            return GetElementPlane(connectionDirection, origin);
        }
        /// <summary>
        /// Returns one plane for single-sided directions, two opposite planes for Horizontal,
        /// Vertical and TopBottom, and an empty list for every other direction. Top uses the
        /// reversed length direction as its normal and Bottom uses the length direction itself.
        /// </summary>
        protected List<Plane> GetElementPlane(ConnectionDirection connectionDirection, XYZ origin)
        {
            XYZ widthDirection;
            XYZ topLeftDirection = GetTopLeftDirectionConnectionLogic(out widthDirection);

            var planes = new List<Plane>();
            switch (connectionDirection)
            {
                case ConnectionDirection.Up:
                case ConnectionDirection.MiddleUp:
                case ConnectionDirection.LineOnRightMiddleUpPointOnLeft:
                    planes.Add(PlaneUtils.NewPlane(widthDirection, origin));
                    break;
                case ConnectionDirection.Down:
                    planes.Add(PlaneUtils.NewPlane(-widthDirection, origin));
                    break;
                case ConnectionDirection.Left:
                    planes.Add(PlaneUtils.NewPlane(topLeftDirection, origin));
                    break;
                case ConnectionDirection.Right:
                    planes.Add(PlaneUtils.NewPlane(-topLeftDirection, origin));
                    break;
                case ConnectionDirection.Horizontal:
                    planes.Add(PlaneUtils.NewPlane(topLeftDirection, origin));
                    planes.Add(PlaneUtils.NewPlane(-topLeftDirection, origin));
                    break;
                case ConnectionDirection.Vertical:
                    planes.Add(PlaneUtils.NewPlane(widthDirection, origin));
                    planes.Add(PlaneUtils.NewPlane(-widthDirection, origin));
                    break;
                case ConnectionDirection.Top:
                    planes.Add(PlaneUtils.NewPlane(-LengthCurve.Direction, origin));
                    break;
                case ConnectionDirection.Bottom:
                    planes.Add(PlaneUtils.NewPlane(LengthCurve.Direction, origin));
                    break;
                case ConnectionDirection.TopBottom:
                    planes.Add(PlaneUtils.NewPlane(LengthCurve.Direction, origin));
                    planes.Add(PlaneUtils.NewPlane(-LengthCurve.Direction, origin));
                    break;
                case ConnectionDirection.MiddleDown:
                case ConnectionDirection.MiddleLeft:
                case ConnectionDirection.MiddleRight:
                case ConnectionDirection.All4:
                case ConnectionDirection.LineOnRight:
                case ConnectionDirection.None:
                case ConnectionDirection.LineOnRightPointOnLeft:
                case ConnectionDirection.PointOnUpCenter:
                case ConnectionDirection.LineOnRightMiddleDownPointOnLeft:
                default:
                    break;
            }

            return planes;
        }
        public virtual Outline GetOutline()
        {
            return BoundingBoxUtils.GetOutline(Element);
        }

        /// <summary>
        /// The base host contributes only its own element id, in a new list each call that callers
        /// may change.
        /// </summary>
        public virtual List<ElementId> GetHostId()
        {
            var ids = new List<ElementId>();
            ids.Add(Element.Id);
            return ids;
        }
    }
}
