// Stand-in for Revit's Autodesk.Revit.DB.GraphicsStyle: the element standing for a (sub)category's projection or cut graphics; line styles are the ones of the Lines subcategories.
namespace Autodesk.Revit.DB
{
    public class GraphicsStyle : Element
    {
        internal GraphicsStyle() { }

        internal GraphicsStyle(Category category, GraphicsStyleType styleType)
        {
            GraphicsStyleCategory = category;
            GraphicsStyleType = styleType;
            SetNameInternal(category.Name);
            SetCategoryInternal(category.Id);
        }

        public Category GraphicsStyleCategory { get; internal set; }

        public GraphicsStyleType GraphicsStyleType { get; internal set; } = GraphicsStyleType.Projection;

        public override string Name
        {
            get => GraphicsStyleCategory?.Name ?? base.Name;
            set => base.Name = value;
        }
    }
}
