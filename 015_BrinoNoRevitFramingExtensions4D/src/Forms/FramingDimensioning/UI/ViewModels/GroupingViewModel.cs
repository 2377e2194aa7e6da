using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Common.Model;
using BrinoNo.Repository.Repositories.Interfaces;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// The parameters a rule groups its dimensioned elements by: those of the rule's category
    /// that the view allows, and the chosen ones, each shown as the item of that list.
    /// </summary>
    public class GroupingViewModel : ViewModelBaseForDetails
    {
        public ObservableCollection<DisplayModel> Grouping { get; private set; }

        public List<DisplayModel> AvailableGroupings { get; private set; }

        public void ChangeGroupingConfig(
            ObservableCollection<DisplayModel> grouping,
            IGetRepositoryWithCategoryAndId<DisplayModel> groupRepository,
            BuiltInCategory category,
            Func<List<DisplayModel>, List<DisplayModel>> changeGroupingHandle)
        {
            var available = groupRepository.GetForCatagory(category).ToList();
            AvailableGroupings = changeGroupingHandle == null ? available : changeGroupingHandle(available);
            for (int i = 0; i < grouping.Count; i++)
            {
                grouping[i] = LoadDimensionDisplayModels(groupRepository, AvailableGroupings, grouping[i]);
            }
            Grouping = grouping;
            OnPropertyChanged(nameof(AvailableGroupings));
            OnPropertyChanged(nameof(Grouping));
        }
    }
}
