using BrinoNo.Revit.WPFStyles.Base;
using BrinoNo.WorkshopDrawings.TextNote;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.TextNote
{
    /// <summary>
    /// The text note settings as their page edits them: changes go straight to the settings; the
    /// offset is shown only where the full settings are.
    /// </summary>
    public class TextNoteGeneralSettingsWrapper : BindableBase
    {
        public TextNoteGeneralSettingsWrapper(TextNoteGeneralSettings model, bool displayFullTextNoteSetting)
        {
            Model = model;
            DisplayFullTextNoteSetting = displayFullTextNoteSetting;
        }

        public TextNoteGeneralSettings Model { get; }

        public bool DisplayFullTextNoteSetting { get; }

        public bool Display
        {
            get => Model.Display;
            set
            {
                Model.Display = value;
                OnPropertyChanged();
            }
        }

        public double Offset
        {
            get => Model.Offset;
            set
            {
                Model.Offset = value;
                OnPropertyChanged();
            }
        }
    }
}
