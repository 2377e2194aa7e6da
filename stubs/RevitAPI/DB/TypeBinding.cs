// Stand-in for Revit's Autodesk.Revit.DB.TypeBinding: a parameter bound to the types of its categories.
namespace Autodesk.Revit.DB
{
    public class TypeBinding : ElementBinding
    {
        public TypeBinding() { }

        public TypeBinding(CategorySet categories) : base(categories) { }

        internal override bool BindsTypes => true;
    }
}
