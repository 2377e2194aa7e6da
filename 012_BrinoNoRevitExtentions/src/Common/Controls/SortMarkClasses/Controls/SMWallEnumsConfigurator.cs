using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls
{
    /// <summary>
    /// Edits the wall-function marks of a wall numbering configuration.
    /// </summary>
    public class SMWallEnumsConfigurator : SMEnumsConfigurator
    {
        public SMWallEnumsConfigurator()
        {
            Name = "SMWallEnumsConfigurator";
        }

        protected override bool Shows(SMEnum smEnum)
        {
            return smEnum is SMEnumWallFunction;
        }
    }
}
