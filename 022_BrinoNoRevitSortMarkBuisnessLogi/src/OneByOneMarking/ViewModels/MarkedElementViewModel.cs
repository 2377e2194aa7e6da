using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Models;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.ViewModels
{
    /// <summary>
    /// A marked element as the marking window lists it.
    /// </summary>
    public class MarkedElementViewModel
    {
        public MarkedElementViewModel(MarkedElementModel model)
        {
            Model = model;
        }

        public MarkedElementModel Model { get; }

        public string Mark => Model.Mark;

        public string Name => Model.E?.Name;

        public int Id => Model.E?.Id.IntegerValue ?? -1;
    }
}
