/*
 * Copies the material of the frame's main layer onto the frame's beams as their structural
 * material, when the global copy setting is on. The constructor only stores the manager, so each
 * call uses whatever frame and layer info the manager holds at that moment.
 */
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Features.Materials
{
    internal class LayerMaterialToElements
    {
        private readonly WallFramingManager _frameManager;
        public LayerMaterialToElements(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        public void CopyMaterialToAllElements()
        {
            if (GLOBAL_SETTINGS.CopyMaterialFromLayerToElements && _frameManager?.Frame != null)
            {
                // If there is no main layer, InvalidElementId comes back and is still written to
                // every beam.
                ElementId layerMaterial = GetCurrentLayerMaterial();

                var beams = _frameManager.Frame.GetAllFrameBeams(_frameManager.FrameHost.Document, true, false);

                foreach (var beam in beams)
                {
                    FramingParameterUtils.SetParameterValue(beam, BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, layerMaterial);
                }
            }
        }

        private ElementId GetCurrentLayerMaterial()
        {
            if (_frameManager?.Frame?.LayerInfo?.MainLayer?.Layer != null)
                return _frameManager.Frame.LayerInfo.MainLayer.Layer.MaterialId;
            return ElementId.InvalidElementId;
        }
    }
}
