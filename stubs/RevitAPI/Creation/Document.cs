// Stand-in for Revit's Autodesk.Revit.Creation.Document: the factory of a document's annotation and model elements.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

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
            // Without a type, the document's first dimension type is used, or one is made; Revit
            // uses the default dimension type instead.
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
            // Unlike Place, an inactive symbol is not refused here; Revit throws for it.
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
        /// A tag of the first loaded room tag type at the point, on the room's level (the room given,
        /// else the one found at the point); Revit refuses without a room tag type.
        /// </summary>
        public Autodesk.Revit.DB.Architecture.RoomTag NewRoomTag(LinkElementId roomId, UV point, ElementId viewId)
        {
            _document.CheckModifiable();
            if (point == null || viewId == null)
                throw new System.ArgumentNullException(point == null ? nameof(point) : nameof(viewId));
            var room = roomId != null ? _document.GetElement(roomId.HostElementId) as Autodesk.Revit.DB.Architecture.Room : _document.GetRoomAtPoint(new XYZ(point.U, point.V, 0));
            if (room == null)
                throw new Autodesk.Revit.Exceptions.ArgumentException("roomId is not a room.", nameof(roomId));
            if (!(_document.GetElement(viewId) is View))
                throw new Autodesk.Revit.Exceptions.ArgumentException("viewId is not a view.", nameof(viewId));
            FamilySymbol type = _document.AllElements.OfType<FamilySymbol>().FirstOrDefault(s => s.Category != null && s.Category.BuiltInCategory == BuiltInCategory.OST_RoomTags)
                ?? throw new Autodesk.Revit.Exceptions.InvalidOperationException("No room tag type is loaded.");
            var tag = new Autodesk.Revit.DB.Architecture.RoomTag { TaggedLocalRoomId = room.Id, OwnerViewId = viewId };
            tag.SetTypeIdInternal(type.Id);
            tag.Location = new LocationPoint(new XYZ(point.U, point.V, room.BaseElevation));
            return _document.AddElement(tag);
        }

        /// <summary>
        /// structuralType is dropped here and in the overloads below; Revit uses it to set the
        /// instance's structural usage.
        /// </summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, StructuralType structuralType) =>
            Place(symbol, new LocationPoint(location), null, null);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType) =>
            Place(symbol, new LocationPoint(location), null, level);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, StructuralType structuralType) =>
            Place(symbol, new LocationPoint(location), host, null);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType) =>
            Place(symbol, new LocationPoint(location), host, level);

        /// <summary>
        /// Places a face-based instance on the face (which must carry a reference), its hand
        /// along the reference direction.
        /// </summary>
        public FamilyInstance NewFamilyInstance(Face face, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            // A null face throws ArgumentException here, where Revit throws ArgumentNullException;
            // the rotation is the angle of the direction's X and Y about Z, while Revit orients
            // the hand along the direction within the face.
            if (face?.Reference == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The face has no reference.", nameof(face));
            double rotation = referenceDirection == null || referenceDirection.IsZeroLength() ? 0d : System.Math.Atan2(referenceDirection.Y, referenceDirection.X);
            FamilyInstance instance = Place(symbol, new LocationPoint(location, rotation), _document.GetElement(face.Reference.ElementId), null);
            instance.HostFace = face.Reference;
            return instance;
        }

        public FamilyInstance NewFamilyInstance(Line line, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            if (line == null || !line.IsBound) throw new Autodesk.Revit.Exceptions.ArgumentException("The line must be bound.", nameof(line));
            return Place(symbol, new LocationCurve(line.Clone()), null, level);
        }

        /// <summary>
        /// An instance of an active type with the instance parameters its family defines.
        /// </summary>
        private FamilyInstance Place(FamilySymbol symbol, Location location, Element host, Level level)
        {
            _document.CheckModifiable();
            if (symbol == null) throw new System.ArgumentNullException(nameof(symbol));
            if (!symbol.IsActive) throw new Autodesk.Revit.Exceptions.ArgumentException("The symbol is not active.", nameof(symbol));
            var instance = new FamilyInstance { Location = location, HostId = host?.Id ?? ElementId.InvalidElementId };
            instance.LevelId = level?.Id ?? host?.LevelId ?? ElementId.InvalidElementId;
            instance.SetCategoryInternal(symbol.Category?.Id);
            instance.SetTypeIdInternal(symbol.Id);
            instance.SetNameInternal(symbol.Name);
            Family family = symbol.Family;
            if (family != null)
                foreach (FamilyXmlParameter p in family.InstanceParameters)
                    instance.AddParameter(p.Definition, p.StorageType, p.Value);
            return _document.AddElement(instance);
        }

        public Group PlaceGroup(XYZ location, GroupType groupType)
        {
            _document.CheckModifiable();
            if (location == null || groupType == null) throw new System.ArgumentNullException(location == null ? nameof(location) : nameof(groupType));
            var group = new Group { Location = new LocationPoint(location) };
            group.SetTypeIdInternal(groupType.Id);
            group.SetNameInternal(groupType.Name);
            return _document.AddElement(group);
        }

        /// <summary>
        /// A union fitting of the document's first pipe fitting type joining the two connectors,
        /// which must meet at one point.
        /// </summary>
        public FamilyInstance NewUnionFitting(Connector connector, Connector connector2)
        {
            _document.CheckModifiable();
            if (!connector.Origin.IsAlmostEqualTo(connector2.Origin))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The connectors are not at the same point.", nameof(connector2));
            // Takes the first pipe fitting type of any kind; Revit takes the union from the pipe
            // type's routing preferences.
            FamilySymbol type = _document.AllElements.OfType<FamilySymbol>()
                .FirstOrDefault(s => s.Category?.Id.IntegerValue == (int)BuiltInCategory.OST_PipeFitting)
                ?? throw new Autodesk.Revit.Exceptions.InvalidOperationException("No union fitting type is loaded.");
            var fitting = new FamilyInstance { Location = new LocationPoint(connector.Origin), LevelId = connector.Owner.LevelId };
            fitting.SetCategoryInternal(type.Category.Id);
            fitting.SetTypeIdInternal(type.Id);
            fitting.SetNameInternal(type.Name);
            fitting.MEPModel = new MEPModel(new ConnectorManager(fitting, new List<Connector> { new Connector(fitting, 0, connector.Origin), new Connector(fitting, 1, connector.Origin) }));
            _document.AddElement(fitting);
            List<Connector> ports = fitting.MEPModel.ConnectorManager.Connectors.Cast<Connector>().ToList();
            ports[0].ConnectTo(connector);
            ports[1].ConnectTo(connector2);
            return fitting;
        }

        public ModelCurve NewModelCurve(Curve curve, SketchPlane sketchPlane)
        {
            // No transaction is needed and the curve is not checked against the sketch plane;
            // Revit throws in both cases.
            if (curve == null || sketchPlane == null) throw new System.ArgumentNullException(curve == null ? nameof(curve) : nameof(sketchPlane));
            var modelCurve = curve is Line ? new ModelLine() : new ModelCurve();
            modelCurve.SetCategoryInternal(BuiltInCategory.OST_Lines);
            modelCurve.Location = new LocationCurve(curve.Clone());
            return _document.AddElement(modelCurve);
        }
    }
}
