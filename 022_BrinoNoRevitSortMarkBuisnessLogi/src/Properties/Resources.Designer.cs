namespace BrinoNo.Revit.SortMark.Properties
{
    /// <summary>
    /// The resources of Resources.resx, by name.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new global::System.Resources.ResourceManager("BrinoNo.Revit.SortMark.Properties.Resources", typeof(Resources).Assembly));

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string ApplicationData_ProductDOC2 => ResourceManager.GetString("ApplicationData_ProductDOC2", Culture);

        internal static string ApplicationData_SubProductDOC2 => ResourceManager.GetString("ApplicationData_SubProductDOC2", Culture);

        internal static System.Drawing.Bitmap icon_16x16_about1 => (System.Drawing.Bitmap)ResourceManager.GetObject("icon_16x16_about1", Culture);

        internal static System.Drawing.Bitmap icon_16x16_help => (System.Drawing.Bitmap)ResourceManager.GetObject("icon_16x16_help", Culture);
    }
}
