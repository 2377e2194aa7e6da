// Stand-in for Revit's Autodesk.Revit.DB.ElementCategoryFilter: passes elements of one category.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Passes elements whose category id equals CategoryId; a null id is stored as the invalid id.
    /// </summary>
    public class ElementCategoryFilter : ElementQuickFilter
    {
        public ElementCategoryFilter(BuiltInCategory category) : this(new ElementId(category), false) { }

        public ElementCategoryFilter(ElementId categoryId) : this(categoryId, false) { }

        public ElementCategoryFilter(ElementId categoryId, bool inverted) : base(inverted)
        {
            CategoryId = categoryId ?? ElementId.InvalidElementId;
        }

        public ElementId CategoryId { get; }

        internal override bool Passes(Element element) => element.Category != null && element.Category.Id == CategoryId;
    }
}
