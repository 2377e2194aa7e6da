/*
 * Lists the ways two curves can relate: none, equal or common.
 */
namespace BrinoNo.GeometryAnalyzer.Models
{
    public enum CurvesConnectionType
    {
        None,
        AreEqual,
        Common
    }
}
