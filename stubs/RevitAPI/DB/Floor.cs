// Stand-in for Revit's Autodesk.Revit.DB.Floor: a floor slab, kept as a box from its outline.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Floor : CeilingAndFloor
    {
        internal Floor() { SetCategoryInternal(BuiltInCategory.OST_Floors); }
    }
}
