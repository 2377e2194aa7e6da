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
            _layers = layers.Select((l, i) => new CompoundStructureLayer(l.Width, l.Function, l.MaterialId) { LayerId = i }).ToList();
        }

        private readonly int[] _shellLayers = new int[2];

        public static CompoundStructure CreateSimpleCompoundStructure(IList<CompoundStructureLayer> layers)
        {
            if (layers == null) throw new System.ArgumentNullException(nameof(layers));
            return new CompoundStructure(layers);
        }

        public IList<CompoundStructureLayer> GetLayers() => new CompoundStructure(_layers)._layers;

        public double GetWidth() => _layers.Sum(l => l.Width);

        /// <summary>
        /// The exterior shell is the first layers, the interior shell the last; all others are the core.
        /// </summary>
        public void SetNumberOfShellLayers(ShellLayerType shellLayerType, int numLayers)
        {
            if (numLayers < 0 || numLayers + _shellLayers[1 - (int)shellLayerType] >= _layers.Count)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The core must keep at least one layer.", nameof(numLayers));
            _shellLayers[(int)shellLayerType] = numLayers;
        }

        public int GetFirstCoreLayerIndex() => _shellLayers[(int)ShellLayerType.Exterior];

        public int GetLastCoreLayerIndex() => _layers.Count - 1 - _shellLayers[(int)ShellLayerType.Interior];

        internal CompoundStructure Copy()
        {
            var copy = new CompoundStructure(_layers);
            _shellLayers.CopyTo(copy._shellLayers, 0);
            return copy;
        }
    }
}
