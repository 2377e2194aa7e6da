using System.Windows;
using System.Windows.Media;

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
            if (WindowIcon != null) { Icon = WindowIcon; }
            DataContext = vm;
            if (vm != null)
                vm.Close += OnClose;
            Closed += (s, e) =>
            {
                if (vm != null)
                    vm.Close -= OnClose;
            };
        }

        /// <summary>
        /// Shared by all instances and applied only in the constructor.
        /// </summary>
        public static ImageSource WindowIcon { get; set; }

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
