/*
 * A view model for one node of a bindable UI tree. It holds child nodes, selection and expansion
 * state, and acts as a BIM element filter that accepts an item only when all of its own filters
 * accept it. Changing expansion publishes the node through the event aggregator. A static factory
 * builds a placeholder node that shows a loading label at a given level.
 */
using BrinoNo.BimCore.Models.BimElement;
using BrinoNo.Common.Excecutors.Interfaces;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.WPFStyles.Base;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Events;
using BrinoNo.BimTreeCore.UI.Events;

namespace BrinoNo.BimTreeCore.Models.Tree
{
    public class TreeNodeVM : BindableBase, IFilter<IBimElement>
    {
        private DocumentContainer _docH;
        private IExecutor<System.Action> _taskExecutor;
        private IEventAggregator _eventAggregator;

        public bool IsDummy { get; set; }

        public ParamInfo P { get; set; }

        public string Name { get; set; }

        public string Guid { get; set; }

        public List<IFilter<IBimElement>> Filters { get; set; }

        public ObservableCollection<TreeNodeVM> TreeNodes
        {
            get { return _treeNodes; }
            set { SetProperty(ref _treeNodes, value); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set 
            { 
                SetProperty(ref _isExpanded, value); 
                // Subscribers receive the node itself, so they can read its IsExpanded, Level and
                // P after the change.
                _eventAggregator.GetEvent<TreeNodeExpandedEvent<TreeNodeVM>>().Publish(this);
            }
        }

        /// <summary>
        /// This stays at -1 until a level is assigned, as CreateDummyNode does.
        /// </summary>
        public int Level { get; set; } = -1;

        private ObservableCollection<TreeNodeVM> _treeNodes = new ObservableCollection<TreeNodeVM>();
        private bool _isSelected;
        private bool _isExpanded;

        public TreeNodeVM(DocumentContainer docH, IExecutor<System.Action> taskExecutor, IEventAggregator eventAggregator)
        {
            _docH = docH;
            _taskExecutor = taskExecutor;
            _eventAggregator = eventAggregator;
            SubscribeEvents();

        }
        private void SubscribeEvents()
        {
 
        }



        // IFilter-Elemente
        public bool Belongs(IBimElement item)
        {
            // Every filter must accept the item. With null Filters the result is false, but an
            // empty list gives true, because All over no elements is true. With two filters where
            // one rejects, the result is false.
            return Filters?.All(f => f.Belongs(item)) ?? false;
        }

        public void Reset()
        {

        }


        /// <summary>
        /// Erstellt einen Dummy-Knoten für die asynchrone Node-Erstellung.
        /// </summary>
        public static TreeNodeVM CreateDummyNode(
            int level,
            ParamInfo p,
            DocumentContainer docH,
            IExecutor<System.Action> taskExecutor,
            IEventAggregator eventAggregator)
        {
            // The object initializer runs after the constructor, so the constructor works with
            // default property values. The label is the localized labelLoading text with an
            // ellipsis appended.
            var dummyNode = 
                new TreeNodeVM(docH, 
                    taskExecutor, 
                    eventAggregator)
                {
                    IsDummy = true,
                    Name = Ac.Mui.Localization.GetString("labelLoading", "Loading") + "...",
                    Level = level,
                    P = p,
                };
            return dummyNode;
        }



    }
}
