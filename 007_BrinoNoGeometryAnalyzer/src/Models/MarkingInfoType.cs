/*
 * Lists the kinds of marking info, either beam or dummy.
 */
namespace BrinoNo.GeometryAnalyzer.Models
{
    public enum MarkingInfoType
    {
        Beam,
        Dummy,
    }
}
