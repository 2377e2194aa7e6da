/*
 * Placement options of smart details, plus the shared transaction name.
 */
namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    public class DetailSettings
    {
        public const string SmartDetailsTransaction = "Smart Details";

        public bool ReverseBeam { get; set; }
    }
}
