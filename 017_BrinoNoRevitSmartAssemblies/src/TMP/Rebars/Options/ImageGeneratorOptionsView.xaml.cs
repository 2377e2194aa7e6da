/*
 * Options dialog whose OK button sets DialogResult to true, which closes it, so ShowDialog returns
 * true.
 */
using System.Windows;

namespace BrinoNo.Revit.SmartAssemblies.TMP.Rebars.Options
{
    public partial class ImageGeneratorOptionsView : Window
    {
        public ImageGeneratorOptionsView()
        {
            InitializeComponent();
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
