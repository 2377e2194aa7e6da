using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Common.Model;
using BrinoNo.Repository.Repositories.Interfaces;

namespace BrinoNo.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// The parameters that the elements of a document carry, by name, for all elements or for
    /// the elements of one category: what a rule writes beside its dimensions or groups its
    /// elements by.
    /// </summary>
    public class CategoryParametersRepository : DisplayModelRepository, IGetRepositoryWithCategoryAndId<DisplayModel>
    {
        private readonly Document _document;

        public CategoryParametersRepository(Document document)
        {
            _document = document;
        }

        public override IEnumerable<DisplayModel> Get()
        {
            return ParametersOf(new FilteredElementCollector(_document).WhereElementIsNotElementType());
        }

        public IEnumerable<DisplayModel> GetForCatagory(BuiltInCategory category)
        {
            return ParametersOf(new FilteredElementCollector(_document).WhereElementIsNotElementType().OfCategory(category));
        }

        private static List<DisplayModel> ParametersOf(IEnumerable<Element> elements)
        {
            return elements.SelectMany(x => x.GetOrderedParameters())
                .Select(x => x.Definition.Name)
                .Distinct()
                .OrderBy(x => x)
                .Select(x => new DisplayModel(x, x))
                .ToList();
        }
    }
}
