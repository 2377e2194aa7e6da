/*
 * Enumerations for a view's file state, for where a drafting view or legend comes from, and for
 * the font source; ViewSource members carry a resource key and an English label.
 */
using BrinoNo.Revit.Excel2R.UI.Converters;

namespace BrinoNo.Revit.Excel2R.Models
{
    public enum ViewState
    {
        Ok = 0,
        FileNotFound = 1,
        FileModified = 2

    }

    public enum ViewSource
    {
        [EnumLocalized("radioButtonCreateView", "Create New Drafting View")]
        NewDrafting,
        [EnumLocalized("radioButtonSelectView", "Select Existing Drafting View")]
        ExistingDrafting,
        [EnumLocalized("radioButtonSelectLegend", "Select Existing Legend")]
        ExistingLegend
    }

    public enum FontSource
    {
        Excel,
        Revit,
        Mapping
    }
}
