namespace BrinoNo.Revit.SortMark.Resources.ToolTipsImages
{
    /// <summary>
    /// The resources of ToolTipsImages.resx, by name.
    /// </summary>
    public class ToolTipsImages
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new global::System.Resources.ResourceManager("BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages", typeof(ToolTipsImages).Assembly));

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        public static System.Drawing.Bitmap Element_Numbering => (System.Drawing.Bitmap)ResourceManager.GetObject("Element_Numbering", Culture);

        public static System.Drawing.Bitmap Sort_Grids => (System.Drawing.Bitmap)ResourceManager.GetObject("Sort_Grids", Culture);

        public static System.Drawing.Bitmap Sort_GridsRU => (System.Drawing.Bitmap)ResourceManager.GetObject("Sort_GridsRU", Culture);

        public static System.Drawing.Bitmap Room_Numbering => (System.Drawing.Bitmap)ResourceManager.GetObject("Room_Numbering", Culture);

        public static System.Drawing.Bitmap Room_NumberingRU => (System.Drawing.Bitmap)ResourceManager.GetObject("Room_NumberingRU", Culture);

        public static System.Drawing.Bitmap Space_Numbering => (System.Drawing.Bitmap)ResourceManager.GetObject("Space_Numbering", Culture);

        public static System.Drawing.Bitmap Space_NumberingRU => (System.Drawing.Bitmap)ResourceManager.GetObject("Space_NumberingRU", Culture);

        public static System.Drawing.Bitmap Sheet_Numbering => (System.Drawing.Bitmap)ResourceManager.GetObject("Sheet_Numbering", Culture);

        public static System.Drawing.Bitmap Swing_Direction => (System.Drawing.Bitmap)ResourceManager.GetObject("Swing_Direction", Culture);

        public static System.Drawing.Bitmap Swing_DirectionRU => (System.Drawing.Bitmap)ResourceManager.GetObject("Swing_DirectionRU", Culture);

        public static System.Drawing.Bitmap FlipMirror_Orientation => (System.Drawing.Bitmap)ResourceManager.GetObject("FlipMirror_Orientation", Culture);

        public static System.Drawing.Bitmap FlipMirror_OrientationRU => (System.Drawing.Bitmap)ResourceManager.GetObject("FlipMirror_OrientationRU", Culture);

        public static System.Drawing.Bitmap Orientation => (System.Drawing.Bitmap)ResourceManager.GetObject("Orientation", Culture);

        public static System.Drawing.Bitmap OrientationRU => (System.Drawing.Bitmap)ResourceManager.GetObject("OrientationRU", Culture);

        public static System.Drawing.Bitmap Sort_Mark_Z => (System.Drawing.Bitmap)ResourceManager.GetObject("Sort_Mark_Z", Culture);

        public static System.Drawing.Bitmap Sort_Mark_XY => (System.Drawing.Bitmap)ResourceManager.GetObject("Sort_Mark_XY", Culture);
    }
}
