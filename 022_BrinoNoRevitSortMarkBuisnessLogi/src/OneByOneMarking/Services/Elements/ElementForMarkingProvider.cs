/*
 * Asks the user to pick one element in the model through a selection filter that it keeps across
 * calls, and records each pick in that filter so later prompts start from the updated state.
 */
namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Services.Elements
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI.Selection;
    using BrinoNo.ElementExtentions;
    using BrinoNo.Common.ValueProviders.Interfaces;
    using Autodesk.Revit.UI;
    using BrinoNo.Revit.SortMark.BuisnessLogic.Selection.Filters;
    using BrinoNo.ElementUtils;
    using Ac.Mui;

    public class ElementForMarkingProvider : IProvider<Element>
    {
        DocumentContainer _docH;
        SelectionFilterForMarkingOneByOne _selectionFilterForMarkingOne;

        public ElementForMarkingProvider(DocumentContainer docH, SelectionFilterForMarkingOneByOne selectionFilterForMarkingOne)
        {
            _docH = docH;
            _selectionFilterForMarkingOne = selectionFilterForMarkingOne;
        }

        public Element Provide()
        {
            Element selectedElement = null;
            // Any exception from the prompt or the bookkeeping is swallowed and becomes a null
            // result, which the marking loop treats as the end of picking.
            try
            {
                selectedElement = SelectionUtils.PromptUserToSelectInModel(_docH.UiApp, ObjectType.Element, _selectionFilterForMarkingOne, Localization.GetString("messagePleaseSelectElementForMarking"), true);
                if (selectedElement != null)
                {
                    _selectionFilterForMarkingOne.AlreadySelectedGuids.Add(selectedElement.UniqueId);
                    // After each pick, the filter's category is taken from the picked element.
                    _selectionFilterForMarkingOne.CategoryId = selectedElement.Category.Id.IntegerValue;
                }
            }
            catch
            { }
            return selectedElement;
        }
    }
}
