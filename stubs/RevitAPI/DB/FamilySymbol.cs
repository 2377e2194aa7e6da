// Stand-in for Revit's Autodesk.Revit.DB.FamilySymbol: a type of a loaded family.
namespace Autodesk.Revit.DB
{
    public class FamilySymbol : ElementType
    {
        private bool _isActive;

        internal FamilySymbol() { }

        internal ElementId FamilyId { get; set; } = ElementId.InvalidElementId;

        public Family Family => Document?.GetElement(FamilyId) as Family;

        public override string FamilyName
        {
            get => Family?.Name ?? base.FamilyName;
            internal set => base.FamilyName = value;
        }

        public bool IsActive => _isActive;

        /// <summary>
        /// The type's preview: a blank image of the size, as no pictures are kept.
        /// </summary>
        public System.Drawing.Bitmap GetPreviewImage(System.Drawing.Size size) => new System.Drawing.Bitmap(size.Width, size.Height);

        public void Activate()
        {
            Document?.CheckModifiable();
            if (_isActive) return;
            _isActive = true;
            Document?.RecordUndo(() => _isActive = false);
        }

        internal override ElementType CreateCopy() => new FamilySymbol { FamilyId = FamilyId, _isActive = _isActive };

        internal override bool DependsOn(ElementId id) => FamilyId == id;
    }
}
