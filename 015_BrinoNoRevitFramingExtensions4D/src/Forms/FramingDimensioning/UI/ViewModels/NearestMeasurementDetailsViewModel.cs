/*
 * Supplies one direction of a nearest-element measurement panel, holding the current rule and
 * measurement details and the option lists that the view binds to. Dimension and tag types are
 * read from their repositories once during construction. Text note parameters are reloaded on each
 * ChangeMeasuremenetDetails call, for the category the factory derives from the rule. The allowed
 * measure sides come from a two-level lookup by view type and measurement type, whose provider
 * receives the rule model.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Common;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Factories;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using BrinoNo.Revit.WPFStyles.Base;
using BrinoNo.Revit.WPFStyles.EventsHandlers.WeakAction;
using System.Collections.Generic;
using BrinoNo.Common.Model;
using BrinoNo.Common.ValueProviders.GenericValueProviders;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Repository.Repositories;
using BrinoNo.Repository.Repositories.Interfaces;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using MeasureSide = BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations.MeasureSide;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    public partial class NearestMeasurementDetailsViewModel : ViewModelBaseForDetails
    {
        private readonly IGetRepositoryWithMaybe<DisplayModel> _dimensionTypesRepository;
        private readonly IGetRepositoryWithMaybe<DisplayModel> _tagTypesRepository;
        private readonly IGetRepositoryWithCategory<DisplayModel> _textNoteParametersRepository;
        private readonly IGetRepositoryWithMaybe<DisplayModel> _filtersRepository;
        private NearestElementMeasurementDetailsWrapper _measurementDetails;
        private MeasureRuleWrapper _measureRule;

        public NearestMeasurementDetailsViewModel(
            IGetRepositoryWithMaybe<DisplayModel> dimensionTypesRepository,
            IGetRepositoryWithMaybe<DisplayModel> tagTypesRepository,
            IGetRepositoryWithMaybe<DisplayModel> filtersRepository,
            IGetRepositoryWithCategory<DisplayModel> textNoteParametersRepository,
            bool displayTextNoteSettings = true)
        {
            // Repositories are stored before Initialize, which reads the dimension and tag
            // repositories through LoadDimensionTypes.
            this.DisplayTextNoteSettings = displayTextNoteSettings;
            this._dimensionTypesRepository = dimensionTypesRepository;
            this._tagTypesRepository = tagTypesRepository;
            this._filtersRepository = filtersRepository;
            this._textNoteParametersRepository = textNoteParametersRepository;

            this.Initialize();
        }

        public NearestElementMeasurementDetailsWrapper MeasurementDetails
        {
            get
            {
                return this._measurementDetails;
            }

            set
            {
                this._measurementDetails = value;
                this.OnPropertyChanged("MeasurementDetails");
            }
        }

        public MeasureRuleWrapper MeasureRule
        {
            get
            {
                return this._measureRule;
            }

            set
            {
                this._measureRule = value;
                this.OnPropertyChanged("MeasureRule");
            }
        }

        public IReadOnlyCollection<HorizontalDirection> HorizontalSides { get; private set; }

        public IReadOnlyCollection<VerticalDirection> VerticalSides { get; private set; }

        public IReadOnlyCollection<SearchForNearestDirection> SearchNearestDirections { get; private set; }

        /// <summary>
        /// Evaluated on each read: MeasurementDetails.ViewType picks the inner dictionary,
        /// MeasurementType picks the provider, and the provider computes the sides from
        /// MeasureRule.Model. MeasurementDetails and MeasureRule must be set and both keys present;
        /// otherwise the read throws NullReferenceException or KeyNotFoundException.
        /// </summary>
        public IEnumerable<MeasureSide> MeasureSides => 
            this.MeasureSidesByView[this.MeasurementDetails.ViewType][this.MeasurementDetails.MeasurementType].Provide(this.MeasureRule.Model);

        public IReadOnlyDictionary<ElementViewType,
            IDictionary<MeasurementType,
                IValueProvider<MeasureRule, MeasureSide[]>
                    >> 
            MeasureSidesByView { get; private set; }

        public IEnumerable<DisplayModel> DimensionTypes { get; private set; }

        public IEnumerable<DisplayModel> TagTypes { get; private set; }

        public IEnumerable<DisplayModel> TextNoteParameters { get; private set; }
        
        /// <summary>
        /// Copied from the constructor argument, which defaults to true.
        /// </summary>
        public bool DisplayTextNoteSettings { get; set; }

        public void ChangeMeasuremenetDetails(
            MeasureRuleWrapper measureRule, 
            NearestElementMeasurementDetailsWrapper measurementDetails, 
            IGetRepositoryWithCategoryAndId<DisplayModel> groupsRepository)
        {
            // Both assignments raise change notifications, which the view depends on because
            // MeasureSides reads these values but raises no notification of its own.
            this.MeasureRule = measureRule;
            this.MeasurementDetails = measurementDetails;
            // The category comes from DefaultMeasureConfigurationFactory applied to the rule
            // model, so switching rules can change the parameter list.
            this.TextNoteParameters = this._textNoteParametersRepository.GetForCatagory(
                DefaultMeasureConfigurationFactory.GetCategoryForParametersWhenCategoryInvalid(measureRule.Model));
            // TextNoteParameters has no notifying setter, so the view is told explicitly.
            this.OnPropertyChanged("TextNoteParameters");
            // Runs after TextNoteParameters is refreshed, because the next line passes that new
            // list to LoadDimensionDisplayModels. The dimension type here is resolved against the
            // list loaded at construction.
            this.MeasurementDetails.DimensionType = this.LoadDimensionDisplayModels(this._dimensionTypesRepository, this.DimensionTypes, this.MeasurementDetails.DimensionType);
            this.MeasurementDetails.TextNoteText.Parameter = this.LoadDimensionDisplayModels(this._textNoteParametersRepository, this.TextNoteParameters, this.MeasurementDetails.TextNoteText.Parameter);
        }

        private void Initialize()
        {
            // Source collections are prepared before the repositories are queried.
            this.InitializeSourceCollections();
            this.LoadDimensionTypes();
        }

        private void LoadDimensionTypes()
        {
            // Loaded once; ChangeMeasuremenetDetails does not reload dimension or tag types.
            this.DimensionTypes = this._dimensionTypesRepository.Get();

            this.TagTypes = this._tagTypesRepository.Get();
        }
    }
}
