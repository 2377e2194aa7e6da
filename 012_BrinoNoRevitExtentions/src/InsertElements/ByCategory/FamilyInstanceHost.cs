using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;

namespace BrinoNo.Revit.Extentions.InsertElements.ByCategory
{
    /// <summary>
    /// How the instances of a family are hosted, as an insert rule's host type.
    /// </summary>
    public static class FamilyInstanceHost
    {
        public static RulesConfiguration.HostType GetFamilyHostType(Document document, FamilySymbol familySymbol)
        {
            switch (HostUtils.GetFamilyHostingBehavior(familySymbol))
            {
                case FamilyHostingBehavior.Wall:
                    return RulesConfiguration.HostType.Wall;
                case FamilyHostingBehavior.Ceiling:
                    return RulesConfiguration.HostType.Ceiling;
                case FamilyHostingBehavior.Face:
                case FamilyHostingBehavior.Floor:
                case FamilyHostingBehavior.Roof:
                    return RulesConfiguration.HostType.Face;
                default:
                    return familySymbol.Family?.FamilyPlacementType == FamilyPlacementType.CurveBased
                        ? RulesConfiguration.HostType.Line
                        : RulesConfiguration.HostType.Point;
            }
        }

        /// <summary>
        /// The host type as it ends the names of the hosting parameters ("Wall Based"...).
        /// </summary>
        public static string TranslateHostTypesBased(RulesConfiguration.HostType hostType)
        {
            return Ac.Mui.Localization.GetString("label" + hostType + "Based", hostType + " Based");
        }
    }
}
