/*
 * Edits the settings of a single measurement direction within a measure rule. At construction it
 * runs InitializeSourceCollections and then loads the dimension and tag type lists once.
 * ChangeMeasuremenetDetails swaps in a rule and its details, reloads the text note parameters for
 * the rule's category, and reconciles the details' selected dimension type and text note parameter
 * through the base LoadDimensionDisplayModels. MeasureSides and AddToTotalMeasurementModes are
 * computed on every read from lookup tables keyed by the current details, so they can only be read
 * after ChangeMeasuremenetDetails has set MeasureRule and MeasurementDetails.
 */
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using BrinoNo.Repository.Repositories.Interfaces;
using BrinoNo.Common.ValueProviders;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Factories;
using System.Collections.Generic;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using BrinoNo.Common.Model;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    public partial class MeasurementDetailsViewModel
        : ViewModelBaseForDetails
    {
        private readonly IGetRepositoryWithMaybe<Common.Model.DisplayModel>
            _dimensionTypesRepository;
        private readonly IGetRepositoryWithMaybe<Common.Model.DisplayModel>
            _tagTypesRepository;
        private readonly IGetRepositoryWithCategory<Common.Model.DisplayModel>
            _textNoteParametersRepository;
        private readonly IGetRepositoryWithMaybe<Common.Model.DisplayModel>
            _filtersRepository;
        private MeasurementDetailsWrapper
            _measurementDetails;
        private MeasureRuleWrapper
            _measureRule;

        public MeasurementDetailsViewModel(
            IGetRepositoryWithMaybe<Common.Model.DisplayModel> dimensionTypesRepository,
            IGetRepositoryWithMaybe<Common.Model.DisplayModel> tagTypesRepository,
            IGetRepositoryWithMaybe<Common.Model.DisplayModel> filtersRepository,
            IGetRepositoryWithCategory<Common.Model.DisplayModel> textNoteParametersRepository,
            bool displayTextNoteSettings = true
            )
        {
            // Assigned before Initialize, alongside the repositories that the initialization steps
            // read.
            DisplayTextNoteSettings = displayTextNoteSettings;
            _dimensionTypesRepository = dimensionTypesRepository;
            _tagTypesRepository = tagTypesRepository;
            _filtersRepository = filtersRepository;
            _textNoteParametersRepository = textNoteParametersRepository;
            Initialize();
        }

        public MeasurementDetailsWrapper MeasurementDetails
        {
            get
            {
                return _measurementDetails;
            }
            set
            {
                _measurementDetails = value;
                OnPropertyChanged(nameof(MeasurementDetails));
            }
        }

        public MeasureRuleWrapper MeasureRule
        {
            get
            {
                return _measureRule;
            }
            set
            {
                _measureRule = value;
                OnPropertyChanged(nameof(MeasureRule));
            }
        }

        public IReadOnlyCollection<HorizontalDirection>
            HorizontalSides
        { get; private set; }

        public IReadOnlyCollection<VerticalDirection>
            VerticalSides
        { get; private set; }

        /// <summary>
        /// Evaluated on every read by indexing first by the details' ViewType and then by their
        /// MeasurementType, then asking that provider for the sides allowed by the rule model. A
        /// key missing from either dictionary throws instead of yielding an empty list.
        /// </summary>
        public IEnumerable<MeasureSide> MeasureSides
            => MeasureSidesByView[MeasurementDetails.ViewType]
                [MeasurementDetails.MeasurementType].Provide(MeasureRule.Model);

        public IReadOnlyDictionary
            <ElementViewType,
            IDictionary<MeasurementType, IValueProvider<MeasureRule, MeasureSide[]>>>
            MeasureSidesByView
        { get; private set; }

        public IReadOnlyDictionary<MeasurementType,
            IEnumerable<Common.Model.DisplayModel<AddTotalMeasurementMode>>>
            AllAddToTotalMeasurementModes
        { get; private set; }

        /// <summary>
        /// Recomputed on each read from the current MeasurementType, so it follows whichever
        /// details were most recently assigned.
        /// </summary>
        public IEnumerable<Common.Model.DisplayModel<AddTotalMeasurementMode>>
            AddToTotalMeasurementModes
            => AllAddToTotalMeasurementModes[MeasurementDetails.MeasurementType];

        public IEnumerable<Common.Model.DisplayModel>
            DimensionTypes
        { get; private set; }

        public IEnumerable<Common.Model.DisplayModel>
          TagTypes
        { get; private set; }

        public IEnumerable<Common.Model.DisplayModel>
            TextNoteParameters
        { get; private set; }

        /// <summary>
        /// A plain property with no change notification, set once from the constructor argument.
        /// </summary>
        public bool DisplayTextNoteSettings
        { get; set; }

        public void ChangeMeasuremenetDetails(
            MeasureRuleWrapper measureRule,
            MeasurementDetailsWrapper measurementDetails)
        {
            MeasureRule = measureRule;
            MeasurementDetails = measurementDetails;
            // Unlike dimension and tag types, text note parameters depend on the rule's category,
            // so they are fetched again on every change.
            TextNoteParameters = _textNoteParametersRepository
                .GetForCatagory(DefaultMeasureConfigurationFactory
                .GetCategoryForParametersWhenCategoryInvalid(measureRule.Model));
            // TextNoteParameters has a private auto-setter, so the change has to be raised here
            // for the view to see the new list.
            OnPropertyChanged(nameof(TextNoteParameters));
            // Writes the base method's result back into the details, reconciling the stored
            // selection against the list loaded at construction.
            MeasurementDetails.DimensionType = LoadDimensionDisplayModels(_dimensionTypesRepository,
                DimensionTypes, MeasurementDetails.DimensionType);
            // This has to run after TextNoteParameters is refreshed above, because it is
            // reconciled against the list for the new rule's category.
            MeasurementDetails.TextNoteText.Parameter = LoadDimensionDisplayModels(_textNoteParametersRepository,
                TextNoteParameters, MeasurementDetails.TextNoteText.Parameter);
        }

        private void Initialize()
        {
            // InitializeSourceCollections runs first, and the type lists are loaded after it.
            InitializeSourceCollections();
            LoadDimensionTypes();
        }

        private void LoadDimensionTypes()
        {
            // Fetched only at construction; later calls to ChangeMeasuremenetDetails reuse these
            // lists.
            DimensionTypes = _dimensionTypesRepository.Get();
            TagTypes = _tagTypesRepository.Get();
        }
    }
}
