// Stand-in for Revit's Autodesk.Revit.DB.ViewFamilyType: the type new views of one view family are created with.
namespace Autodesk.Revit.DB
{
    public class ViewFamilyType : ElementType
    {
        internal ViewFamilyType() { }

        public ViewFamily ViewFamily { get; internal set; } = ViewFamily.Drafting;

        internal override ElementType CreateCopy() => new ViewFamilyType { ViewFamily = ViewFamily };
    }
}
