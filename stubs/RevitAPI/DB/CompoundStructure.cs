// Stand-in for Revit's Autodesk.Revit.DB.CompoundStructure: the layers of a host type, listed from the exterior side to the interior side.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class CompoundStructure
    {
        private readonly List<CompoundStructureLayer> _layers;

        private CompoundStructure(IEnumerable<CompoundStructureLayer> layers)
        {
            _layers = layers.Select(l => new CompoundStructureLayer(l.Width, l.Function, l.MaterialId)).ToList();
        }

        public int LayerCount => _layers.Count;

        public static CompoundStructure CreateSimpleCompoundStructure(IList<CompoundStructureLayer> layers)
        {
            if (layers == null) throw new System.ArgumentNullException(nameof(layers));
            return new CompoundStructure(layers);
        }

        public IList<CompoundStructureLayer> GetLayers() => new CompoundStructure(_layers)._layers;

        public double GetWidth() => _layers.Sum(l => l.Width);
    }
}
