// The namespace the layer type selector imports; it holds none of the types the selector uses.
namespace BrinoNo.Revit.FramingExtensions4D.Core.CompoundFraming
{
}
