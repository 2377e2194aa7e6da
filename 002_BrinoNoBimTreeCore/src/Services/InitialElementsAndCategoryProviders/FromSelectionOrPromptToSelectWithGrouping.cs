/*
 * Finds the starting elements and categories. If the UI document has valid selected elements,
 * those elements and their categories are returned at once. Otherwise a modal category-selection
 * window is built and shown, and only the chosen and available categories are returned, with no
 * elements. Returns null when the window does not close with a true result.
 */
using System.Linq;
using BrinoNo.BimCore.Data;
using BrinoNo.BimCore.Models.BimElement;
using BrinoNo.BimCore.Services.CategoryProviders;
using BrinoNo.BimCore.Utils;
using BrinoNo.BimTreeCore.Services.CategoryProviders;
using BrinoNo.BimTreeCore.Models.Categories;
using BrinoNo.BimTreeCore.UI.Categories;
using BrinoNo.ElementExtentions;
using Autodesk.Revit.DB;

namespace BrinoNo.BimTreeCore.Services.InitialElementsAndCategoryProviders
{
    public class FromSelectionOrPromptToSelectWithGrouping : IInitialManageBimDataProvider
    {
        public ElementsAndCategories Provide(DocumentContainer item)
        {
            var elementsAndDocInstances = SelectionUtils.GetValidSelectedElements(item.UiDoc);
            if (elementsAndDocInstances.Any())
            {
                return new ElementsAndCategories
                {
                    Categories = elementsAndDocInstances.GetCategories().Select(x => (BuiltInCategory) x.Id.IntegerValue),
                    Elements = elementsAndDocInstances
                };
            }

            // The window's list is built from the categories of this container's model elements,
            // wrapped into sorted view models by CategoriesVMProvider.
            var categoryProvider = new CategoriesByModelElementsProvider(item);
            var vmProvider = new CategoriesVMProvider(item, categoryProvider);
            var vm = new CategoriesSelectionWithGroupingViewModel(item, vmProvider);
            var wnd = new CategoriesWithGroupingSelectMainView(vm);

            if (wnd.ShowDialog() == true)
            {
                // The view model is read back from DataContext; if that is not this type, vm is
                // null and both category properties come back null.
                vm = wnd?.DataContext as CategoriesSelectionWithGroupingViewModel;
                return new ElementsAndCategories
                {
                    Categories = vm?.SelectedCategories,
                    AvailableCategories = vm?.AllCategories
                };
            }

            return null;
        }
    }
}
