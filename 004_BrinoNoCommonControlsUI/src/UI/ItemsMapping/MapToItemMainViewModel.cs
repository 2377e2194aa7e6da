using System;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using BrinoNo.ElementExtentions;
using BrinoNo.Repository.Configuration.Interfaces;
using BrinoNo.Revit.WPFStyles.Base;
using Prism.Events;

namespace BrinoNo.CommonControls.UI.ItemsMapping
{
    /// <summary>
    /// A mapping dialog over stored configurations: the chosen configuration is shown as rows, and
    /// saving collects the rows back into a configuration.
    /// </summary>
    public class MapToItemMainViewModel<TConfig, TSource, TMapped> : ViewModelBase where TConfig : IConfiguration
    {
        protected IEventAggregator _eventAggregator;
        protected DocumentContainer _docH;
        protected RepositoryManager<TConfig> _repositoryVm;
        private readonly Action _onLoadedAction;
        private readonly Func<TConfig, MapToItemsViewModel<TSource, TMapped>> _convertConfigToVm;
        private readonly Func<MapToItemsViewModel<TSource, TMapped>, TConfig> _collectCurrentConfig;
        private MapToItemsViewModel<TSource, TMapped> _mappingVm;

        public MapToItemMainViewModel(IEventAggregator eventAggregator, DocumentContainer docH, RepositoryManager<TConfig> repositoryVm,
            Action onLoadedAction, Func<TConfig, MapToItemsViewModel<TSource, TMapped>> convertConfigToVm,
            Func<MapToItemsViewModel<TSource, TMapped>, TConfig> collectCurrentConfig)
        {
            _eventAggregator = eventAggregator;
            _docH = docH;
            _repositoryVm = repositoryVm;
            _onLoadedAction = onLoadedAction;
            _convertConfigToVm = convertConfigToVm;
            _collectCurrentConfig = collectCurrentConfig;
            OkCommand = new RelayCommand(o => CloseView(true));
            CancelCommand = new RelayCommand(o => CloseView(false));
            _eventAggregator?.GetEvent<RepositoryChangedEvent<TConfig>>().Subscribe(config => MappingVm = _convertConfigToVm(config));
            _eventAggregator?.GetEvent<RepositorySaveInvokedEvent>().Subscribe(() => _eventAggregator.GetEvent<RepositorySaveEvent<TConfig>>().Publish(CollectCurrentConfig()));
            _eventAggregator?.GetEvent<RepositorySaveAsInvokedEvent>().Subscribe(() => _eventAggregator.GetEvent<RepositorySaveAsEvent<TConfig>>().Publish(CollectCurrentConfig()));
            _eventAggregator?.GetEvent<RepositoryRenameInvokedEvent>().Subscribe(() => _eventAggregator.GetEvent<RepositoryRenameEvent<TConfig>>().Publish(CollectCurrentConfig()));
        }

        public RepositoryManager<TConfig> RepositoryVm => _repositoryVm;

        public MapToItemsViewModel<TSource, TMapped> MappingVm
        {
            get => _mappingVm;
            set => SetProperty(ref _mappingVm, value);
        }

        public RelayCommand OkCommand { get; }
        public RelayCommand CancelCommand { get; }

        /// <summary>
        /// Fills the options, then shows the current configuration's rows.
        /// </summary>
        public override void ViewLoaded()
        {
            _onLoadedAction?.Invoke();
            TConfig current = _repositoryVm?.CurrentConfig != null ? _repositoryVm.CurrentConfig.Item : default(TConfig);
            MappingVm = _convertConfigToVm(current);
        }

        /// <summary>
        /// The configuration the rows stand for now.
        /// </summary>
        public TConfig CollectCurrentConfig() => _collectCurrentConfig(MappingVm);
    }
}
