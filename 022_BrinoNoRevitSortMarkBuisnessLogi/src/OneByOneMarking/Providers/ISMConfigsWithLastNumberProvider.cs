using Autodesk.Revit.DB;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Providers
{
    /// <summary>
    /// The numbering setups offered for an element, with the one to preselect.
    /// </summary>
    public interface ISMConfigsWithLastNumberProvider
    {
        SMConfigsWithLastNumberProviderResult Provide(Element e);
    }
}
