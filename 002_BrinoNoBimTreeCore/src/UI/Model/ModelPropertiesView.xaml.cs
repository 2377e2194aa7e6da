/*
 * Drives a grid of element parameter values, replacing the grid's own sorting with sorting on
 * parameter values and publishing cell selections as an event. Sorting reads each element's value
 * for the clicked column through GetSortValue, which caches converted values on the element keyed
 * by parameter Guid, so later sorts reuse them. Selection changes go through the Prism event
 * aggregator exposed by the view model, fetched on the first change. Both handlers swallow any
 * exception.
 */
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using BrinoNo.BimCore.ExtensionMethods;
using BrinoNo.BimCore.Models.BimElement;
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.BimTreeCore.Models.ModelPropertiesViewModels;
using BrinoNo.BimTreeCore.UI.Events;
using BrinoNo.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using BrinoNo.Utilities.Comparers;
using Prism.Events;

namespace BrinoNo.BimTreeCore.UI.Model;

public partial class ModelPropertiesView : UserControl
{
    /// <summary>
    /// Taken from the view model on the first selection change and reused afterwards.
    /// </summary>
    private IEventAggregator _eventAggregator;
    private ModelPropertiesViewModel _dataContext;
    
    
    public ModelPropertiesView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Columns whose header is not a ParamInfo are marked handled and stay unsorted; a missing
    /// grid, view model or element list leaves the event unhandled.
    /// </summary>
    private void PropertiesDataGrid_OnSorting(object sender, DataGridSortingEventArgs e)
    {
        try
        {
            var dataGrid = sender as DataGrid;

            if (dataGrid == null)
                return;

            var modelPropertiesViewModel= dataGrid.DataContext as ModelPropertiesViewModel;
            if(modelPropertiesViewModel == null) 
                return;
            if(modelPropertiesViewModel.Elements == null)
                return;

            var columnParam = e.Column.Header as ParamInfo;
            if (columnParam == null)
            {
                e.Handled = true;
                return;
            }

            var sortedValue = e.Column.SortDirection;
            
            // Toggles direction: an unsorted or descending column sorts ascending, an ascending
            // one sorts descending, so three clicks give ascending, descending, ascending.
            if (sortedValue == null || sortedValue == ListSortDirection.Descending)
            {
                var sorted = modelPropertiesViewModel.Elements
                    .OrderBy(x => this.GetSortValue(x, columnParam),new AlphanumComparatorIvariantCultureInfo<string>())
                    .ToList();
                    // The sorted list is wrapped in a new collection assigned to Elements rather
                    // than reordering the existing collection.
                    modelPropertiesViewModel.Elements =
                        new  Revit.WPFStyles.ObservableCollections.ObservableCollectionWithItemChangeEvent<BimElementDisplayModel>(sorted);

                    e.Column.SortDirection = ListSortDirection.Ascending;
                
            }

            else
            {
                var sorted =modelPropertiesViewModel.Elements
                    .OrderByDescending(x =>this.GetSortValue(x, columnParam), new AlphanumComparatorIvariantCultureInfo<string>())
                    .ToList();
                    modelPropertiesViewModel.Elements=
                        new Revit.WPFStyles.ObservableCollections.ObservableCollectionWithItemChangeEvent<BimElementDisplayModel>(sorted);

                    e.Column.SortDirection = ListSortDirection.Descending;
                
            }

            // Only the sorted column keeps its direction; columns with another Guid or without a
            // ParamInfo header are reset to null.
            foreach (var col in dataGrid.Columns)
            {
                if ((col.Header as ParamInfo)?.Guid != columnParam.Guid)
                { 
                    col.SortDirection = null;
                }
            }

            // Marking the event handled stops the DataGrid from applying its own sort on top of
            // this one.
            e.Handled = true;

        }
        catch
        {
            // ignored
        }
    }
     
    /// <summary>
    /// Returns the element's value for the column as text, or an empty string when an argument or
    /// the value is null or reading fails. The value is read and converted only when its Guid is
    /// not yet in ParameterValues, so each element stores every value it was sorted on.
    /// </summary>
    private string GetSortValue(BimElementDisplayModel element,ParamInfo columnParam)
    {
        var result = "";
        try
        {
            if (element != null &&  columnParam != null)
            {
                if (element.ParameterValues ==  null)
                {
                    element.ParameterValues = new();
                }
                if (!element.ParameterValues.ContainsKey(columnParam.Guid))
                {
                    var val =
                        element.AsElementAndDocInstance()?[columnParam];
                    // convert using param converter
                    val = columnParam.ValueConverterFromApi.Convert(val, true);
                    element.ParameterValues.Add(columnParam.Guid,val);
                }
                result = element.ParameterValues[columnParam.Guid]?.ToString() ?? "";
            }

        }
        catch
        {
            // ignored
        }
        return result;
    }

    /// <summary>
    /// Publishes the distinct parameters and elements in the current cell selection; three cells
    /// across two rows of one parameter column give one parameter and two elements.
    /// </summary>
    private void PropertiesDataGrid_OnSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
    {
        try
        {
            if (_eventAggregator == null)
            {
                var vm = this.DataContext as ModelPropertiesViewModel;
                _eventAggregator = vm.EventAggregator;
            }
            
            
            if (sender is DataGrid dataGrid)
            {
                // get the selected cells, group to see if there are any columns selected
                
                var cols = dataGrid.SelectedCells.Where(cell => cell.Column.Header is ParamInfo).GroupBy(cell => (cell.Column.Header as ParamInfo).Guid).Select(grp => grp.First().Column.Header as ParamInfo).ToList();
                
                
                // get rows, group to see if any rows are selected
                var rows = dataGrid.SelectedCells.GroupBy(cell => (cell.Item as BimElementDisplayModel).Id).Select(grp => grp.First().Item as BimElementDisplayModel).ToList();
                
                _eventAggregator.GetEvent<DataGridSelectionChangedEvent<DataGridSelectionChangedArgs>>().Publish(
                    new DataGridSelectionChangedArgs
                    {
                        Elements = rows,
                        Parameters = cols
                    });
            }
        }
        catch
        {
            
        }
    }
}
