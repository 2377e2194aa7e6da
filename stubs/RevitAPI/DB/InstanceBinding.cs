// Stand-in for Revit's Autodesk.Revit.DB.InstanceBinding: a parameter bound to the instances of its categories.
namespace Autodesk.Revit.DB
{
    public class InstanceBinding : ElementBinding
    {
        public InstanceBinding() { }

        public InstanceBinding(CategorySet categories) : base(categories) { }

        internal override bool BindsTypes => false;
    }
}
