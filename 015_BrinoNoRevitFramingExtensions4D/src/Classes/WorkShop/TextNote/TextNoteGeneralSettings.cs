namespace BrinoNo.WorkshopDrawings.TextNote
{
    /// <summary>
    /// Whether dimensions get text notes, and how far from the dimension line a note is written.
    /// </summary>
    public class TextNoteGeneralSettings
    {
        public bool Display { get; set; }

        public double Offset { get; set; }
    }
}
