// Stand-in for Revit's Autodesk.Revit.DB.DimensionType: the style of a dimension (snap distance, line pen, text size as parameters).
namespace Autodesk.Revit.DB
{
    public class DimensionType : ElementType
    {
        internal DimensionType() { SetCategoryInternal(BuiltInCategory.OST_Dimensions); }

        internal static DimensionType CreateDefault(Document document)
        {
            var type = new DimensionType();
            type.SetNameInternal("Linear - 2.5mm Arial");
            type.AddParameter(BuiltInParameter.DIM_STYLE_DIM_LINE_SNAP_DIST, "Dimension Line Snap Distance", StorageType.Double, 0.02);
            type.AddParameter(BuiltInParameter.LINE_PEN, "Line Weight", StorageType.Integer, 1);
            type.AddParameter(BuiltInParameter.TEXT_SIZE, "Text Size", StorageType.Double, 0.0082);
            return document.AddElement(type);
        }
    }
}
