using System.Collections.Generic;
using System.Linq;
using BrinoNo.Common.Model;
using BrinoNo.Repository.Repositories.Interfaces;

namespace BrinoNo.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// Items of a document listed by id and name; an item is found by its id among them.
    /// </summary>
    public abstract class DisplayModelRepository : IGetRepositoryWithMaybe<DisplayModel>
    {
        public abstract IEnumerable<DisplayModel> Get();

        public Maybe<DisplayModel> Get(string id)
        {
            var item = Get().FirstOrDefault(x => x.Id == id);
            return item == null ? Maybe<DisplayModel>.None : Maybe<DisplayModel>.Some(item);
        }
    }
}
