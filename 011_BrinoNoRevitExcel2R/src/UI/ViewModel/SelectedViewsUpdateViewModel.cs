/*
 * Backs a dialog that lists view names and offers OK and Close commands, which call the inherited
 * CloseView with true and false respectively. The constructor wires the commands and a Close
 * handler first and only then assigns the names. When Close is raised, the handler drops the list.
 */
using System.Collections.Generic;

using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Revit.Excel2R.UI.ViewModel
{
    /// <summary>
    /// view model for seleted views
    /// </summary>

    public class SelectedViewsUpdateViewModel : ViewModelBase
	{
        /// <summary>
        /// Backing field for Views; the Close handler nulls it directly, so that reset does not
        /// pass through SetProperty.
        /// </summary>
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
        public RelayCommandWithRS CloseCommand { get; private set; }
        public SelectedViewsUpdateViewModel(List<string> viewsNames)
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
                _views = null;
            };
        }

        void InitializeCommands()
        {
            OkCommand = new RelayCommandWithRS(ExecuteOkCommand);
            CloseCommand = new RelayCommandWithRS(ExecuteCloseCommand);
        }

        private void ExecuteOkCommand(object obj)
        {
            CloseView(true);
        }
        private void ExecuteCloseCommand(object obj)
        {
            CloseView(false);
        }
    }
}
