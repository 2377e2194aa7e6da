/*
 * Holds the grid's rows and its parameter columns as bindable properties. LoadElements rebuilds
 * the rows from a set of elements.
 */
using System.Collections.Generic;
using System.Linq;
using BrinoNo.BimCore.Models.BimElement;
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using BrinoNo.Revit.WPFStyles.Base;
using BrinoNo.Revit.WPFStyles.ObservableCollections;
using Prism.Events;

namespace BrinoNo.BimTreeCore.Models.ModelPropertiesViewModels
{
    /// <summary>
    /// Rows and parameter columns of the properties grid; the grid publishes its selection through
    /// EventAggregator.
    /// </summary>
    public class ModelPropertiesViewModel : BindableBase
    {
        /// <summary>
        /// LoadElements replaces this collection as a whole rather than editing it in place.
        /// </summary>
        private ObservableCollectionWithItemChangeEvent<BimElementDisplayModel> _elements =
            new ObservableCollectionWithItemChangeEvent<BimElementDisplayModel>();

        private List<ParamInfo> _parameters = new List<ParamInfo>();

        public ModelPropertiesViewModel(IEventAggregator eventAggregator)
        {
            EventAggregator = eventAggregator;
        }

        public IEventAggregator EventAggregator { get; }

        public ObservableCollectionWithItemChangeEvent<BimElementDisplayModel> Elements
        {
            get => _elements;
            set => SetProperty(ref _elements, value);
        }

        /// <summary>
        /// List&lt;T&gt; raises no change events, so column changes must assign a new list to
        /// Parameters for a bound view to notice them.
        /// </summary>
        public List<ParamInfo> Parameters
        {
            get => _parameters;
            set => SetProperty(ref _parameters, value);
        }

        /// <summary>
        /// Replaces the rows with one row per element, named after the element.
        /// </summary>
        public void LoadElements(IEnumerable<IBimElement> elements)
        {
            // Null wrappers and wrappers without an element give no row. Each row gets the UGUID,
            // the element's Name and the wrapper itself, which AsElementAndDocInstance later
            // returns as the row's Value.
            var rows = (elements ?? Enumerable.Empty<IBimElement>())
                .Where(x => x?.E != null)
                .Select(x => new BimElementDisplayModel(x.UGUID, x.E.Name, x));
            // A new collection is assigned through SetProperty, so bound views switch to it in one
            // step instead of receiving one event per added row.
            Elements = new ObservableCollectionWithItemChangeEvent<BimElementDisplayModel>(rows);
        }
    }
}
