/*
 * Holds a size-converter model for a view to bind to; the constructor sets it once, and replacing
 * it later raises a change notice through SetProperty.
 */
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Revit.Excel2R.UI.ViewModel.SizeConverter;

public class SizeConverterMainViewModel : ViewModelBaseWithUIValidation
{
    private SizeConverterModel _sizeConverterM;

    public SizeConverterModel SizeConverterM
    {
        get => _sizeConverterM;
        set => SetProperty(ref _sizeConverterM, value);
    }
    
    public SizeConverterMainViewModel(SizeConverterModel sizeConverterModel)
    {
        SizeConverterM = sizeConverterModel;
    }
}
