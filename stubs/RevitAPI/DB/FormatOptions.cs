// Stand-in for Revit's Autodesk.Revit.DB.FormatOptions: how values of one spec are shown (unit, rounding).
namespace Autodesk.Revit.DB
{
    public class FormatOptions
    {
        private ForgeTypeId _unitTypeId;

        public FormatOptions(ForgeTypeId unitTypeId)
        {
            _unitTypeId = unitTypeId;
        }

        public double Accuracy { get; set; } = 1d;

        public ForgeTypeId GetUnitTypeId() => _unitTypeId;
    }
}
