/*
 * Pairs one layer of the current wall with the connected wall's layer it joins to; both corner
 * joiners return lists of these pairs.
 */
using BrinoNo.CompoundStructureExtensions.Classes;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins
{
    public class ConnectedLayer
    {
        public CompoundStructureLayerInfo CurrentLayer { get; set; }
        public CompoundStructureLayerInfo LastConnectedLayer { get; set; }
        
        public ConnectedLayer(CompoundStructureLayerInfo currentLayer, CompoundStructureLayerInfo lastConnectedLayer)
        {
            CurrentLayer = currentLayer;
            LastConnectedLayer = lastConnectedLayer;
        }
    }
}
