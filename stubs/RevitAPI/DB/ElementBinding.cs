// Stand-in for Revit's Autodesk.Revit.DB.ElementBinding: a binding of a parameter to the elements of a set of categories.
namespace Autodesk.Revit.DB
{
    public abstract class ElementBinding : Binding
    {
        private CategorySet _categories = new CategorySet();

        protected ElementBinding() { }

        protected ElementBinding(CategorySet categories) { Categories = categories; }

        public virtual CategorySet Categories
        {
            get => _categories;
            set => _categories = value ?? new CategorySet();
        }

        internal abstract bool BindsTypes { get; }

        internal bool AppliesTo(Element element) =>
            element?.Category != null && (element is ElementType) == BindsTypes && Categories.Contains(element.Category);
    }
}
