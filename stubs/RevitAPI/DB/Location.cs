// Stand-in for Revit's Autodesk.Revit.DB.Location: where an element is placed (a curve or a point).
namespace Autodesk.Revit.DB
{
    public class Location
    {
        internal Location() { }

        internal Element Owner { get; set; }

        public bool Move(XYZ translation)
        {
            ElementTransformUtils.MoveElement(Owner.Document, Owner.Id, translation);
            return true;
        }
    }
}
