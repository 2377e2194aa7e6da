using BrinoNo.Revit.Extentions.Common.Controls;

namespace BrinoNo.Revit.Extentions.Common.Interfaces
{
    /// <summary>
    /// A controller that puts its own buttons beside the grid of the browser it is given.
    /// </summary>
    public interface IFormModifyElementsGroupingByParametersController
    {
        void InitController(ref ElementBrowser elementBrowser);
    }
}
