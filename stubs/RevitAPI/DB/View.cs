// Stand-in for Revit's Autodesk.Revit.DB.View: a view with its type, scale, level and orientation.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Holds a view's orientation, scale, crop box, hidden elements and hidden categories, and
    /// answers its built-in parameters from its own state and placement; scale, sketch plane and
    /// the hidden sets check the document's transaction and record undo, while the other setters
    /// are plain properties.
    /// </summary>
    public class View : Element
    {
        private int _scale = 100;

        internal View() { SetCategoryInternal(BuiltInCategory.OST_Views); }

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

        /// <summary>
        /// Setting the crop box, its active and visible flags or the template id neither checks for
        /// an open transaction nor records undo in this stub, unlike Revit, which throws outside a
        /// transaction and rolls these changes back with it.
        /// </summary>
        public BoundingBoxXYZ CropBox { get; set; } = new BoundingBoxXYZ { Min = new XYZ(-100, -100, -100), Max = new XYZ(100, 100, 100) };

        public bool CropBoxActive { get; set; }

        public bool CropBoxVisible { get; set; }

        /// <summary>
        /// The crop region on paper (model extent divided by the scale), around the view origin.
        /// </summary>
        public BoundingBoxUV Outline => new BoundingBoxUV(CropBox.Min.X / Scale, CropBox.Min.Y / Scale, CropBox.Max.X / Scale, CropBox.Max.Y / Scale);

        public ElementId ViewTemplateId { get; set; } = ElementId.InvalidElementId;

        public virtual ElementId AssociatedAssemblyInstanceId { get; internal set; } = ElementId.InvalidElementId;

        public ViewDetailLevel DetailLevel
        {
            get => (ViewDetailLevel)get_Parameter(BuiltInParameter.VIEW_DETAIL_LEVEL).AsInteger();
            set => get_Parameter(BuiltInParameter.VIEW_DETAIL_LEVEL).Set((int)value);
        }

        public ViewDiscipline Discipline
        {
            get => (ViewDiscipline)get_Parameter(BuiltInParameter.VIEW_DISCIPLINE).AsInteger();
            set => get_Parameter(BuiltInParameter.VIEW_DISCIPLINE).Set((int)value);
        }

        internal ElementId PrimaryViewId { get; set; } = ElementId.InvalidElementId;

        public ElementId GetPrimaryViewId() => PrimaryViewId;

        public ICollection<ElementId> GetDependentViewIds() =>
            Document.AllElements.OfType<View>().Where(v => v.PrimaryViewId == Id).Select(v => v.Id).ToList();

        /// <summary>
        /// The viewport (or schedule instance) that shows this view on a sheet; null when it is on
        /// none.
        /// </summary>
        internal Element Placement =>
            Document?.AllElements.FirstOrDefault(e => e is Viewport vp && vp.ViewId == Id || e is ScheduleSheetInstance s && s.ScheduleId == Id);

        internal ViewSheet PlacementSheet => Placement == null ? null : Document.GetElement(Placement.OwnerViewId) as ViewSheet;

        /// <summary>
        /// The view's own data as Revit's built-in parameters: name, type and where it is placed
        /// (read-only, "---" when on no sheet); the title on sheet, detail level, discipline and
        /// style are kept on the view from their first use.
        /// </summary>
        internal override Parameter BuiltInFallback(BuiltInParameter parameterId)
        {
            ViewSheet sheet = PlacementSheet;
            switch (parameterId)
            {
                case BuiltInParameter.VIEW_NAME:
                    return ReadOnlyParameter(parameterId, "View Name", StorageType.String, Name);
                case BuiltInParameter.VIEW_TYPE:
                    return ReadOnlyParameter(parameterId, "View Type", StorageType.String, ViewType.ToString());
                case BuiltInParameter.VIEWER_SHEET_NUMBER:
                case BuiltInParameter.VIEWPORT_SHEET_NUMBER:
                    return ReadOnlyParameter(parameterId, "Sheet Number", StorageType.String, sheet?.SheetNumber ?? "---");
                case BuiltInParameter.VIEWER_SHEET_NAME:
                    return ReadOnlyParameter(parameterId, "Sheet Name", StorageType.String, sheet?.Name ?? "---");
                case BuiltInParameter.VIEWER_DETAIL_NUMBER:
                case BuiltInParameter.VIEWPORT_DETAIL_NUMBER:
                    return ReadOnlyParameter(parameterId, "Detail Number", StorageType.String,
                        Placement?.get_Parameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER)?.AsString() ?? string.Empty);
                case BuiltInParameter.VIEW_DESCRIPTION:
                    return Kept(parameterId, "Title on Sheet", StorageType.String, string.Empty);
                case BuiltInParameter.VIEW_DETAIL_LEVEL:
                    return Kept(parameterId, "Detail Level", StorageType.Integer, (int)ViewDetailLevel.Coarse);
                case BuiltInParameter.VIEW_DISCIPLINE:
                    return Kept(parameterId, "Discipline", StorageType.Integer, (int)ViewDiscipline.Architectural);
                case BuiltInParameter.MODEL_GRAPHICS_STYLE:
                    return Kept(parameterId, "Visual Style", StorageType.Integer, 1);
                case BuiltInParameter.VIEWER_CROP_REGION_VISIBLE:
                    return Kept(parameterId, "Crop Region Visible", StorageType.Integer, 0);
                default:
                    return null;
            }
        }

        private Parameter Kept(BuiltInParameter parameterId, string name, StorageType storage, object value) =>
            AddParameter(new InternalDefinition(name, parameterId, null, null), storage, value);

        private readonly System.Collections.Generic.HashSet<ElementId> _hidden = new System.Collections.Generic.HashSet<ElementId>();

        /// <summary>
        /// View names are unique in a project, as in Revit: a taken name is refused.
        /// </summary>
        public override string Name
        {
            get => base.Name;
            set
            {
                // Only empty names and names already in use are refused here; Revit also refuses
                // view names holding characters such as braces, brackets, colons or backslashes.
                if (string.IsNullOrWhiteSpace(value))
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The view name is empty.", nameof(value));
                if (Document != null && System.Linq.Enumerable.Any(Document.AllElements, e => e is View v && v != this && v.Name == value))
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The name \"" + value + "\" is already in use.", nameof(value));
                base.Name = value;
            }
        }

        /// <summary>
        /// Plans, sections, elevations and details take dependents, as in Revit a dependent view
        /// does not. Sheets are not duplicated.
        /// </summary>
        public bool CanViewBeDuplicated(ViewDuplicateOption option) =>
            !IsTemplate && !(this is ViewSheet)
            && (option != ViewDuplicateOption.AsDependent || DependentTypes.Contains(ViewType) && PrimaryViewId == ElementId.InvalidElementId);

        private static readonly ViewType[] DependentTypes =
            { ViewType.FloorPlan, ViewType.CeilingPlan, ViewType.AreaPlan, ViewType.EngineeringPlan, ViewType.Section, ViewType.Elevation, ViewType.Detail };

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
            if (duplicateOption == ViewDuplicateOption.AsDependent)
                copy.PrimaryViewId = Id;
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

        private readonly System.Collections.Generic.HashSet<ElementId> _hiddenCategories = new System.Collections.Generic.HashSet<ElementId>();

        public bool GetCategoryHidden(ElementId categoryId) => _hiddenCategories.Contains(categoryId);

        public void SetCategoryHidden(ElementId categoryId, bool hide)
        {
            Document.CheckModifiable();
            // Any category id is accepted in this stub; Revit throws for a category that cannot be
            // hidden in the view.
            if (hide ? !_hiddenCategories.Add(categoryId) : !_hiddenCategories.Remove(categoryId)) return;
            Document.RecordUndo(() => { if (hide) _hiddenCategories.Remove(categoryId); else _hiddenCategories.Add(categoryId); });
        }

        internal void CopyViewFrom(View source)
        {
            ViewType = source.ViewType;
            IsTemplate = false;
            Origin = source.Origin;
            ViewDirection = source.ViewDirection;
            UpDirection = source.UpDirection;
            RightDirection = source.RightDirection;
            _scale = source._scale;
            CropBox = source.CropBox;
            CropBoxActive = source.CropBoxActive;
            CropBoxVisible = source.CropBoxVisible;
            ViewTemplateId = source.ViewTemplateId;
            AssociatedAssemblyInstanceId = source.AssociatedAssemblyInstanceId;
        }

        internal virtual bool ShowsElement(Element element) =>
            !(element is ElementType) && !(element is View) && !(element is Family)
            && (element.OwnerViewId == ElementId.InvalidElementId ? ViewType != ViewType.Legend : element.OwnerViewId == Id)
            && !_hidden.Contains(element.Id) && (element.Category == null || !_hiddenCategories.Contains(element.Category.Id));
    }
}
