/*
 * Opens the smart-tags configuration window for the active document and returns the window's
 * result. Smart-tags setup and the static document come first. The window is then created and its
 * dictionaries injected. The tree, selection and main view models are wired to that same window
 * and to one shared event aggregator. Window settings are bound to a file just before the window
 * is shown.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration;
using BrinoNo.Common.UI;
using BrinoNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingExtensions4D;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using BrinoNo.Revit.SmartTags.TreeView;
using Autodesk.Revit.UI;
using Prism.Events;
using System.Windows.Media.Imaging;

namespace BrinoNo.Revit.SmartTags
{
  public class ShowTagsConfiguration
  {
    public static bool Show(UIApplication uiApp, BitmapImage imgDoc = null)
    {
      // Passing true forces the filters to be rebuilt even when the document path has not changed.
      SmartTagsInitializer.PrepareSmartTags(uiApp, null, true);
      GLOBAL_SETTINGS.DocumentStatic = uiApp.ActiveUIDocument.Document;
      TreeConfigMainWindow view = new TreeConfigMainWindow("D1CE403F-9D94-4ADE-A960-B9B98A9D57A5", true, imgDoc);
      TreeConfigWindowHelper.SetTemplateDictionaries(view);
      MainTreeViewModelProvider.InjectPlusMinusTabDictionary(view);
      ConfigurationFileRepository<TaggingConfiguration> repository = TaggingRepository.GetRepository();
      // One aggregator instance is passed to all three view models below so their events reach
      // each other.
      EventAggregator eventAggregator = new EventAggregator();
      TaggingTreeViewModel treeViewModel = new TaggingTreeViewModel(view, eventAggregator, uiApp);
      TaggingTreeConfigurationSelectionViewModel selectionViewModel = new TaggingTreeConfigurationSelectionViewModel(view, treeViewModel, repository, eventAggregator);
      TaggingMainTreeViewModel mainViewModel = new TaggingMainTreeViewModel(view, eventAggregator, treeViewModel, selectionViewModel);
      ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(view, "SmartTagsConfigView.xml", true);
      return mainViewModel.ShowView();
    }
  }
}
