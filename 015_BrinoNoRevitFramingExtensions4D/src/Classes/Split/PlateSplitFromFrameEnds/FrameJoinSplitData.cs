namespace BrinoNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds
{
    /// <summary>
    /// How a plate is split or shortened at a frame end: at the stud with StudNumber (counted from
    /// 1 at the end), lengthened past it by LengthenDistance (feet).
    /// </summary>
    public class FrameJoinSplitData
    {
        public bool Split { get; set; }

        public bool Shorten { get; set; }

        public int StudNumber { get; set; }

        public double LengthenDistance { get; set; }

        public bool CutEndByConnectionAngle { get; set; }

        public bool HasSplitAndValidStudNumber()
        {
            return Split && StudNumber > 0;
        }

        public bool HasShortenAndValidStudNumber()
        {
            return Shorten && StudNumber > 0;
        }
    }
}
