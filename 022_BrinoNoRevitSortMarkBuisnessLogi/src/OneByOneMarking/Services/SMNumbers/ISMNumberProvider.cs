using System.Data;
using BrinoNo.Utilities.SerializationUtils;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Services.SMNumbers
{
    /// <summary>
    /// Fills the next number of a row's group into its result column.
    /// </summary>
    public interface ISMNumberProvider
    {
        string ResultColumn { get; set; }

        SerializableDictionary<string, int> LastNumbers { get; set; }

        DataRow Provide(DataRow row);
    }
}
