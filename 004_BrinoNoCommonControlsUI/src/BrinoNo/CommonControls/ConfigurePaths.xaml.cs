using System.Windows;
using BrinoNo.Common.UI;
using BrinoNo.CommonControls.DTO;

namespace BrinoNo.CommonControls
{
    /// <summary>
    /// Lets the user choose the local or the network folder of the configuration files; OK saves
    /// the choice.
    /// </summary>
    public partial class ConfigurePaths : Window
    {
        public ConfigurePaths(string helpUrl)
        {
            InitializeComponent();
            WindowHelpCommand.SetWindowHelpCommand(this, helpUrl);
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as ConfigurationPathConfig)?.Save();
            DialogResult = true;
        }
    }
}
