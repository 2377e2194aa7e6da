using System.Windows;

namespace BrinoNo.BimTreeCore.UI.Categories
{
    /// <summary>
    /// Dialog over a CategoriesSelectionWithGroupingViewModel; it closes with the result the view
    /// model gives.
    /// </summary>
    public partial class CategoriesWithGroupingSelectMainView : Window
    {
        public CategoriesWithGroupingSelectMainView(CategoriesSelectionWithGroupingViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
            if (vm != null)
                vm.Close += OnClose;
            Closed += (s, e) =>
            {
                if (vm != null)
                    vm.Close -= OnClose;
            };
        }

        private void OnClose(bool result)
        {
            try
            {
                DialogResult = result;
            }
            catch (System.InvalidOperationException)
            {
                Close();
            }
        }
    }
}
