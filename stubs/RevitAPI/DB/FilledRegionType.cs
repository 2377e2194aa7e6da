// Stand-in for Revit's Autodesk.Revit.DB.FilledRegionType: the type of filled regions, with its foreground and background patterns and colours.
namespace Autodesk.Revit.DB
{
    public class FilledRegionType : ElementType
    {
        private Color _foregroundPatternColor = new Color(0, 0, 0);
        private Color _backgroundPatternColor = new Color(255, 255, 255);
        private ElementId _foregroundPatternId = ElementId.InvalidElementId;
        private ElementId _backgroundPatternId = ElementId.InvalidElementId;

        internal FilledRegionType() { SetCategoryInternal(BuiltInCategory.OST_DetailComponents); }

        public Color ForegroundPatternColor
        {
            get => _foregroundPatternColor;
            set { Color old = _foregroundPatternColor; Change(() => _foregroundPatternColor = value, () => _foregroundPatternColor = old); }
        }

        public Color BackgroundPatternColor
        {
            get => _backgroundPatternColor;
            set { Color old = _backgroundPatternColor; Change(() => _backgroundPatternColor = value, () => _backgroundPatternColor = old); }
        }

        public ElementId ForegroundPatternId
        {
            get => _foregroundPatternId;
            set { ElementId old = _foregroundPatternId; Change(() => _foregroundPatternId = value ?? ElementId.InvalidElementId, () => _foregroundPatternId = old); }
        }

        public ElementId BackgroundPatternId
        {
            get => _backgroundPatternId;
            set { ElementId old = _backgroundPatternId; Change(() => _backgroundPatternId = value ?? ElementId.InvalidElementId, () => _backgroundPatternId = old); }
        }

        /// <summary>
        /// IsMasking skips the Change path the other setters use, so setting it records no undo; in
        /// Revit every change to an element needs an open transaction.
        /// </summary>
        public bool IsMasking { get; set; }

        internal override ElementType CreateCopy()
        {
            return new FilledRegionType
            {
                _foregroundPatternColor = _foregroundPatternColor,
                _backgroundPatternColor = _backgroundPatternColor,
                _foregroundPatternId = _foregroundPatternId,
                _backgroundPatternId = _backgroundPatternId,
                IsMasking = IsMasking
            };
        }

        private void Change(System.Action apply, System.Action undo)
        {
            Document?.CheckModifiable();
            apply();
            Document?.RecordUndo(undo);
        }
    }
}
