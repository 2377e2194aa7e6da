/*
 * Holds the add-in's 16x16 icons as static fields, in two forms: WPF BitmapImage objects loaded
 * from pack URIs, and System.Drawing Bitmaps taken from the generated Properties.Resources class.
 * The fields are set by static initializers, so every image is loaded by the time any field of the
 * class is first read.
 */
using System.Drawing;

namespace BrinoNo.Revit.SmartAssemblies.Resources;

public static class ImageSources
{
  /// <summary>
  /// The pack URI names the assembly and a path under component, so the PNG must be compiled into
  /// that assembly as a WPF resource for it to load.
  /// </summary>
  public static System.Windows.Media.Imaging.BitmapImage CreateAssembly16x16 =
    new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/BrinoNo.Revit.SmartAssemblies;component/Resources/CreateAssembly_16x16.png", System.UriKind.RelativeOrAbsolute));

  /// <summary>
  /// Create and Update icons exist in both forms so that either WPF or GDI+ code can use them.
  /// </summary>
  public static Bitmap BitmapCreateAssembly16x16 = Properties.Resources.CreateAssembly_16x16;

  public static Bitmap BitmapUpdateAssembly16x16 = Properties.Resources.UpdateAssembly_16x16;

  public static System.Windows.Media.Imaging.BitmapImage ChangeConfiguration16x16 =
    new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/BrinoNo.Revit.SmartAssemblies;component/Resources/ChangeConfiguration_16x16.png", System.UriKind.RelativeOrAbsolute));

  /// <summary>
  /// This field loads EditType_16x16.png, not a file named after the field.
  /// </summary>
  public static System.Windows.Media.Imaging.BitmapImage EditConfiguration16x16 =
    new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/BrinoNo.Revit.SmartAssemblies;component/Resources/EditType_16x16.png", System.UriKind.RelativeOrAbsolute));

  public static System.Windows.Media.Imaging.BitmapImage UpdateAssembly16x16 =
    new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/BrinoNo.Revit.SmartAssemblies;component/Resources/UpdateAssembly_16x16.png", System.UriKind.RelativeOrAbsolute));

  /// <summary>
  /// This field and the one below use an underscore suffix, unlike the other fields.
  /// </summary>
  public static System.Windows.Media.Imaging.BitmapImage FileLocation_16x16 =
    new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/BrinoNo.Revit.SmartAssemblies;component/Resources/FileLocation_16x16.png", System.UriKind.RelativeOrAbsolute));

  public static System.Windows.Media.Imaging.BitmapImage ToolConfig_16x16 =
    new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/BrinoNo.Revit.SmartAssemblies;component/Resources/ToolConfig_16x16.png", System.UriKind.RelativeOrAbsolute));
}
