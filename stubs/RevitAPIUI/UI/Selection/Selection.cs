// Stand-in for Revit's Autodesk.Revit.UI.Selection.Selection: the selected elements of a document and the user's picks, answered from a queue (an empty queue is Esc).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
        private static readonly ConditionalWeakTable<Document, List<ElementId>> Selected = new ConditionalWeakTable<Document, List<ElementId>>();

        private readonly UIDocument _uiDocument;

        internal Selection(UIDocument uiDocument)
        {
            _uiDocument = uiDocument;
        }

        /// <summary>
        /// The user's next clicks, in order: an ElementId[] (the elements clicked, or framed by a
        /// rectangle), a Tuple of an ElementId and an XYZ (one element clicked at that point, on
        /// the face nearest it when a face is asked for), an XYZ (a point), or null (Esc).
        /// </summary>
        internal static Queue<object> Picks { get; } = new Queue<object>();

        private Document Document => _uiDocument.Document;

        public ICollection<ElementId> GetElementIds()
        {
            List<ElementId> ids = Selected.GetOrCreateValue(Document);
            ids.RemoveAll(id => Document.GetElement(id) == null);
            return new List<ElementId>(ids);
        }

        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            if (elementIds == null) throw new ArgumentNullException(nameof(elementIds));
            if (elementIds.Any(id => Document.GetElement(id) == null))
                throw new Autodesk.Revit.Exceptions.ArgumentException("One or more of the ids are not elements of the document.", nameof(elementIds));
            List<ElementId> ids = Selected.GetOrCreateValue(Document);
            ids.Clear();
            ids.AddRange(elementIds.Distinct());
        }

        public Reference PickObject(ObjectType objectType) => PickObject(objectType, null, null);

        public Reference PickObject(ObjectType objectType, string statusPrompt) => PickObject(objectType, null, statusPrompt);

        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            while (true)
            {
                XYZ at = Picks.Count > 0 && Picks.Peek() is Tuple<ElementId, XYZ> click ? click.Item2 : null;
                ElementId[] clicked = NextElements(statusPrompt, "PickObject");
                if (clicked.Length != 1)
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("PickObject takes one element per click, the queued pick holds " + clicked.Length + ".");
                Reference reference = Accept(clicked[0], objectType, selectionFilter, statusPrompt, at);
                if (reference != null) return reference;
            }
        }

        public IList<Reference> PickObjects(ObjectType objectType, string statusPrompt) => PickObjects(objectType, null, statusPrompt);

        /// <summary>
        /// One queued entry stands for the whole multi-pick here, while in Revit the user keeps
        /// clicking elements until Finish or Cancel.
        /// </summary>
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            ElementId[] clicked = NextElements(statusPrompt, "PickObjects");
            return clicked.Select(id => Accept(id, objectType, selectionFilter, statusPrompt)).Where(r => r != null).ToList();
        }

        public IList<Element> PickElementsByRectangle(string statusPrompt) => PickElementsByRectangle(null, statusPrompt);

        public IList<Element> PickElementsByRectangle(ISelectionFilter selectionFilter, string statusPrompt)
        {
            ElementId[] framed = NextElements(statusPrompt, "PickElementsByRectangle");
            return framed.Select(id => Accept(id, ObjectType.Element, selectionFilter, statusPrompt))
                .Where(r => r != null)
                .Select(r => Document.GetElement(r.ElementId))
                .ToList();
        }

        public XYZ PickPoint(string statusPrompt) => PickPoint(ObjectSnapTypes.None, statusPrompt);

        /// <summary>
        /// The snapSettings argument is ignored in this stub, whereas Revit applies these snaps
        /// while the user picks the point.
        /// </summary>
        public XYZ PickPoint(ObjectSnapTypes snapSettings, string statusPrompt)
        {
            object answer = Next(statusPrompt);
            if (!(answer is XYZ point))
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("PickPoint asks for a point, the queued pick holds elements.");
            Console.WriteLine("Pick point ({0}): {1}", statusPrompt, point);
            return point;
        }

        private object Next(string statusPrompt)
        {
            object answer = Picks.Count > 0 ? Picks.Dequeue() : null;
            if (answer == null)
            {
                Console.WriteLine("Pick ({0}): Esc", statusPrompt);
                throw new Autodesk.Revit.Exceptions.OperationCanceledException();
            }
            return answer;
        }

        private ElementId[] NextElements(string statusPrompt, string operation)
        {
            object answer = Next(statusPrompt);
            if (answer is Tuple<ElementId, XYZ> click) return new[] { click.Item1 };
            if (!(answer is ElementId[] ids))
                throw new Autodesk.Revit.Exceptions.InvalidOperationException(operation + " asks for elements, the queued pick is a point.");
            return ids;
        }

        private Reference Accept(ElementId id, ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt, XYZ at = null)
        {
            Element element = Document.GetElement(id);
            if (element == null || Document.ActiveView == null || !Document.ActiveView.ShowsElement(element))
            {
                Console.WriteLine("Pick ({0}): element {1} cannot be picked in the active view", statusPrompt, id);
                return null;
            }
            var reference = objectType == ObjectType.Face && at != null && NearestFace(element, at) is Face face
                ? new Reference(element, face) { GlobalPoint = at }
                : new Reference(element) { GlobalPoint = at ?? PointOn(element) };
            bool allowed = selectionFilter == null
                || (selectionFilter.AllowElement(element)
                    && (objectType == ObjectType.Element || selectionFilter.AllowReference(reference, PointOn(element))));
            // Picks and refusals are printed to the console in this stub, which Revit does not do.
            Console.WriteLine(allowed ? "Pick ({0}): element {1}" : "Pick ({0}): element {1} refused by the selection filter", statusPrompt, id);
            return allowed ? reference : null;
        }

        private static Face NearestFace(Element element, XYZ point) =>
            element.get_Geometry(new Options()).OfType<Solid>().SelectMany(s => s.Faces.Cast<Face>())
                .Select(f => new { Face = f, Hit = f.Project(point) }).Where(x => x.Hit != null)
                .OrderBy(x => x.Hit.Distance).Select(x => x.Face).FirstOrDefault();

        private static XYZ PointOn(Element element) =>
            element.Location is LocationCurve location && location.Curve != null ? location.Curve.Evaluate(0.5, true) : XYZ.Zero;
    }
}
