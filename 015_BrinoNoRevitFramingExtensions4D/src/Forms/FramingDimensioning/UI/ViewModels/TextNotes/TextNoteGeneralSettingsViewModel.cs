/*
 * Exposes text note general settings as a view model by subclassing the settings wrapper and
 * passing the model and display flag to it unchanged.
 */
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.TextNote;
using BrinoNo.WorkshopDrawings.TextNote;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TextNotes;

public class TextNoteGeneralSettingsViewModel : TextNoteGeneralSettingsWrapper
{
    /// <summary>
    /// Adds no state or logic of its own, so any change to how these settings behave belongs in the
    /// base wrapper.
    /// </summary>
    public TextNoteGeneralSettingsViewModel(TextNoteGeneralSettings model, bool displayFullTextNoteSetting) : base(model, displayFullTextNoteSetting)
    {
    }
}
