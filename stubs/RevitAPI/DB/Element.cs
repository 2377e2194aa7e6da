// Stand-in for Revit's Autodesk.Revit.DB.Element: an element of a Document with its id, category, type and parameters.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Element : IDisposable
    {
        private readonly List<Parameter> _parameters = new List<Parameter>();
        private string _name = string.Empty;
        private ElementId _categoryId = ElementId.InvalidElementId;
        private ElementId _typeId = ElementId.InvalidElementId;
        private bool _pinned;

        internal Element() { }

        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;

        public string UniqueId { get; internal set; } = string.Empty;

        public Document Document { get; internal set; }

        public bool IsValidObject => Document != null && Document.ContainsElement(this);

        public virtual string Name
        {
            get => _name;
            // Any element's name can be set here, whereas Revit refuses to rename elements whose
            // name is not editable.
            set
            {
                Document?.CheckModifiable();
                string old = _name;
                _name = value ?? string.Empty;
                Document?.RecordUndo(() => _name = old, this);
            }
        }

        public Category Category => _categoryId == ElementId.InvalidElementId || Document == null
            ? null
            : Document.Settings.Categories.FindById(_categoryId);

        public ElementId OwnerViewId { get; internal set; } = ElementId.InvalidElementId;

        public bool ViewSpecific => OwnerViewId != ElementId.InvalidElementId;

        public ElementId LevelId { get; internal set; } = ElementId.InvalidElementId;

        public ElementId GroupId { get; internal set; } = ElementId.InvalidElementId;

        public ElementId AssemblyInstanceId { get; internal set; } = ElementId.InvalidElementId;

        /// <summary>
        /// Model elements (not types, not view-specific) have a phase created and demolished.
        /// </summary>
        public bool HasPhases() => !(this is ElementType) && !ViewSpecific && Category != null && Category.CategoryType == CategoryType.Model;

        private Location _location;

        public Location Location
        {
            get => _location;
            internal set
            {
                _location = value;
                if (value != null) value.Owner = this;
            }
        }

        public bool Pinned
        {
            get => _pinned;
            set
            {
                Document?.CheckModifiable();
                bool old = _pinned;
                _pinned = value;
                Document?.RecordUndo(() => _pinned = old, this);
            }
        }

        public ParameterSet Parameters => new ParameterSet(BoundParameters());

        private List<Parameter> BoundParameters()
        {
            Document?.ApplyParameterBindings(this);
            return _parameters;
        }

        internal IList<Parameter> GetOrderedParametersInternal() => _parameters;

        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            if (parameterId == BuiltInParameter.INVALID) return null;
            return _parameters.FirstOrDefault(p => p.Definition is InternalDefinition d && d.BuiltInParameter == parameterId)
                ?? IdentityParameter(parameterId) ?? BuiltInFallback(parameterId);
        }

        /// <summary>
        /// The built-in parameters a kind of element reads from its own state (a view's sheet
        /// number, a viewport's view name); null when it has none of that id.
        /// </summary>
        internal virtual Parameter BuiltInFallback(BuiltInParameter parameterId) => null;

        /// <summary>
        /// Refuses a value the element does not take, as Revit does (a sheet number in use).
        /// </summary>
        internal virtual void CheckParameterValue(Parameter parameter, object value) { }

        internal Parameter ReadOnlyParameter(BuiltInParameter parameterId, string name, StorageType storage, object value)
        {
            var parameter = new Parameter(this, new InternalDefinition(name, parameterId, null, null), storage, true);
            parameter.InitValue(value);
            return parameter;
        }

        /// <summary>
        /// The read-only parameters Revit keeps on every element from its own data: the type and
        /// family of an instance, the family and type names of a type.
        /// </summary>
        private Parameter IdentityParameter(BuiltInParameter parameterId)
        {
            ElementType type = this as ElementType;
            object value;
            StorageType storage = StorageType.String;
            switch (parameterId)
            {
                case BuiltInParameter.ELEM_TYPE_PARAM:
                    if (type != null || _typeId == ElementId.InvalidElementId) return null;
                    value = _typeId;
                    storage = StorageType.ElementId;
                    break;
                case BuiltInParameter.ELEM_FAMILY_PARAM:
                    Element familyType = type ?? Document?.GetElement(_typeId);
                    if (!(familyType is FamilySymbol symbol) || symbol.Family == null) return null;
                    value = symbol.Family.Id;
                    storage = StorageType.ElementId;
                    break;
                case BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM:
                    if (type == null) return null;
                    value = type.FamilyName;
                    break;
                case BuiltInParameter.SYMBOL_NAME_PARAM:
                case BuiltInParameter.ALL_MODEL_TYPE_NAME:
                    if (type == null) return null;
                    value = type.Name;
                    break;
                default:
                    return null;
            }
            return ReadOnlyParameter(parameterId, parameterId.ToString(), storage, value);
        }

        public Parameter get_Parameter(Guid guid) => BoundParameters().FirstOrDefault(p => p.IsShared && p.GUID == guid);

        public Parameter get_Parameter(Definition definition)
        {
            if (definition == null) return null;
            return BoundParameters().FirstOrDefault(p => ReferenceEquals(p.Definition, definition))
                ?? (definition is InternalDefinition d && d.BuiltInParameter != BuiltInParameter.INVALID ? get_Parameter(d.BuiltInParameter) : null)
                ?? (definition is ExternalDefinition e ? get_Parameter(e.GUID) : null);
        }

        public Parameter LookupParameter(string name) => BoundParameters().FirstOrDefault(p => p.Definition.Name == name);

        public IList<Parameter> GetParameters(string name) => BoundParameters().Where(p => p.Definition.Name == name).ToList();

        public IList<Parameter> GetOrderedParameters() => BoundParameters().ToList();

        public GeometryElement get_Geometry(Options options)
        {
            IList<GeometryObject> objects = BuildGeometry(options ?? new Options());
            return objects.Count == 0 ? null : new GeometryElement(objects);
        }

        public GeometryObject GetGeometryObjectFromReference(Reference reference)
        {
            if (reference == null || reference.ElementId != Id) return null;
            if (reference.GeometryObject != null) return reference.GeometryObject;
            return reference.PlaneNormal == null ? BuildGeometry(new Options()).FirstOrDefault() : null;
        }

        /// <summary>
        /// The view argument is ignored, so the box always encloses all built geometry. In Revit,
        /// passing a view gives that view's box for the element.
        /// </summary>
        public virtual BoundingBoxXYZ get_BoundingBox(View view)
        {
            List<XYZ> points = BuildGeometry(new Options()).SelectMany(GeometryPoints).ToList();
            if (points.Count == 0) return null;
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z))
            };
        }

        private readonly Dictionary<Guid, ExtensibleStorage.Entity> _entities = new Dictionary<Guid, ExtensibleStorage.Entity>();

        /// <summary>
        /// A copy of the data of the schema stored on the element; an invalid entity when none.
        /// </summary>
        public ExtensibleStorage.Entity GetEntity(ExtensibleStorage.Schema schema)
        {
            if (schema == null) throw new ArgumentNullException(nameof(schema));
            return _entities.TryGetValue(schema.GUID, out ExtensibleStorage.Entity entity)
                ? new ExtensibleStorage.Entity(entity)
                : new ExtensibleStorage.Entity();
        }

        public void SetEntity(ExtensibleStorage.Entity entity)
        {
            if (entity == null || !entity.IsValid()) throw new Autodesk.Revit.Exceptions.ArgumentException("The entity is not valid.", nameof(entity));
            Document?.CheckModifiable();
            Guid guid = entity.Schema.GUID;
            bool had = _entities.TryGetValue(guid, out ExtensibleStorage.Entity old);
            _entities[guid] = new ExtensibleStorage.Entity(entity);
            Document?.RecordUndo(() => { if (had) _entities[guid] = old; else _entities.Remove(guid); }, this);
        }

        public bool DeleteEntity(ExtensibleStorage.Schema schema)
        {
            if (schema == null || !_entities.TryGetValue(schema.GUID, out ExtensibleStorage.Entity old)) return false;
            Document?.CheckModifiable();
            _entities.Remove(schema.GUID);
            Document?.RecordUndo(() => _entities[schema.GUID] = old, this);
            return true;
        }

        internal void CopyEntitiesFrom(Element source)
        {
            foreach (KeyValuePair<Guid, ExtensibleStorage.Entity> entity in source._entities) _entities[entity.Key] = new ExtensibleStorage.Entity(entity.Value);
        }

        public bool IsHidden(View view) => view != null && view.IsElementHidden(Id);

        public bool CanBeHidden(View view) => view != null && !(this is ElementType) && !(this is View);

        public ElementId GetTypeId() => _typeId;

        public ElementId ChangeTypeId(ElementId typeId)
        {
            Document?.CheckModifiable();
            ElementId old = _typeId;
            _typeId = typeId ?? ElementId.InvalidElementId;
            Document?.RecordUndo(() => _typeId = old, this);
            return Id;
        }

        public void Dispose() { }

        public static ChangeType GetChangeTypeAny() => new ChangeType("Any");

        public static ChangeType GetChangeTypeElementAddition() => new ChangeType("ElementAddition");

        internal void SetNameInternal(string name) { _name = name ?? string.Empty; }

        internal void SetCategoryInternal(ElementId categoryId) { _categoryId = categoryId ?? ElementId.InvalidElementId; }

        internal void SetCategoryInternal(BuiltInCategory category) { _categoryId = new ElementId(category); }

        internal void SetTypeIdInternal(ElementId typeId) { _typeId = typeId ?? ElementId.InvalidElementId; }

        internal Parameter AddParameter(Definition definition, StorageType storageType, object value = null, bool isReadOnly = false, ElementId id = null)
        {
            var parameter = new Parameter(this, definition, storageType, isReadOnly, id);
            parameter.InitValue(value);
            _parameters.Add(parameter);
            return parameter;
        }

        internal Parameter AddParameter(BuiltInParameter builtInParameter, string name, StorageType storageType, object value = null,
            bool isReadOnly = false, ForgeTypeId dataType = null, ForgeTypeId groupTypeId = null)
        {
            Parameter existing = get_Parameter(builtInParameter);
            if (existing != null) _parameters.Remove(existing);
            return AddParameter(new InternalDefinition(name, builtInParameter, dataType, groupTypeId), storageType, value, isReadOnly);
        }

        internal bool RemoveParameter(Parameter parameter) => _parameters.Remove(parameter);

        internal virtual bool DependsOn(ElementId id) => false;

        /// <summary>
        /// The elements that would be deleted with this one (those it hosts, owns or types) and
        /// pass the filter.
        /// </summary>
        public IList<ElementId> GetDependentElements(ElementFilter filter) =>
            Document.AllElements.Where(e => e.GetTypeId() == Id || e.OwnerViewId == Id || e.DependsOn(Id))
                .Where(e => filter == null || filter.PassesFilter(e)).Select(e => e.Id).ToList();

        internal List<GeometryObject> GeometryObjects { get; } = new List<GeometryObject>();

        internal virtual IList<GeometryObject> BuildGeometry(Options options) => GeometryObjects;

        internal int GeometryIndexOf(GeometryObject geometry)
        {
            var pieces = new List<GeometryObject>();
            foreach (GeometryObject o in BuildGeometry(new Options()))
            {
                pieces.Add(o);
                if (o is Solid solid)
                {
                    pieces.AddRange(solid.Faces.Cast<GeometryObject>());
                    pieces.AddRange(solid.Edges.Cast<GeometryObject>());
                }
            }
            return pieces.IndexOf(geometry);
        }

        private static IEnumerable<XYZ> GeometryPoints(GeometryObject geometry)
        {
            if (geometry is Solid solid)
                return solid.Faces.Cast<PlanarFace>().SelectMany(f => f.Vertices);
            if (geometry is Curve curve && curve.IsBound)
                return new[] { curve.GetEndPoint(0), curve.GetEndPoint(1) };
            if (geometry is Point point)
                return new[] { point.Coord };
            return Enumerable.Empty<XYZ>();
        }
    }
}
