// Stand-in for Revit's Autodesk.Revit.DB.HostObjAttributes: the type of a host object (wall type, floor type...).
namespace Autodesk.Revit.DB
{
    public class HostObjAttributes : ElementType
    {
        private CompoundStructure _compoundStructure;

        internal HostObjAttributes() { }

        public CompoundStructure GetCompoundStructure() =>
            _compoundStructure?.Copy();

        public void SetCompoundStructure(CompoundStructure structure)
        {
            Document?.CheckModifiable();
            CompoundStructure old = _compoundStructure;
            _compoundStructure = structure?.Copy();
            Document?.RecordUndo(() => _compoundStructure = old);
        }
    }
}
