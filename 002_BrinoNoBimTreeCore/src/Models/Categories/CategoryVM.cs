/*
 * Wraps a Revit Category as a bindable view model for a tree. Selection changes are broadcast
 * through a Prism event aggregator. The element count is computed lazily on a background task by
 * the provider assigned to ElementsByCategoriesProvider. Equality and hashing go by the category
 * id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using Autodesk.Revit.DB;
using BrinoNo.BimCore.Events;
using BrinoNo.BimCore.Services.ElementProviders;
using BrinoNo.Revit.WPFStyles.Base;
using Prism.Events;

namespace BrinoNo.BimTreeCore.Models.Categories;

public class CategoryVM : BindableBase, IEquatable<CategoryVM>
{
    public CategoryVM() { }
    
    public Dispatcher ParentDispatcher { get; set; }

    private IEventAggregator _eventAggregator;

    public IEventAggregator EventAggregator
    {
        get => _eventAggregator;
        set => _eventAggregator = value;
    }

    private Category _cat;

    public Category Cat
    {
        get => _cat;
        set => _cat = value;
    }

    private bool _isSelected;

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            // Every set publishes the new bool, even when the value is unchanged. Only true also
            // publishes the category id, or InvalidElementId when no category is set.
            SetProperty(ref _isSelected, value);
            _eventAggregator?.GetEvent<SelectionChangedEvent<bool>>().Publish(value);
            if (value) _eventAggregator?.GetEvent<SelectionChangedEvent<ElementId>>()
                .Publish(_cat?.Id ?? ElementId.InvalidElementId);
        }
    }

    public string Name => _cat?.Name;
    /// <summary>
    /// With no category, this casts -1 to BuiltInCategory.
    /// </summary>
    public BuiltInCategory BiC => (BuiltInCategory)(_cat?.Id.IntegerValue ?? -1);

    public IIBimElementsByCategoriesProvider ElementsByCategoriesProvider { get; set; }

    private bool _countIsValid;

    public bool CountIsValid
    {
        get => _countIsValid;
        set => SetProperty(ref _countIsValid, value);
    }

    /// <summary>
    /// -1 marks the count as not yet computed, so the next read starts a count.
    /// </summary>
    private int _elementsCount = -1;

    public int ElementsCount
    {
        get
        {
            // The first read starts a background count and returns -1 at once; the real value
            // comes later through the change notification.
            if (_elementsCount == -1)
            {
                CountCategoryElements();
                return _elementsCount;
            }
            return _elementsCount;
        }
        set => SetProperty(ref _elementsCount, value);
    }

    private async void CountCategoryElements()
    {
        try
        {
            await Task.Run(() =>
            {
                // A missing provider or a null result gives a count of 0.
                _elementsCount =
                    ElementsByCategoriesProvider?
                        .Provide(new List<BuiltInCategory>() { BiC })
                        ?.Count() ?? 0;

            });
            CountIsValid = true;
        }
        catch (Exception)
        {
            // ignored
            return;
        }

        // Raised only after a successful count; a failure leaves CountIsValid false.
        OnPropertyChanged(nameof(ElementsCount));
    }

    public override bool Equals(object obj) => Equals(obj as CategoryVM);

    public bool Equals(CategoryVM other) => Cat.Id == other?.Cat?.Id;

    public override int GetHashCode() => Cat.Id.GetHashCode();
}
