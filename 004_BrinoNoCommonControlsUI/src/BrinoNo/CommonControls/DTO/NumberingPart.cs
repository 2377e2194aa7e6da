/*
 * Holds the settings of one segment of a composed mark as plain settable properties and does no
 * formatting itself. The parameterless constructor leaves StartNr at 1 and every other property at
 * its default. The full constructor sets every property except IsMainCalculatedPart.
 */
namespace BrinoNo.CommonControls.DTO
{
    /// <summary>
    /// One part of a composed mark: the parameter whose value it takes and how that value is cut,
    /// padded and framed.
    /// </summary>
    public class NumberingPart<T>
    {
        public NumberingPart()
        {
        }

        public NumberingPart(T parameter, int spaces, int startNr, string prefix, string suffix, bool letters,
            string splitBy, int takeMember, int takeSymbols, int removeSymbols, bool lineBreak, bool appendUnits)
        {
            Parameter = parameter;
            Spaces = spaces;
            StartNr = startNr;
            Prefix = prefix;
            Suffix = suffix;
            Letters = letters;
            SplitBy = splitBy;
            TakeMember = takeMember;
            TakeSymbols = takeSymbols;
            RemoveSymbols = removeSymbols;
            LineBreak = lineBreak;
            AppendUnits = appendUnits;
        }

        public T Parameter { get; set; }
        public int Spaces { get; set; }
        /// <summary>
        /// Stays 1 only with the parameterless constructor; the full constructor overwrites it with
        /// whatever it is given, 0 included.
        /// </summary>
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
        /// <summary>
        /// Neither constructor sets this, so it stays false until it is assigned.
        /// </summary>
        public bool IsMainCalculatedPart { get; set; }
    }
}
