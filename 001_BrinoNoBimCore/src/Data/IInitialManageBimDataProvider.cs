using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;

namespace BrinoNo.BimCore.Data
{
    /// <summary>
    /// Supplies the categories and elements a manager opens with; null when the user cancels.
    /// </summary>
    public interface IInitialManageBimDataProvider : IValueProvider<DocumentContainer, ElementsAndCategories>
    {
    }
}
