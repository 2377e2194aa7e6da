// Stand-in for Revit's Autodesk.Revit.DB.HostObjAttributes: the type of a host object (wall type, floor type...).
namespace Autodesk.Revit.DB
{
    public class HostObjAttributes : ElementType
    {
        private CompoundStructure _compoundStructure;

        internal HostObjAttributes() { }

        public CompoundStructure GetCompoundStructure() =>
            _compoundStructure == null ? null : CompoundStructure.CreateSimpleCompoundStructure(_compoundStructure.GetLayers());

        public void SetCompoundStructure(CompoundStructure structure)
        {
            Document?.CheckModifiable();
            CompoundStructure old = _compoundStructure;
            _compoundStructure = structure == null ? null : CompoundStructure.CreateSimpleCompoundStructure(structure.GetLayers());
            Document?.RecordUndo(() => _compoundStructure = old);
        }
    }
}
