/*
 * Turns each Category from an injected provider into a CategoryVM and returns them ordered by name
 * with an alphanumeric comparer. Collect is a lazy iterator and OrderBy is deferred, so the inner
 * provider is queried only when the result is enumerated, and each enumeration builds new view
 * models.
 */
using System.Collections.Generic;
using System.Linq;
using BrinoNo.BimCore.Services.CategoryProviders;
using BrinoNo.BimCore.Services.ElementFilterProviders;
using BrinoNo.BimCore.Services.ElementProviders;
using BrinoNo.BimTreeCore.Models.Categories;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.Utilities.Comparers;
using Autodesk.Revit.DB;

namespace BrinoNo.BimTreeCore.Services.CategoryProviders
{
    public class CategoriesVMProvider : IProvider<IEnumerable<CategoryVM>>
    {
        private DocumentContainer _docH;
        private IProvider<IEnumerable<Category>> _categoriesProvider;

        public CategoriesVMProvider(DocumentContainer docH,IProvider<IEnumerable<Category>> categoriesProvider)
        {
            _docH = docH;
            _categoriesProvider = categoriesProvider;
        }

        public IEnumerable<CategoryVM> Provide()
        {
            // OrderBy is stable, so names the comparer treats as equal keep the order the inner
            // provider gave them.
            return Collect().OrderBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>());
        }

        IEnumerable<CategoryVM> Collect()
        {
            var categories = _categoriesProvider.Provide();
            foreach (var cat in categories)
            {
                // Every view model gets its own new ElementsProviderByCategories over
                // _docH.AllDocumentsInfo; no provider instance is shared between categories.
                yield return new CategoryVM
                {
                    Cat = cat,
                    ElementsByCategoriesProvider = new ElementsProviderByCategories(_docH.AllDocumentsInfo,
                        new CategoryNotTypeElementsFilterProvider())
                };
            }
        }
    }
}
