/*
 * Revit command entry that opens the smart-tags panel. It keeps a title image, defaulting to a
 * packaged icon, and on Start builds a new main view model and hands it to an OpenAsyncView
 * launcher.
 */
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.SmartTags.QuickMenu;
using Autodesk.Revit.UI;
using System;
using System.Windows.Media.Imaging;

namespace BrinoNo.Revit.SmartTags
{
  public class ShowSmartTagsPanel : ICommandStart
  {
    private BitmapImage _titleImg;

    public ShowSmartTagsPanel(BitmapImage titleImg)
    {
      if (titleImg == null)
        titleImg = new BitmapImage(new Uri("pack://application:,,,/BrinoNo.Revit.SmartTags;component/Images/SmartTags16.png", UriKind.RelativeOrAbsolute));
      this._titleImg = titleImg;
    }

    public Result Start(UIApplication UiApp)
    {
      // A new panel is created only when the static Disposed flag is true; otherwise Cancelled is
      // returned and nothing is built.
      return !SmartTagsAsyncMainViewVM.Disposed ? Result.Cancelled : new OpenAsyncView(false, this._titleImg, (IMovableMenuViewMainVM) new SmartTagsAsyncMainViewVM(this._titleImg, false, UiApp)).Start(UiApp);
    }
  }
}
