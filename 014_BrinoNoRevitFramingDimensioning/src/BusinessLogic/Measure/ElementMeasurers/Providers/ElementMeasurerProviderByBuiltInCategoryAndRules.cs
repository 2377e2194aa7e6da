using Autodesk.Revit.DB;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers.Providers
{
    /// <summary>
    /// The measurer for an element by its category: elements of model categories are measured
    /// between their faces; others have none.
    /// </summary>
    public class ElementMeasurerProviderByBuiltInCategoryAndRules
    {
        private readonly ElementMeasureRule _rule;
        private readonly View _view;

        public ElementMeasurerProviderByBuiltInCategoryAndRules(DocumentContainer documentContainer, ElementMeasureRule rule, View view)
        {
            _rule = rule;
            _view = view;
        }

        public IElementMeasurer Provide(Element element)
        {
            if (element?.Category == null || element.Category.CategoryType != CategoryType.Model)
            {
                return null;
            }
            return new ElementFacesMeasurer(_rule, _view);
        }
    }
}
