namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    /// <summary>
    /// Why a mark could not be written to an element.
    /// </summary>
    public enum RenumberSetParameterResult
    {
        Fail,
        NoAccess,
        ParameterSetProblem
    }
}
