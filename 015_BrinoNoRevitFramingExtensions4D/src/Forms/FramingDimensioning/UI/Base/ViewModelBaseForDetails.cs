using System.Collections.Generic;
using System.Linq;
using BrinoNo.Common.Model;
using BrinoNo.Repository.Repositories.Interfaces;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Interfaces;
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base
{
    /// <summary>
    /// Base of the dimensioning windows' view models: CloseView raises Close with the dialog
    /// result.
    /// </summary>
    public class ViewModelBaseForDetails : ViewModelBase, IClosableViewModel
    {
        /// <summary>
        /// The item of a list with the id of the stored choice, so that the list shows it chosen;
        /// one the list does not hold is looked up in the repository, and a choice found nowhere
        /// is kept as stored.
        /// </summary>
        public DisplayModel LoadDimensionDisplayModels(IGetRepositoryWithMaybe<DisplayModel> repository, IEnumerable<DisplayModel> loaded, DisplayModel stored)
        {
            if (stored == null)
            {
                return null;
            }
            var item = loaded?.FirstOrDefault(x => x.Id == stored.Id);
            if (item != null)
            {
                return item;
            }
            var found = repository.Get(stored.Id);
            return found.HasValue ? found.Value : stored;
        }
    }
}
