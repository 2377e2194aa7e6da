using Ac.Mui;
using Autodesk.Revit.DB;
using BrinoNo.Common.ValueChecking.Interfaces;
using BrinoNo.Common.ValueConverter.Implementations;

namespace BrinoNo.Common.ValueChecking.Implementations
{
    /// <summary>
    /// Accepts text that reads as a number in the document's display unit of the given spec,
    /// with or without the unit symbol.
    /// </summary>
    public class ApiValueChecker : IValueCheckForObject
    {
        private readonly Document _doc;
        private readonly ForgeTypeId _unitType;

        public ApiValueChecker(Document doc, ForgeTypeId unitType)
        {
            _doc = doc;
            _unitType = unitType;
            CheckMessage = Localization.GetString("messageValueMustBeNumberInProjectUnits", "Value must be a number in project units") + " (" + DocumentUnits.Symbol(_doc, _unitType).Trim() + ").";
        }

        public string CheckMessage { get; set; }

        public bool CheckValue(object val)
        {
            return DocumentUnits.TryParse(_doc, _unitType, val?.ToString(), out _);
        }
    }
}
