// Stand-in for Revit's Autodesk.Revit.DB.IndependentTag: a tag of one element in one view, drawn as its type's label box around the head.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class IndependentTag : Element
    {
        private bool _hasLeader;
        private LeaderEndCondition _leaderEndCondition = LeaderEndCondition.Attached;
        private TagOrientation _tagOrientation;

        internal IndependentTag() { }

        public ElementId TaggedLocalElementId { get; internal set; } = ElementId.InvalidElementId;

        public XYZ TagHeadPosition
        {
            get => ((LocationPoint)Location).Point;
            // The setter skips CheckModifiable and undo, so the head moves even outside a
            // transaction, where Revit throws.
            set => ((LocationPoint)Location).Point = value;
        }

        public bool HasLeader
        {
            get => _hasLeader;
            set
            {
                Document?.CheckModifiable();
                bool old = _hasLeader;
                _hasLeader = value;
                Document?.RecordUndo(() => _hasLeader = old);
            }
        }

        public LeaderEndCondition LeaderEndCondition
        {
            get => _leaderEndCondition;
            // Any value is taken even when the tag has no leader, whereas Revit throws
            // InvalidOperationException in that case.
            set
            {
                Document?.CheckModifiable();
                LeaderEndCondition old = _leaderEndCondition;
                _leaderEndCondition = value;
                Document?.RecordUndo(() => _leaderEndCondition = old);
            }
        }

        public TagOrientation TagOrientation
        {
            get => _tagOrientation;
            set
            {
                Document?.CheckModifiable();
                TagOrientation old = _tagOrientation;
                _tagOrientation = value;
                Document?.RecordUndo(() => _tagOrientation = old);
            }
        }

        /// <summary>
        /// Only tagging by category is modelled: the tag takes the first loaded type of the tag
        /// category of the element's category (walls get wall tags), and Revit's error when none is
        /// loaded.
        /// </summary>
        public static IndependentTag Create(Document document, ElementId ownerDBViewId, Reference referenceToTag, bool addLeader,
            TagMode tagMode, TagOrientation tagOrientation, XYZ pnt)
        {
            document.CheckModifiable();
            if (!(document.GetElement(ownerDBViewId) is View)) throw new Autodesk.Revit.Exceptions.ArgumentException("ownerDBViewId is not a view.", nameof(ownerDBViewId));
            if (tagMode != TagMode.TM_ADDBY_CATEGORY) throw new Autodesk.Revit.Exceptions.ArgumentException("Only tagging by category is supported.", nameof(tagMode));
            Element tagged = document.GetElement(referenceToTag)
                ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The reference does not belong to the document.", nameof(referenceToTag));
            BuiltInCategory tagCategory = TagCategoryOf(tagged.Category);
            FamilySymbol type = document.AllElements.OfType<FamilySymbol>().FirstOrDefault(s => s.Category != null && s.Category.BuiltInCategory == tagCategory)
                ?? throw new Autodesk.Revit.Exceptions.InvalidOperationException("No tag type is loaded for the category of the element.");
            var tag = new IndependentTag { TaggedLocalElementId = tagged.Id, OwnerViewId = ownerDBViewId, _hasLeader = addLeader, _tagOrientation = tagOrientation };
            tag.SetCategoryInternal(tagCategory);
            tag.SetTypeIdInternal(type.Id);
            tag.Location = new LocationPoint(pnt ?? throw new ArgumentNullException(nameof(pnt)));
            return document.AddElement(tag);
        }

        internal static BuiltInCategory TagCategoryOf(Category category)
        {
            string name = (category?.BuiltInCategory ?? BuiltInCategory.INVALID).ToString();
            if (Enum.TryParse(name.TrimEnd('s') + "Tags", out BuiltInCategory tags) || Enum.TryParse(name + "Tags", out tags))
                return tags;
            throw new Autodesk.Revit.Exceptions.ArgumentException("The element's category has no tags.", nameof(category));
        }

        internal override IList<GeometryObject> BuildGeometry(Options options) =>
            LabelBox(this, _tagOrientation == TagOrientation.Vertical);

        /// <summary>
        /// The type's "Width" by "Height" box (1 by 0.25 foot by default) around the head, turned a
        /// quarter for a vertical tag.
        /// </summary>
        internal static IList<GeometryObject> LabelBox(Element tag, bool vertical)
        {
            Element type = tag.Document?.GetElement(tag.GetTypeId());
            double width = type?.LookupParameter("Width")?.AsDouble() ?? 1d;
            double height = type?.LookupParameter("Height")?.AsDouble() ?? 0.25d;
            return vertical
                ? PointElementGeometry.Rectangle(tag.Location, height, width, tag.GeometryObjects)
                : PointElementGeometry.Rectangle(tag.Location, width, height, tag.GeometryObjects);
        }

        internal override bool DependsOn(ElementId id) => TaggedLocalElementId == id;
    }
}
