/*
 * Backs a one-button dialog that shows a list of view names; its OK command calls the inherited
 * CloseView with true. The constructor sets up the command and the Close handler before it assigns
 * the names, and raising Close nulls the backing field.
 */
using System.Collections.Generic;

using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Revit.Excel2R.UI.ViewModel
{
    public class ViewsUpdatedViewModel : ViewModelBase
	{
        List<string> _views;
        public List<string> Views
        {
            get
            {
                return _views;
            }
            set
            {
                base.SetProperty(ref _views, value, nameof(Views));
            }
        }

        public RelayCommandWithRS OkCommand { get; private set; }

        public ViewsUpdatedViewModel(List<string> viewsNames)
        {
            Initialize();
            Views = viewsNames;
        }

        public void Initialize()
        {
            InitializeCommands();
            InitializeHandlers();
        }

        public void InitializeHandlers()
        {
            Close += f =>
            {
                // Writes the field rather than the property, so SetProperty is not called.
                _views = null;
            };
        }

        void InitializeCommands()
        {
            OkCommand = new RelayCommandWithRS(ExecuteOkCommand);
        }

        private void ExecuteOkCommand(object obj)
        {
            CloseView(true);
        }
    }
}
