using Autodesk.Revit.DB;
using BrinoNo.GeometryAnalyzer.ValueObjects;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement
{
    public static class AssemblyViewTypeUtiltes
    {
        /// <summary>
        /// The directions of an assembly: X left to right, Z bottom to top, seen from its -Y side.
        /// </summary>
        public static FrameVectors GetAssemblyVectors(Transform assemblyTransform)
        {
            return new FrameVectors(FrameVectorBase.Create(assemblyTransform.BasisY.Negate(), assemblyTransform.BasisX, assemblyTransform.BasisZ));
        }

        /// <summary>
        /// How a view of the kind made for the assembly faces before it is turned: X right, Y up and
        /// Z towards the viewer, at the assembly's origin.
        /// </summary>
        public static Transform FromAssemblyTransformToView(RevitAssemblyViewType viewType, Transform assemblyTransform)
        {
            var axes = DetailViewMakeshiftAssemblyUpdater.GetOrientation(viewType, GetAssemblyVectors(assemblyTransform));
            var result = Transform.Identity;
            result.Origin = assemblyTransform.Origin;
            result.BasisX = axes[0];
            result.BasisY = axes[1];
            result.BasisZ = axes[2];
            return result;
        }
    }
}
