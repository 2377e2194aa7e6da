using BrinoNo.Common.Model;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using BrinoNo.Revit.WPFStyles.Base;
using Prism.Events;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// What a rule places in one kind of view: the tag, and the events its dimensions publish.
    /// </summary>
    public abstract class MeasureDetailsWrapperBase : BindableBase
    {
        private DisplayModel _tagType;

        protected MeasureDetailsWrapperBase(ElementViewType viewType)
        {
            ViewType = viewType;
        }

        public IEventAggregator EventAggregator { get; } = new EventAggregator();

        public ElementViewType ViewType { get; }

        public DisplayModel TagType { get => _tagType; set => SetProperty(ref _tagType, value); }
    }
}
