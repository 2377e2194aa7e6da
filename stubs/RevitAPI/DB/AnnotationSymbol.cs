// Stand-in for Revit's Autodesk.Revit.DB.AnnotationSymbol: a placed generic annotation (a tag of an annotation family) in one view.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class AnnotationSymbol : FamilyInstance
    {
        internal AnnotationSymbol() { SetCategoryInternal(BuiltInCategory.OST_GenericAnnotation); }

        public AnnotationSymbolType AnnotationSymbolType
        {
            get => Document?.GetElement(GetTypeId()) as AnnotationSymbolType;
            set => ChangeTypeId(value?.Id);
        }

        /// <summary>
        /// A flat rectangle around the insertion point, as wide and high as the type's "Width" and
        /// "Height" (a 1 by 0.25 foot label by default).
        /// </summary>
        internal override IList<GeometryObject> BuildGeometry(Options options) =>
            PointElementGeometry.Rectangle(Location, Symbol?.LookupParameter("Width")?.AsDouble() ?? 1d, Symbol?.LookupParameter("Height")?.AsDouble() ?? 0.25d, GeometryObjects);
    }
}
