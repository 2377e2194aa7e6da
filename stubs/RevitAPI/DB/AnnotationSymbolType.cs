// Stand-in for Revit's Autodesk.Revit.DB.AnnotationSymbolType: a type of a generic annotation family.
namespace Autodesk.Revit.DB
{
    public class AnnotationSymbolType : FamilySymbol
    {
        internal AnnotationSymbolType() { }

        internal override ElementType CreateCopy() => new AnnotationSymbolType { FamilyId = FamilyId };
    }
}
