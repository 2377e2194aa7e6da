/*
 * Builds a filter that accepts members whose structural material belongs to the wood material
 * class.
 */
using Autodesk.Revit.DB;
using BrinoNo.Common.Filtering.Implementations.Filters.ElementFilters;
using BrinoNo.Common.Filtering.Interfaces;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams
{
    public static class GirderSideBeamsProvider
    {
        public const string WoodMaterialClass = "Wood";

        /// <summary>
        /// The members whose structural material, their own or their type's, is of the wood class.
        /// </summary>
        public static IFilter<Element> GetStrMaterialFilter()
        {
            return new ElementPredicateFilter(x =>
            {
                var type = x.Document.GetElement(x.GetTypeId());
                // The instance's material parameter wins; the type's is read only when the
                // instance has no such parameter.
                var materialId = x.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM)?.AsElementId()
                    ?? type?.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM)?.AsElementId();
                // No material, or an id that is not a Material, gives false; the class must match
                // "Wood" exactly.
                return (materialId == null ? null : x.Document.GetElement(materialId) as Material)?.MaterialClass == WoodMaterialClass;
            });
        }
    }
}
