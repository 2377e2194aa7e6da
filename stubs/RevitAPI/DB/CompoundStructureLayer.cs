// Stand-in for Revit's Autodesk.Revit.DB.CompoundStructureLayer: one layer of a wall, floor or roof type.
namespace Autodesk.Revit.DB
{
    public class CompoundStructureLayer
    {
        public CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId)
        {
            Width = width;
            Function = function;
            MaterialId = materialId ?? ElementId.InvalidElementId;
        }

        public double Width { get; set; }

        public MaterialFunctionAssignment Function { get; set; }

        public ElementId MaterialId { get; set; }

        /// <summary>
        /// The layer's place in its structure, given by the structure; -1 for a layer in none.
        /// </summary>
        public int LayerId { get; internal set; } = -1;
    }
}
