/*
 * Shows the one-by-one marking window bound to the given view model, titled with the same
 * localized string the marking transaction is named with.
 */
using System.Windows;
using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.ViewModels;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Views
{
    public partial class OneByOneMarkingMainView : Window
    {
        public OneByOneMarkingMainView(OneByOneMarkingViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
            Title = Localization.GetString("cSortElementsByMarkOneByOne");
        }
    }
}
