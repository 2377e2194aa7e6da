// Stand-in for Revit's Autodesk.Revit.DB.WallType: a wall type with its kind; its width is its WALL_ATTR_WIDTH_PARAM.
namespace Autodesk.Revit.DB
{
    public class WallType : HostObjAttributes
    {
        internal WallType() { SetCategoryInternal(BuiltInCategory.OST_Walls); }

        public WallKind Kind { get; internal set; } = WallKind.Basic;

        public double Width => get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM)?.AsDouble() ?? 0d;

        internal override ElementType CreateCopy() => new WallType { Kind = Kind };
    }
}
