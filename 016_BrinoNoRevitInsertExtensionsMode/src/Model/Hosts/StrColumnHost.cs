using Autodesk.Revit.DB;
using BrinoNo.Revit.InsertExtensions.Common.ExtensionMethods;

namespace BrinoNo.Revit.InsertExtensions.Model.Hosts
{
    /// <summary>
    /// A structural column: its length runs up from its base.
    /// </summary>
    public class StrColumnHost : FamilyInstanceHost
    {
        public StrColumnHost(FamilyInstance familyInstance) : base(familyInstance, false)
        {
        }

        public override Line GetLocationLine() => Element.GetExtentLine(XYZ.BasisZ);
    }
}
