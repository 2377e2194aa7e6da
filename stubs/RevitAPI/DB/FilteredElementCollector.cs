// Stand-in for Revit's Autodesk.Revit.DB.FilteredElementCollector: filters the elements of a document (or of a view) for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FilteredElementCollector : IEnumerable<Element>, IDisposable
    {
        private readonly Document _document;
        private readonly ElementId _viewId;
        private readonly List<Func<Element, bool>> _filters = new List<Func<Element, bool>>();

        public FilteredElementCollector(Document document)
        {
            _document = document ?? throw new ArgumentNullException(nameof(document));
        }

        public FilteredElementCollector(Document document, ElementId viewId) : this(document)
        {
            if (!(document.GetElement(viewId) is View))
                throw new Autodesk.Revit.Exceptions.ArgumentException("viewId is not a view.", nameof(viewId));
            _viewId = viewId;
        }

        public FilteredElementCollector OfClass(Type type) => WherePasses(new ElementClassFilter(type));

        public FilteredElementCollector OfCategory(BuiltInCategory category) => WherePasses(new ElementCategoryFilter(category));

        public FilteredElementCollector OfCategoryId(ElementId categoryId) => WherePasses(new ElementCategoryFilter(categoryId));

        public FilteredElementCollector WhereElementIsElementType() => Add(e => e is ElementType);

        public FilteredElementCollector WhereElementIsNotElementType() => Add(e => !(e is ElementType));

        public FilteredElementCollector WhereElementIsViewIndependent() => Add(e => e.OwnerViewId == ElementId.InvalidElementId);

        public FilteredElementCollector WhereElementIsCurveDriven() => Add(e => e.Location is LocationCurve);

        public FilteredElementCollector OwnedByView(ElementId viewId) => Add(e => e.OwnerViewId == viewId);

        /// <summary>
        /// A null set excludes nothing here, while Revit throws an ArgumentNullException for a null
        /// argument.
        /// </summary>
        public FilteredElementCollector Excluding(ICollection<ElementId> idsToExclude)
        {
            var excluded = new HashSet<ElementId>(idsToExclude ?? new ElementId[0]);
            return Add(e => !excluded.Contains(e.Id));
        }

        public FilteredElementCollector WherePasses(ElementFilter filter)
        {
            if (filter == null) throw new ArgumentNullException(nameof(filter));
            return Add(filter.PassesFilter);
        }

        public IList<Element> ToElements() => Collect().ToList();

        public FilteredElementIterator GetElementIterator() => new FilteredElementIterator(Collect());

        public ICollection<ElementId> ToElementIds() => Collect().Select(e => e.Id).ToList();

        public Element FirstElement() => Collect().FirstOrDefault();

        public ElementId FirstElementId() => FirstElement()?.Id ?? ElementId.InvalidElementId;

        public int GetElementCount() => Collect().Count();

        public IEnumerator<Element> GetEnumerator() => Collect().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose() { }

        private FilteredElementCollector Add(Func<Element, bool> filter)
        {
            _filters.Add(filter);
            return this;
        }

        private IEnumerable<Element> Collect()
        {
            if (_filters.Count == 0)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The collector does not have a filter applied. Extraction or iteration of elements is not permitted without a filter.");
            View view = _viewId != null ? _document.GetElement(_viewId) as View : null;
            return _document.AllElements
                .Where(e => view == null || view.ShowsElement(e))
                .Where(e => _filters.All(f => f(e)))
                .OrderBy(e => e.Id.IntegerValue)
                .ToList();
        }
    }
}
