/*
 * Wraps a sheet configuration in two bindable commands; both call one method that sets IsChecked
 * in place on the configuration's view entries.
 */
using System.Linq;
using System.Windows.Input;
using Autodesk.Revit.UI;
using BrinoNo.Revit.SmartViews.SheetConfiguration.DataModels;
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Revit.SmartViews.SheetConfiguration
{
    /// <summary>
    /// The commands of the views tab: check or uncheck every available view.
    /// </summary>
    public class SheetConfigManagerWithCommands
    {
        private readonly SheetConfigurationWorkShopManager _data;

        public SheetConfigManagerWithCommands(UIApplication uiApp, SheetConfigurationWorkShopManager data)
        {
            _data = data;
            CheckAll = new RelayCommandWithRS(x => SetChecked(true));
            UncheckAll = new RelayCommandWithRS(x => SetChecked(false));
        }

        public ICommand CheckAll { get; }

        public ICommand UncheckAll { get; }

        private void SetChecked(bool isChecked)
        {
            // The list is read through _data on each call, so a list replaced by sorting is still
            // reached; views left unavailable by AttachDocViewsToConfig keep their state.
            foreach (var config in _data.SelectedViews.SheetViewConfigs.Where(x => x.IsAvailable))
            {
                config.IsChecked = isChecked;
            }
        }
    }
}
