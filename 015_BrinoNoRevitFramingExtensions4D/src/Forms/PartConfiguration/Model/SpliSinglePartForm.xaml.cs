using System;
using System.Windows;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// The modeless window of the split of a single part: the direction horizontal sheets are laid from.
    /// </summary>
    public partial class SpliSinglePartForm : Window
    {
        public SpliSinglePartForm()
        {
            InitializeComponent();
            directionCombobox.ItemsSource = Enum.GetValues(typeof(HorizontalSheathingDirection));
        }
    }
}
