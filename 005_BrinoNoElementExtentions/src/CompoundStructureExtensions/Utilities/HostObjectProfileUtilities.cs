using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.CompoundStructureExtensions.Classes;

namespace BrinoNo.CompoundStructureExtensions.Utilities
{
    public static class HostObjectProfileUtilities
    {
        /// <summary>
        /// A virtual layer is added outside the external side of exterior walls.
        /// </summary>
        public static bool AddVirtualExternalLayerToExternalWalls;

        /// <summary>
        /// Virtual layers are added on both sides of interior walls.
        /// </summary>
        public static bool AddBothVirtualLayersForInternalWalls;

        /// <summary>
        /// The layers of the host's type from its interior face to its exterior face, each with its
        /// centre line; none when the type has no compound structure.
        /// </summary>
        public static List<CompoundStructureLayerInfo> GetAllLayers(this HostObject host)
        {
            var result = new List<CompoundStructureLayerInfo>();
            CompoundStructure structure = (host?.Document?.GetElement(host.GetTypeId()) as HostObjAttributes)?.GetCompoundStructure();
            if (structure == null)
                return result;
            IList<CompoundStructureLayer> layers = structure.GetLayers();
            Curve location = (host.Location as LocationCurve)?.Curve;
            XYZ normal = host.GetHostObjectNormal();
            double offset = structure.GetWidth() / 2;
            for (int i = 0; i < layers.Count; i++)
            {
                offset -= layers[i].Width / 2;
                Curve center = location?.CreateTransformed(Transform.CreateTranslation(normal * offset));
                offset -= layers[i].Width / 2;
                result.Insert(0, new CompoundStructureLayerInfo(host, layers[i],
                    i >= structure.GetFirstCoreLayerIndex() && i <= structure.GetLastCoreLayerIndex(),
                    i < structure.GetFirstCoreLayerIndex(), center));
            }
            return result;
        }

        /// <summary>
        /// The direction from the host's interior face to its exterior face: a wall's orientation,
        /// up for floors and roofs.
        /// </summary>
        public static XYZ GetHostObjectNormal(this HostObject host)
        {
            return host is Wall wall ? wall.Orientation : XYZ.BasisZ;
        }
    }
}
