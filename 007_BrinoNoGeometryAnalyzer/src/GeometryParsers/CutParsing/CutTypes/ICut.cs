using BrinoNo.GeometryAnalyzer.Enums;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A cut in machining terms: its kind, the side it is made from and what it was parsed from.
    /// </summary>
    public interface ICut
    {
        CutType Type { get; }
        CutPosition Position { get; }
        CutInfo CutInfo { get; }
    }
}
