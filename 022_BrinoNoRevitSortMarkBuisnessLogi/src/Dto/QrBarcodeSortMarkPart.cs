namespace BrinoNo.Revit.SortMark.Dto
{
    /// <summary>
    /// A stored part of the encoded text: the parameter it reads, by Guid, and how the value is
    /// cut and framed.
    /// </summary>
    public class QrBarcodeSortMarkPart
    {
        public string Guid { get; set; }
        public int Spaces { get; set; }
        public int StartNr { get; set; } = 1;
        public string Prefix { get; set; }
        public string Suffix { get; set; }
        public bool Letters { get; set; }
        public string SplitBy { get; set; }
        public int TakeMember { get; set; }
        public int TakeSymbols { get; set; }
        public int RemoveSymbols { get; set; }
        public bool LineBreak { get; set; }
        public bool AppendUnits { get; set; }
    }
}
