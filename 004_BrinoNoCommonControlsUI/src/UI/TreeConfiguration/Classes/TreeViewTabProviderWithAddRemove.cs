using BrinoNo.Revit.WPFStyles.Base;
using BrinoNo.Revit.WPFStyles.EventsHandlers.WeakAction;
using System.Windows.Input;

namespace BrinoNo.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// A tab that can add a tab of its kind to its node, or remove itself from it.
    /// </summary>
    public class TreeViewTabProviderWithAddRemove : TreeViewTabProviderBase
    {
        public TreeViewTabProviderWithAddRemove(WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
            WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction)
        {
            AddTabCommand = new RelayCommandWithRS(o => addTabAction?.Execute(this));
            RemoveTabCommand = new RelayCommandWithRS(o => removeTabAction?.Execute(this));
        }

        public ICommand AddTabCommand { get; }

        public ICommand RemoveTabCommand { get; }
    }
}
