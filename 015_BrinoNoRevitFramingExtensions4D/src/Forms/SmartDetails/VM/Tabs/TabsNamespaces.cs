// The namespace the smart-details tabs import; it holds none of the types the tabs use.
namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
}
