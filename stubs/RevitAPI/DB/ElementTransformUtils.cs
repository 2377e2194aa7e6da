// Stand-in for Revit's Autodesk.Revit.DB.ElementTransformUtils: moves and turns elements, and copies elements between documents.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Changes stored locations in place and rebuilds copies through Copy, which adds each copy to
    /// the target document before moving it.
    /// </summary>
    public static class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation)
        {
            document.CheckModifiable();
            Element element = document.GetElement(elementToMove)
                ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The element does not exist in the document.", nameof(elementToMove));
            // Only dimensions, section viewers, point locations and straight-line curves move
            // here, and any other element, such as one on an arc, throws, whereas Revit moves it.
            if (element is Dimension dimension)
                dimension.Move(translation);
            else if (element is SectionViewer viewer)
                viewer.View.Move(translation);
            else if (element.Location is LocationPoint point)
                point.Point = point.Point + translation;
            else if (element.Location is LocationCurve curve && curve.Curve is Line line)
                curve.Curve = Line.CreateBound(line.GetEndPoint(0) + translation, line.GetEndPoint(1) + translation);
            else
                throw new Autodesk.Revit.Exceptions.ArgumentException("The element cannot be moved.", nameof(elementToMove));
        }

        /// <summary>
        /// Turns a point-based element about the axis: its point goes round the axis and, for a
        /// vertical axis, its rotation grows by the angle (counterclockwise seen from the axis
        /// direction's tip).
        /// </summary>
        public static void RotateElement(Document document, ElementId elementId, Line axis, double angle)
        {
            document.CheckModifiable();
            Element element = document.GetElement(elementId)
                ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The element does not exist in the document.", nameof(elementId));
            if (element is SectionViewer viewer)
            {
                viewer.View.Rotate(axis, angle);
                return;
            }
            // Elements without a point location throw here, though Revit also rotates curve-based
            // elements such as walls.
            if (!(element.Location is LocationPoint location))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The element cannot be rotated.", nameof(elementId));
            XYZ origin = axis.IsBound ? axis.GetEndPoint(0) : axis.Origin;
            XYZ k = axis.Direction.Normalize();
            XYZ v = location.Point - origin;
            XYZ turned = v * Math.Cos(angle) + k.CrossProduct(v) * Math.Sin(angle) + k * (k.DotProduct(v) * (1 - Math.Cos(angle)));
            location.Point = origin + turned;
            if (Math.Abs(Math.Abs(k.Z) - 1) < 1.0e-9)
            {
                double old = location.Rotation;
                location.Rotation = old + angle * Math.Sign(k.Z);
                document.RecordUndo(() => location.Rotation = old);
            }
        }

        /// <summary>
        /// Copies elements of one document into another, each type with its class data, name and
        /// parameters; a family type brings its family along unless the target has a family of
        /// that name.
        /// </summary>
        public static ICollection<ElementId> CopyElements(Document sourceDocument, ICollection<ElementId> elementsToCopy, Document destinationDocument, Transform transform, CopyPasteOptions options)
        {
            destinationDocument.CheckModifiable();
            var copies = new List<ElementId>();
            foreach (ElementId id in elementsToCopy)
            {
                Element source = sourceDocument.GetElement(id)
                    ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The element does not exist in the source document.", nameof(elementsToCopy));
                if (!(source is ElementType type))
                {
                    // Only transform.Origin is used, as a translation, and the transform's
                    // rotation and the options are ignored, unlike Revit, which applies the whole
                    // transform.
                    copies.Add(Copy(source, destinationDocument, transform?.Origin, null).Id);
                    continue;
                }
                ElementType copy = type.CopyAs(type.Name);
                if (copy is FamilySymbol symbol && type is FamilySymbol original && original.Family != null)
                    symbol.FamilyId = (destinationDocument.AllElements.OfType<Family>().FirstOrDefault(f => f.Name == original.Family.Name)
                        ?? Copy(original.Family, destinationDocument, null, null)).Id;
                copies.Add(destinationDocument.AddElement(copy).Id);
            }
            return copies;
        }

        /// <summary>
        /// A new element of the same class, name, category, type, owner view, parameters and
        /// extensible-storage entities, placed by translation. ownerViewId moves a view-specific
        /// copy to another view.
        /// </summary>
        internal static Element Copy(Element source, Document target, XYZ translation, ElementId ownerViewId)
        {
            var copy = (Element)Activator.CreateInstance(source.GetType(), true);
            copy.SetNameInternal(source.Name);
            copy.SetCategoryInternal(source.Category?.Id);
            copy.SetTypeIdInternal(source.GetTypeId());
            copy.OwnerViewId = ownerViewId ?? source.OwnerViewId;
            copy.LevelId = source.LevelId;
            foreach (Parameter p in source.GetOrderedParameters())
                copy.AddParameter(p.Definition, p.StorageType, p.RawValue, p.IsReadOnly, p.Id);
            if (source.Location is LocationPoint point) copy.Location = new LocationPoint(point.Point, point.Rotation);
            else if (source.Location is LocationCurve curve) copy.Location = new LocationCurve(curve.Curve.Clone());
            if (copy is TextNote note) note.CopyTextFrom((TextNote)source);
            if (copy is FamilyInstance instance && source is FamilyInstance original)
            {
                instance.HostId = original.HostId;
                instance.FacingFlipped = original.FacingFlipped;
                instance.HandFlipped = original.HandFlipped;
            }
            if (copy is View view && source is View sourceView) view.CopyViewFrom(sourceView);
            copy.CopyEntitiesFrom(source);
            target.AddElement(copy);
            if (translation != null && !translation.IsZeroLength()) MoveElement(target, copy.Id, translation);
            return copy;
        }
    }
}
