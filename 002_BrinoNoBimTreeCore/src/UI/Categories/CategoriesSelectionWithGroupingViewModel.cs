/*
 * Loads the offered categories once, sorts them by CategoryType into three tab collections, and
 * hands each CategoryVM a private EventAggregator. Selection events on that aggregator drive two
 * things: an ElementId payload enforces the one-category rule, and a bool payload makes Ok
 * re-check whether it can run. Ok copies the ticked categories of the visible tabs into
 * SelectedCategories and closes the view with true. Close closes it with false.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Autodesk.Revit.DB;
using BrinoNo.BimCore.Events;
using BrinoNo.BimTreeCore.Dto;
using BrinoNo.BimTreeCore.Models.Categories;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.WPFStyles.Base;
using Prism.Events;

namespace BrinoNo.BimTreeCore.UI.Categories
{
    /// <summary>
    /// Lets the user tick categories on three tabs (model, annotation and analytical model
    /// categories). With OnlyOneCategory, ticking a category unticks the others. Ok keeps the
    /// ticked categories in SelectedCategories.
    /// </summary>
    public class CategoriesSelectionWithGroupingViewModel : ViewModelBase
    {
        private DocumentContainer _docH;
        private IProvider<IEnumerable<CategoryVM>> _categoriesProvider;
        /// <summary>
        /// Private to this view model, so tick events stay between it and its own CategoryVMs.
        /// </summary>
        private IEventAggregator _eventAggregator = new EventAggregator();
        private List<CategoryVM> _categories;
        private bool _onlyOneCategory;
        private bool _annotationCategoriesVisible = true;
        private bool _analyticalModelCategoriesVisible = true;
        private bool _showElementsCount;
        private CategoryTab _selectedTab = CategoryTab.ModelCategories;
        /// <summary>
        /// Set while UnselectAllBut is unticking categories, so events raised by those unticks do
        /// not start another pass.
        /// </summary>
        private bool _unselectingOthers;

        public CategoriesSelectionWithGroupingViewModel(DocumentContainer docH, IProvider<IEnumerable<CategoryVM>> categoriesProvider)
        {
            _docH = docH;
            _categoriesProvider = categoriesProvider;
            // Ok is enabled while any category is ticked, on any tab, visible or not. Ok itself
            // reads only the visible tabs.
            OkCommand = new RelayCommand(x => Ok(), x => _categories.Any(c => c.IsSelected));
            CloseCommand = new RelayCommand(x => CloseView(false));
            // Categories must be loaded before the subscriptions are made and before Ok's
            // can-execute test reads _categories.
            LoadCategories();
            _eventAggregator.GetEvent<SelectionChangedEvent<ElementId>>().Subscribe(CategorySelected);
            _eventAggregator.GetEvent<SelectionChangedEvent<bool>>().Subscribe(x => ((RelayCommand)OkCommand).OnCanExecuteChanged());
        }

        public ObservableCollection<CategoryVM> ModelCategories { get; private set; }

        public ObservableCollection<CategoryVM> AnnotationCategories { get; private set; }

        public ObservableCollection<CategoryVM> AnalyticalModelCategories { get; private set; }

        public bool OnlyOneCategory
        {
            get => _onlyOneCategory;
            set
            {
                SetProperty(ref _onlyOneCategory, value);
                // Turning the rule on keeps the first ticked category in list order and unticks
                // the rest. If none is ticked, nothing changes.
                if (value)
                    UnselectAllBut(_categories.FirstOrDefault(x => x.IsSelected));
            }
        }

        public bool AnnotationCategoriesVisible
        {
            get => _annotationCategoriesVisible;
            set => SetProperty(ref _annotationCategoriesVisible, value);
        }

        public bool AnalyticalModelCategoriesVisible
        {
            get => _analyticalModelCategoriesVisible;
            set => SetProperty(ref _analyticalModelCategoriesVisible, value);
        }

        /// <summary>
        /// The count column is off by default, since every count collects the category's elements.
        /// </summary>
        public bool ShowElementsCount
        {
            get => _showElementsCount;
            set => SetProperty(ref _showElementsCount, value);
        }

        public CategoryTab SelectedTab
        {
            get => _selectedTab;
            set => SetProperty(ref _selectedTab, value);
        }

        /// <summary>
        /// The categories ticked when Ok was pressed, in list order; empty before that.
        /// </summary>
        public List<BuiltInCategory> SelectedCategories { get; private set; } = new List<BuiltInCategory>();

        /// <summary>
        /// Every category offered on the visible tabs.
        /// </summary>
        public List<BuiltInCategory> AllCategories => VisibleCategories().Select(x => x.BiC).ToList();

        public ICommand OkCommand { get; }

        public ICommand CloseCommand { get; }

        private void LoadCategories()
        {
            // A null provider or a null result gives no categories. Entries without a Category are
            // dropped before the tabs are built.
            _categories = (_categoriesProvider?.Provide() ?? Enumerable.Empty<CategoryVM>())
                .Where(x => x?.Cat != null)
                .ToList();
            foreach (var c in _categories)
                c.EventAggregator = _eventAggregator;
            // A category whose type is none of these three lands on no tab, so it never reaches
            // AllCategories or SelectedCategories.
            ModelCategories = new ObservableCollection<CategoryVM>(_categories.Where(x => x.Cat.CategoryType == CategoryType.Model));
            AnnotationCategories = new ObservableCollection<CategoryVM>(_categories.Where(x => x.Cat.CategoryType == CategoryType.Annotation));
            AnalyticalModelCategories = new ObservableCollection<CategoryVM>(_categories.Where(x => x.Cat.CategoryType == CategoryType.AnalyticalModel));
        }

        private IEnumerable<CategoryVM> VisibleCategories()
        {
            // Model categories are always included. Annotation and analytical categories follow in
            // that order when their tabs are visible, which also sets the order of
            // SelectedCategories.
            var result = ModelCategories.AsEnumerable();
            if (AnnotationCategoriesVisible)
                result = result.Concat(AnnotationCategories);
            if (AnalyticalModelCategoriesVisible)
                result = result.Concat(AnalyticalModelCategories);
            return result;
        }

        private void CategorySelected(ElementId categoryId)
        {
            // Does nothing unless the one-category rule is on, and does nothing while this view
            // model is itself unticking other categories.
            if (!OnlyOneCategory || _unselectingOthers)
                return;
            // Example: Walls is ticked and the user ticks Doors; the event carries the Doors id
            // and Walls is unticked. An id that matches no category leaves keep null, which
            // unticks every ticked category.
            UnselectAllBut(_categories.FirstOrDefault(x => x.Cat.Id == categoryId));
        }

        private void UnselectAllBut(CategoryVM keep)
        {
            _unselectingOthers = true;
            // The finally block clears the guard even if an IsSelected setter throws, so later
            // events are not ignored for good.
            try
            {
                foreach (var c in _categories.Where(x => x.IsSelected && !ReferenceEquals(x, keep)))
                    c.IsSelected = false;
            }
            finally
            {
                _unselectingOthers = false;
            }
        }

        private void Ok()
        {
            // When only categories on hidden tabs are ticked, this list is empty, and Ok leaves
            // the view open.
            SelectedCategories = VisibleCategories().Where(x => x.IsSelected).Select(x => x.BiC).ToList();
            if (SelectedCategories.Count == 0)
                return;
            CloseView(true);
        }
    }
}
