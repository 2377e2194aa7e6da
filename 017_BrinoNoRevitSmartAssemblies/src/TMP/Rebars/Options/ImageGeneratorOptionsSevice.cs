using System.Windows.Media.Imaging;
using BrinoNo.WorkshopDrawings.Image;

namespace BrinoNo.Revit.SmartAssemblies.TMP.Rebars.Options
{
    /// <summary>
    /// Shows the rebar image options in their window, which takes WindowIcon as its icon.
    /// </summary>
    public static class ImageGeneratorOptionsSevice
    {
        public static BitmapImage WindowIcon { get; set; }

        /// <summary>
        /// True when the user accepts the options as edited.
        /// </summary>
        public static bool? ShowOptions(ImageGeneratorOptions options)
        {
            var view = new ImageGeneratorOptionsView { DataContext = options };
            if (WindowIcon != null)
            {
                view.Icon = WindowIcon;
            }
            return view.ShowDialog();
        }
    }
}
