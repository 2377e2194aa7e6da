using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Common.Model;

namespace BrinoNo.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// The types of one class (and category, where one is named) in a document, by element id
    /// and name: the dimension types or tag types a rule can choose.
    /// </summary>
    public class ElementTypesRepository : DisplayModelRepository
    {
        private readonly Document _document;
        private readonly Type _typeClass;
        private readonly BuiltInCategory _category;

        public ElementTypesRepository(Document document, Type typeClass, BuiltInCategory category = BuiltInCategory.INVALID)
        {
            _document = document;
            _typeClass = typeClass;
            _category = category;
        }

        public override IEnumerable<DisplayModel> Get()
        {
            var collector = new FilteredElementCollector(_document).OfClass(_typeClass);
            if (_category != BuiltInCategory.INVALID)
            {
                collector = collector.OfCategory(_category);
            }
            return collector.Select(x => new DisplayModel(x.Id.IntegerValue.ToString(), x.Name)).ToList();
        }
    }
}
