/*
 * Holds an integer width and height for data binding, with both setters going through the base
 * class's SetProperty.
 */
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.UI.ViewModels
{
    public class ImageDimensionsViewModel : BindableBase
    {
        private int _w;
        private int _h;
        public int W { get { return _w; } set { SetProperty(ref _w, value); } }
        public int H { get { return _h; } set { SetProperty(ref _h, value); } }
    }
}
