// Stand-in for Revit's Autodesk.Revit.DB.View: a view with its type, scale, level and orientation.
namespace Autodesk.Revit.DB
{
    public class View : Element
    {
        private int _scale = 100;

        internal View()
        {
            SetCategoryInternal(BuiltInCategory.OST_Views);
            AddParameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE, "Crop Region Visible", StorageType.Integer, 0);
        }

        private ElementId _viewTemplateId = ElementId.InvalidElementId;

        /// <summary>
        /// The template that controls the view; a template must be a view template of the document.
        /// </summary>
        public ElementId ViewTemplateId
        {
            get => _viewTemplateId;
            set
            {
                Document?.CheckModifiable();
                if (value != null && value != ElementId.InvalidElementId && !(Document?.GetElement(value) is View template && template.IsTemplate))
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The element is not a view template.", nameof(value));
                ElementId old = _viewTemplateId;
                _viewTemplateId = value ?? ElementId.InvalidElementId;
                Document?.RecordUndo(() => _viewTemplateId = old);
            }
        }

        internal void Orient(XYZ origin, XYZ rightDirection, XYZ upDirection, XYZ viewDirection)
        {
            Origin = origin;
            RightDirection = rightDirection;
            UpDirection = upDirection;
            ViewDirection = viewDirection;
        }

        internal static string NextName(Document document, string prefix)
        {
            int n = 1;
            while (System.Linq.Enumerable.Any(document.AllElements, e => e is View v && v.Name == prefix + " " + n)) n++;
            return prefix + " " + n;
        }

        internal static ViewFamilyType CheckType(Document document, ElementId viewFamilyTypeId, params ViewFamily[] families)
        {
            if (!(document.GetElement(viewFamilyTypeId) is ViewFamilyType type) || System.Array.IndexOf(families, type.ViewFamily) < 0)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The view family type is not of the view's family.", nameof(viewFamilyTypeId));
            return type;
        }

        public ViewType ViewType { get; internal set; } = ViewType.FloorPlan;

        public bool IsTemplate { get; internal set; }

        public Level GenLevel => LevelId == ElementId.InvalidElementId ? null : Document?.GetElement(LevelId) as Level;

        public XYZ Origin { get; internal set; } = XYZ.Zero;

        public XYZ ViewDirection { get; internal set; } = XYZ.BasisZ;

        public XYZ UpDirection { get; internal set; } = XYZ.BasisY;

        public XYZ RightDirection { get; internal set; } = XYZ.BasisX;

        public int Scale
        {
            get => _scale;
            set
            {
                Document?.CheckModifiable();
                if (value < 1 || value > 24000) throw new Autodesk.Revit.Exceptions.ArgumentException("The scale must be between 1 and 24000.", nameof(value));
                int old = _scale;
                _scale = value;
                Document?.RecordUndo(() => _scale = old);
            }
        }

        private SketchPlane _sketchPlane;

        public SketchPlane SketchPlane
        {
            get => _sketchPlane;
            set
            {
                Document?.CheckModifiable();
                SketchPlane old = _sketchPlane;
                _sketchPlane = value;
                Document?.RecordUndo(() => _sketchPlane = old);
            }
        }

        public BoundingBoxXYZ CropBox { get; set; } = new BoundingBoxXYZ { Min = new XYZ(-100, -100, -100), Max = new XYZ(100, 100, 100) };

        public bool CropBoxActive { get; set; }

        private readonly System.Collections.Generic.HashSet<ElementId> _hidden = new System.Collections.Generic.HashSet<ElementId>();

        /// <summary>
        /// View names are unique in a project, as in Revit: a taken name is refused.
        /// </summary>
        public override string Name
        {
            get => base.Name;
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The view name is empty.", nameof(value));
                if (Document != null && System.Linq.Enumerable.Any(Document.AllElements, e => e is View v && v != this && v.Name == value))
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The name \"" + value + "\" is already in use.", nameof(value));
                base.Name = value;
            }
        }

        public bool CanViewBeDuplicated(ViewDuplicateOption option) => !IsTemplate && option != ViewDuplicateOption.AsDependent;

        /// <summary>
        /// A new view with the same settings named "&lt;name&gt; Copy N"; WithDetailing also copies
        /// the elements drawn in this view (detail lines, text, tags, legend components).
        /// </summary>
        public ElementId Duplicate(ViewDuplicateOption duplicateOption)
        {
            Document.CheckModifiable();
            if (!CanViewBeDuplicated(duplicateOption))
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The view cannot be duplicated with this option.");
            var copy = (View)ElementTransformUtils.Copy(this, Document, null, null);
            int n = 1;
            while (System.Linq.Enumerable.Any(Document.AllElements, e => e is View v && v.Name == Name + " Copy " + n)) n++;
            copy.SetNameInternal(Name + " Copy " + n);
            if (duplicateOption == ViewDuplicateOption.WithDetailing)
                foreach (Element owned in System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(Document.AllElements, e => e.OwnerViewId == Id)))
                    ElementTransformUtils.Copy(owned, Document, null, copy.Id);
            return copy.Id;
        }

        public void HideElements(System.Collections.Generic.ICollection<ElementId> elementIds)
        {
            Document.CheckModifiable();
            foreach (ElementId id in elementIds)
            {
                if (!_hidden.Add(id)) continue;
                ElementId hidden = id;
                Document.RecordUndo(() => _hidden.Remove(hidden));
            }
        }

        public void UnhideElements(System.Collections.Generic.ICollection<ElementId> elementIds)
        {
            Document.CheckModifiable();
            foreach (ElementId id in elementIds)
            {
                if (!_hidden.Remove(id)) continue;
                ElementId shown = id;
                Document.RecordUndo(() => _hidden.Add(shown));
            }
        }

        public bool IsElementHidden(ElementId elementId) => _hidden.Contains(elementId);

        internal void CopyViewFrom(View source)
        {
            ViewType = source.ViewType;
            IsTemplate = false;
            Origin = source.Origin;
            ViewDirection = source.ViewDirection;
            UpDirection = source.UpDirection;
            RightDirection = source.RightDirection;
            _scale = source._scale;
        }

        internal virtual bool ShowsElement(Element element) =>
            !(element is ElementType) && !(element is View) && !(element is Family)
            && (element.OwnerViewId == ElementId.InvalidElementId ? ViewType != ViewType.Legend : element.OwnerViewId == Id)
            && !_hidden.Contains(element.Id);
    }
}
