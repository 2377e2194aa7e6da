namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig
{
    public static class SmartViewSheetViewEnums
    {
        /// <summary>
        /// The direction views are laid along a row of a sheet.
        /// </summary>
        public enum SheetViewLayoutRuleDirectionHorizontal
        {
            Left2Right,
            Right2Left
        }

        /// <summary>
        /// The direction the rows of views follow each other on a sheet.
        /// </summary>
        public enum SheetViewLayoutRuleDirectionVertical
        {
            Top2Bottom,
            Bottom2Top
        }
    }
}
