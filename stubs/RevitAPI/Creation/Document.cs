// Stand-in for Revit's Autodesk.Revit.Creation.Document: the factory of a document's annotation and model elements.
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    public class Document
    {
        private readonly Autodesk.Revit.DB.Document _document;

        internal Document(Autodesk.Revit.DB.Document document)
        {
            _document = document;
        }

        public Dimension NewDimension(View view, Line line, ReferenceArray references) =>
            NewDimension(view, line, references, null);

        /// <summary>
        /// Every reference must be a plane or line standing square to the line; at least two are
        /// needed, as in Revit.
        /// </summary>
        public Dimension NewDimension(View view, Line line, ReferenceArray references, DimensionType dimensionType)
        {
            _document.CheckModifiable();
            if (view == null || line == null || references == null)
                throw new System.ArgumentNullException(view == null ? nameof(view) : line == null ? nameof(line) : nameof(references));
            if (references.Size < 2)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The references array must contain at least two references.", nameof(references));
            foreach (Reference reference in references)
            {
                if (_document.GetElement(reference.ElementId) == null || reference.PositionAlong(_document, line.Direction) == null)
                    throw new Autodesk.Revit.Exceptions.ArgumentException("One or more references are not parallel planes or lines square to the dimension line.", nameof(references));
            }
            DimensionType type = dimensionType
                ?? _document.AllElements.OfType<DimensionType>().FirstOrDefault()
                ?? DimensionType.CreateDefault(_document);
            var dimension = new Dimension(view, line, references.Items);
            dimension.SetTypeIdInternal(type.Id);
            return _document.AddElement(dimension);
        }

        public DetailCurve NewDetailCurve(View view, Curve geometryCurve)
        {
            _document.CheckModifiable();
            if (view == null || geometryCurve == null) throw new System.ArgumentNullException(view == null ? nameof(view) : nameof(geometryCurve));
            if (!geometryCurve.IsBound) throw new Autodesk.Revit.Exceptions.ArgumentException("The curve is unbound.", nameof(geometryCurve));
            DetailCurve curve = geometryCurve is Line ? new DetailLine() : new DetailCurve();
            curve.OwnerViewId = view.Id;
            curve.Location = new LocationCurve(geometryCurve.Clone());
            curve.AddParameter(BuiltInParameter.CURVE_ELEM_LENGTH, "Length", StorageType.Double, geometryCurve.Length, true);
            return _document.AddElement(curve);
        }

        /// <summary>
        /// Places a type in a view (an annotation symbol for an annotation family); the instance
        /// gets the instance parameters its family defines.
        /// </summary>
        public FamilyInstance NewFamilyInstance(XYZ origin, FamilySymbol symbol, View specView)
        {
            _document.CheckModifiable();
            if (origin == null || symbol == null || specView == null)
                throw new System.ArgumentNullException(origin == null ? nameof(origin) : symbol == null ? nameof(symbol) : nameof(specView));
            FamilyInstance instance = symbol is AnnotationSymbolType ? new AnnotationSymbol() : new FamilyInstance();
            instance.SetCategoryInternal(symbol.Category?.Id);
            instance.SetTypeIdInternal(symbol.Id);
            instance.SetNameInternal(symbol.Name);
            instance.OwnerViewId = specView.Id;
            instance.Location = new LocationPoint(origin);
            Family family = symbol.Family;
            if (family != null)
                foreach (FamilyXmlParameter p in family.InstanceParameters)
                    instance.AddParameter(p.Definition, p.StorageType, p.Value);
            return _document.AddElement(instance);
        }

        /// <summary>
        /// A tag of the room at the point of the view (the room given, else the one found there).
        /// </summary>
        public Autodesk.Revit.DB.Architecture.RoomTag NewRoomTag(LinkElementId roomId, UV point, ElementId viewId)
        {
            _document.CheckModifiable();
            var location = new XYZ(point.U, point.V, 0);
            var room = roomId != null ? _document.GetElement(roomId.HostElementId) as Autodesk.Revit.DB.Architecture.Room : _document.GetRoomAtPoint(location);
            var tag = new Autodesk.Revit.DB.Architecture.RoomTag { OwnerViewId = viewId, RoomId = room?.Id ?? ElementId.InvalidElementId, Location = new LocationPoint(location) };
            return _document.AddElement(tag);
        }

        public ModelCurve NewModelCurve(Curve curve, SketchPlane sketchPlane)
        {
            if (curve == null || sketchPlane == null) throw new System.ArgumentNullException(curve == null ? nameof(curve) : nameof(sketchPlane));
            var modelCurve = new ModelCurve();
            modelCurve.SetCategoryInternal(BuiltInCategory.OST_Lines);
            modelCurve.Location = new LocationCurve(curve.Clone());
            return _document.AddElement(modelCurve);
        }
    }
}
