/*
 * Enumerates category tabs: model, annotation, analytical, plus None.
 */
namespace BrinoNo.BimTreeCore.Dto
{
    public enum CategoryTab
    {
        None,
        ModelCategories,
        AnnotationCategories,
        AnalyticalCategories
    }
}
