// Stand-in for Revit's Autodesk.Revit.DB.Document: an in-memory model of elements by id; changes need an open transaction.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Document : IDisposable
    {
        private readonly Dictionary<int, Element> _elements = new Dictionary<int, Element>();
        private readonly Dictionary<string, Element> _byUniqueId = new Dictionary<string, Element>(StringComparer.Ordinal);
        private readonly List<(Action Undo, Element Changed, bool Added, UpdaterId By)> _undoLog = new List<(Action Undo, Element Changed, bool Added, UpdaterId By)>();
        private readonly Guid _episode = Guid.NewGuid();
        private int _nextId = 1;
        private Settings _settings;
        private FamilyManager _familyManager;

        internal Document(string title = "Project1", string pathName = "", bool isFamilyDocument = false)
        {
            Title = title ?? string.Empty;
            PathName = pathName ?? string.Empty;
            IsFamilyDocument = isFamilyDocument;
        }

        public string Title { get; internal set; }

        public string PathName { get; internal set; }

        public bool IsFamilyDocument { get; internal set; }

        private Autodesk.Revit.ApplicationServices.Application _application;

        /// <summary>
        /// The session the document is open in; a document made without one gets its own.
        /// </summary>
        public Autodesk.Revit.ApplicationServices.Application Application
        {
            get => _application ?? (_application = new Autodesk.Revit.ApplicationServices.Application());
            internal set => _application = value;
        }

        public bool IsReadOnly { get; internal set; }

        public bool IsModified { get; internal set; }

        public bool IsValidObject { get; internal set; } = true;

        public bool IsModifiable => ActiveTransaction != null;

        public DisplayUnit DisplayUnitSystem { get; internal set; } = DisplayUnit.METRIC;

        private ProjectLocation _activeProjectLocation;

        public ProjectLocation ActiveProjectLocation => _activeProjectLocation ?? (_activeProjectLocation = new ProjectLocation());

        public View ActiveView { get; internal set; }

        public Settings Settings => _settings ?? (_settings = new Settings(this));

        private BindingMap _parameterBindings;

        public BindingMap ParameterBindings => _parameterBindings ?? (_parameterBindings = new BindingMap(this));

        internal void ApplyParameterBindings(Element element) { _parameterBindings?.ApplyTo(element); }

        private Autodesk.Revit.Creation.Document _create;

        public Autodesk.Revit.Creation.Document Create => _create ?? (_create = new Autodesk.Revit.Creation.Document(this));

        public Units GetUnits() => new Units(DisplayUnitSystem == DisplayUnit.IMPERIAL ? UnitSystem.Imperial : UnitSystem.Metric);

        /// <summary>
        /// Reads the family file (see FamilyXml) into the document. False, and no family, when the
        /// file is missing or a family of that name is already loaded, as Revit does for an
        /// unchanged family.
        /// </summary>
        public bool LoadFamily(string filename, out Family family)
        {
            CheckModifiable();
            family = null;
            // Revit itself allows a family to be loaded into a family document as a nested family,
            // so code that nests families cannot run against this class.
            if (IsFamilyDocument)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("A family cannot be loaded into a family document by this stand-in.");
            if (string.IsNullOrEmpty(filename) || !System.IO.File.Exists(filename))
                return false;
            string name = (string)System.Xml.Linq.XDocument.Load(filename).Root?.Attribute("name") ?? System.IO.Path.GetFileNameWithoutExtension(filename);
            if (AllElements.OfType<Family>().Any(f => f.Name == name))
                return false;
            family = FamilyXml.Load(this, filename);
            return true;
        }

        internal string ActiveTransactionName => ActiveTransaction?.GetName();

        public Element GetElement(ElementId id)
        {
            if (id == null) return null;
            _elements.TryGetValue(id.IntegerValue, out Element element);
            return element;
        }

        public Element GetElement(Reference reference) => reference == null ? null : GetElement(reference.ElementId);

        public Element GetElement(string uniqueId)
        {
            if (uniqueId == null) return null;
            _byUniqueId.TryGetValue(uniqueId, out Element element);
            return element;
        }

        public ICollection<ElementId> Delete(ElementId elementId)
        {
            CheckModifiable();
            if (GetElement(elementId) == null)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The element does not exist in the document.", nameof(elementId));
            var deleted = new List<ElementId>();
            DeleteWithDependents(elementId, deleted);
            return deleted;
        }

        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            CheckModifiable();
            var deleted = new List<ElementId>();
            foreach (ElementId id in elementIds.ToList())
                if (GetElement(id) != null) DeleteWithDependents(id, deleted);
            return deleted;
        }

        /// <summary>
        /// This only checks for an open transaction and recomputes nothing, whereas Revit
        /// regenerates the model here.
        /// </summary>
        public void Regenerate() { CheckModifiable(); }

        public Autodesk.Revit.DB.Architecture.Room GetRoomAtPoint(XYZ point) => GetRoomAtPoint(point, null);

        /// <summary>The room of the phase (any phase when null) whose boundary and height hold the point.</summary>
        public Autodesk.Revit.DB.Architecture.Room GetRoomAtPoint(XYZ point, Phase phase) =>
            SpatialAt<Autodesk.Revit.DB.Architecture.Room>(point, phase);

        public Autodesk.Revit.DB.Mechanical.Space GetSpaceAtPoint(XYZ point) => GetSpaceAtPoint(point, null);

        public Autodesk.Revit.DB.Mechanical.Space GetSpaceAtPoint(XYZ point, Phase phase) =>
            SpatialAt<Autodesk.Revit.DB.Mechanical.Space>(point, phase);

        private T SpatialAt<T>(XYZ point, Phase phase) where T : SpatialElement =>
            _elements.Values.OfType<T>()
                .Where(s => phase == null || s.get_Parameter(BuiltInParameter.PHASE_CREATED) == null
                    || s.get_Parameter(BuiltInParameter.PHASE_CREATED).AsElementId() == phase.Id)
                .OrderBy(s => s.Id.IntegerValue)
                .FirstOrDefault(s => s.ContainsPoint(point, false));

        public FamilyManager FamilyManager => IsFamilyDocument ? _familyManager ?? (_familyManager = new FamilyManager(this)) : null;

        public Document EditFamily(Family loadedFamily)
        {
            if (loadedFamily == null) throw new ArgumentNullException(nameof(loadedFamily));
            if (IsFamilyDocument && loadedFamily.Document != this)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The family does not belong to this document.", nameof(loadedFamily));
            if (ActiveTransaction != null)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("EditFamily cannot be called while a transaction is open.");
            // When the family has no document yet, the one made here is a new document named after
            // the family with no elements, not one holding the family's content as Revit returns.
            Document familyDocument = loadedFamily.FamilyDocument
                ?? (loadedFamily.FamilyDocument = new Document(loadedFamily.Name, string.Empty, true));
            familyDocument.IsValidObject = true;
            return familyDocument;
        }

        /// <summary>
        /// saveModified is ignored and nothing is written to disk, unlike Revit, which saves a
        /// modified document when asked. The document is only marked invalid, and the result is
        /// always true.
        /// </summary>
        public bool Close(bool saveModified)
        {
            IsValidObject = false;
            return true;
        }

        public void Dispose() { }

        internal IEnumerable<Element> AllElements => _elements.Values;

        internal bool ContainsElement(Element element) =>
            element.Id != null && _elements.TryGetValue(element.Id.IntegerValue, out Element stored) && ReferenceEquals(stored, element);

        internal Transaction ActiveTransaction { get; set; }

        internal int OpenGroups { get; set; }

        internal int UndoMark => _undoLog.Count;

        internal UpdaterId RunningUpdater { get; set; }

        internal void CheckModifiable()
        {
            if (ActiveTransaction == null) throw new Autodesk.Revit.Exceptions.ModificationOutsideTransactionException();
            if (IsReadOnly) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The document is read-only.");
        }

        /// <summary>
        /// Keeps the step for undo with the element it added or changed and the updater running then.
        /// </summary>
        internal void RecordUndo(Action undo, Element changed = null, bool added = false)
        {
            IsModified = true;
            if (ActiveTransaction != null || OpenGroups > 0) _undoLog.Add((undo, changed, added, RunningUpdater));
        }

        /// <summary>
        /// The elements still in the document that steps since the mark added (added true) or
        /// only changed (added false), leaving out the steps of the updater given.
        /// </summary>
        internal List<Element> ChangedSince(int mark, bool added, UpdaterId except)
        {
            var steps = _undoLog.Skip(mark).Where(s => s.Changed != null && !Equals(s.By, except) && ContainsElement(s.Changed)).ToList();
            var addedElements = new HashSet<Element>(steps.Where(s => s.Added).Select(s => s.Changed));
            return steps.Select(s => s.Changed).Distinct().Where(e => addedElements.Contains(e) == added).ToList();
        }

        internal void UndoTo(int mark)
        {
            for (int i = _undoLog.Count - 1; i >= mark; i--) _undoLog[i].Undo();
            if (mark < _undoLog.Count) _undoLog.RemoveRange(mark, _undoLog.Count - mark);
        }

        internal void ForgetUndo()
        {
            if (ActiveTransaction == null && OpenGroups == 0) _undoLog.Clear();
        }

        internal T AddElement<T>(T element) where T : Element
        {
            CheckModifiable();
            Register(element, null);
            RecordUndo(() => Unregister(element), element, true);
            return element;
        }

        internal T LoadElement<T>(T element, int? id = null) where T : Element
        {
            Register(element, id);
            return element;
        }

        private void Register(Element element, int? id)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));
            int value = id ?? _nextId;
            if (_elements.ContainsKey(value)) throw new Autodesk.Revit.Exceptions.ArgumentException("The id is already in use.", nameof(id));
            _nextId = Math.Max(_nextId, value + 1);
            element.Id = new ElementId(value);
            if (string.IsNullOrEmpty(element.UniqueId)) element.UniqueId = _episode.ToString() + "-" + value.ToString("x8");
            element.Document = this;
            _elements[value] = element;
            _byUniqueId[element.UniqueId] = element;
        }

        private void Unregister(Element element)
        {
            _elements.Remove(element.Id.IntegerValue);
            _byUniqueId.Remove(element.UniqueId);
        }

        private void Reinstate(Element element)
        {
            _elements[element.Id.IntegerValue] = element;
            _byUniqueId[element.UniqueId] = element;
        }

        private void DeleteWithDependents(ElementId id, List<ElementId> deleted)
        {
            Element element = GetElement(id);
            if (element == null || deleted.Contains(id)) return;
            Unregister(element);
            deleted.Add(id);
            RecordUndo(() => Reinstate(element));
            List<Element> dependents = _elements.Values
                .Where(e => e.GetTypeId() == id || e.OwnerViewId == id || e.DependsOn(id))
                .ToList();
            foreach (Element dependent in dependents) DeleteWithDependents(dependent.Id, deleted);
        }
    }
}
