/*
 * Backs the QR code and barcode dialog by moving data between a stored QrBarcodeConfiguration and
 * editable state. Load copies a setup into CodeType, the two size view models and Parts, and
 * Collect builds a new setup back from them. The repository manager publishes a changed setup,
 * which calls Load. On save, save-as and rename it asks for the edited setup and is answered with
 * Collect's result. ViewLoaded must run for the dialog to show a setup, since it initializes the
 * repository and loads its current one. OK stores Collect's result in CurrentConfig and closes
 * with true; Cancel closes with false and leaves CurrentConfig null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.CommonControls.DTO;
using BrinoNo.CommonControls.UI.GetValueViews;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using BrinoNo.Revit.SortMark.BuisnessLogic.HelperClasses;
using BrinoNo.Revit.SortMark.Dto;
using BrinoNo.Revit.WPFStyles.Base;
using Prism.Events;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.UI.ViewModels
{
    /// <summary>
    /// The QR code and barcode dialog: the stored setups of the category, the parts of the encoded
    /// text, the code type and sizes. OK hands the edited setup on as CurrentConfig.
    /// </summary>
    public class QrBarcodeMainViewModel : ViewModelBase
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly Category _category;
        private readonly ParamInfo _markParameter;
        /// <summary>
        /// The setup last shown. Collect copies its Guid, name, predefined flag and filter rules,
        /// and, when the parameter comes from the setup, its mark parameter. These values therefore
        /// survive an edit, because the dialog has no fields for them.
        /// </summary>
        private QrBarcodeConfiguration _loaded;
        private SmConfigType _codeType = SmConfigType.QrCode;

        public QrBarcodeMainViewModel(DocumentContainer docH, RepositoryManager<QrBarcodeConfiguration> repositoryVm, IEventAggregator eventAggregator,
            Category category, ParamInfo markParameter, List<ParamInfo> parameters, ISimpleListSelectionProvider<ParamInfo> markParameterProvider,
            List<IFilterBy<Element, Parameter, object>> availableTypeFilters)
        {
            RepositoryVm = repositoryVm;
            _eventAggregator = eventAggregator;
            _category = category;
            _markParameter = markParameter;
            // The caller's list is copied and the calculated sort mark number parameter is
            // appended, so parts may refer to it. A null list gives a list holding only that
            // entry.
            Parameters = new List<ParamInfo>(parameters ?? new List<ParamInfo>()) { AdditionalCalculatedParamInfoUtils.ConstructSortMarkNumberParameterData() };
            AvailableTypeFilters = availableTypeFilters;
            OkCommand = new RelayCommand(o => { CurrentConfig = Collect(); CloseView(true); });
            CancelCommand = new RelayCommand(o => CloseView(false));
            // With no aggregator nothing is subscribed, so no repository events reach the dialog.
            // The inner lambdas use the field directly because they are registered only when it is
            // not null.
            _eventAggregator?.GetEvent<RepositoryChangedEvent<QrBarcodeConfiguration>>().Subscribe(Load);
            // Each "invoked" event is answered by publishing a full Collect result. The repository
            // manager then stores the current edit under save, save-as or rename.
            _eventAggregator?.GetEvent<RepositorySaveInvokedEvent>().Subscribe(() => _eventAggregator.GetEvent<RepositorySaveEvent<QrBarcodeConfiguration>>().Publish(Collect()));
            _eventAggregator?.GetEvent<RepositorySaveAsInvokedEvent>().Subscribe(() => _eventAggregator.GetEvent<RepositorySaveAsEvent<QrBarcodeConfiguration>>().Publish(Collect()));
            _eventAggregator?.GetEvent<RepositoryRenameInvokedEvent>().Subscribe(() => _eventAggregator.GetEvent<RepositoryRenameEvent<QrBarcodeConfiguration>>().Publish(Collect()));
        }

        public RepositoryManager<QrBarcodeConfiguration> RepositoryVm { get; }

        public List<ParamInfo> Parameters { get; }

        public List<IFilterBy<Element, Parameter, object>> AvailableTypeFilters { get; }

        public ObservableCollection<NumberingPart<ParamInfo>> Parts { get; } = new ObservableCollection<NumberingPart<ParamInfo>>();

        public QrBarcodeVisibilitySettings VisibilitySettings { get; } = new QrBarcodeVisibilitySettings();

        public ImageDimensionsViewModel QrDimensions { get; } = new ImageDimensionsViewModel { W = 200, H = 200 };

        public ImageDimensionsViewModel BarcodeDimensions { get; } = new ImageDimensionsViewModel { W = 600, H = 200 };

        public SmConfigType CodeType
        {
            get => _codeType;
            set => SetProperty(ref _codeType, value);
        }

        public QrBarcodeConfiguration CurrentConfig { get; private set; }

        public RelayCommand OkCommand { get; }

        public RelayCommand CancelCommand { get; }

        /// <summary>
        /// ViewLoaded is async void, so the view calls it without awaiting. Load runs once Init
        /// completes, and it gets null when the repository has no current setup.
        /// </summary>
        public override async void ViewLoaded()
        {
            await RepositoryVm.Init();
            Load(RepositoryVm.CurrentConfig?.Item);
        }

        /// <summary>
        /// Shows a stored setup; parts whose parameter the elements lack are left out.
        /// </summary>
        public void Load(QrBarcodeConfiguration config)
        {
            _loaded = config;
            // Parts is cleared before the null check, so loading null empties the part list while
            // the code type and sizes keep their last values.
            Parts.Clear();
            if (config == null) return;
            CodeType = config.Type;
            (QrDimensions.W, QrDimensions.H) = (config.QrDimensions.W, config.QrDimensions.H);
            (BarcodeDimensions.W, BarcodeDimensions.H) = (config.BarcodeDimensions.W, config.BarcodeDimensions.H);
            foreach (QrBarcodeSortMarkPart part in config.SortMarkParts)
            {
                // Parts are matched to parameters by Guid, and a part whose Guid is not in
                // Parameters is dropped without notice. For example, a setup with parts A, B and C
                // where only A and C exist shows two parts, and saving it then stores only those
                // two.
                ParamInfo parameter = Parameters.Find(p => p.Guid == part.Guid);
                if (parameter != null)
                    Parts.Add(new NumberingPart<ParamInfo>(parameter, part.Spaces, part.StartNr, part.Prefix, part.Suffix, part.Letters, part.SplitBy,
                        part.TakeMember, part.TakeSymbols, part.RemoveSymbols, part.LineBreak, part.AppendUnits));
            }
        }

        /// <summary>
        /// The setup as shown, under the loaded setup's name; it writes the chosen parameter unless
        /// the parameter is taken from the setup.
        /// </summary>
        public QrBarcodeConfiguration Collect()
        {
            // The setup decides which parameter is written when no parameter was chosen or the
            // by-config entry was chosen. In that case the loaded setup's MarkParameter is kept,
            // and it is null if nothing was loaded.
            bool byConfig = _markParameter == null || _markParameter.Guid == AdditionalCalculatedParamInfoUtils.ByConfigParamGuid;
            return new QrBarcodeConfiguration
            {
                GUID = _loaded?.GUID ?? System.Guid.NewGuid().ToString(),
                ConfigurationName = _loaded?.ConfigurationName,
                IsPedefinedConfig = _loaded?.IsPedefinedConfig ?? false,
                MarkParameter = byConfig ? _loaded?.MarkParameter : new EntryGuidAndName { Guid = _markParameter.Guid, Name = _markParameter.NameSource },
                CategoryId = _category.Id.IntegerValue,
                Type = CodeType,
                FilterRules = _loaded?.FilterRules ?? new List<BrinoNo.CommonControls.Filtering.Implementations.Persistance.FilteringRule>(),
                QrDimensions = new ImageDimensions { W = QrDimensions.W, H = QrDimensions.H },
                BarcodeDimensions = new ImageDimensions { W = BarcodeDimensions.W, H = BarcodeDimensions.H },
                SortMarkParts = Parts.Select(p => new QrBarcodeSortMarkPart
                {
                    Guid = p.Parameter.Guid, Spaces = p.Spaces, StartNr = p.StartNr, Prefix = p.Prefix, Suffix = p.Suffix, Letters = p.Letters,
                    SplitBy = p.SplitBy, TakeMember = p.TakeMember, TakeSymbols = p.TakeSymbols, RemoveSymbols = p.RemoveSymbols,
                    LineBreak = p.LineBreak, AppendUnits = p.AppendUnits,
                }).ToList(),
            };
        }
    }
}
