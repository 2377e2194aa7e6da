/*
 * Places an annotation symbol in a view, activating its type first.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class AnnotationUtils
    {
        public static AnnotationSymbol NewAnnotationSymbol(Document document, XYZ point, AnnotationSymbolType type, View view)
        {
            if (!type.IsActive) type.Activate();
            return document.Create.NewFamilyInstance(point, type, view) as AnnotationSymbol;
        }
    }
}
