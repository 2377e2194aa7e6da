/*
 * Lets the user pick an Excel workbook, keeps its path for binding and broadcasts the workbook's
 * worksheets to other view models. The constructor stores the injected services and builds the
 * command. When the command runs, it shows an open-file dialog, sets FilePath (which raises a
 * change notification through SetProperty), reads the sheets through the provider and publishes
 * the list on the ExcelFileSelected event. Nothing is published if the dialog is cancelled or
 * returns a blank name.
 */
using BrinoNo.CommonControls.UI.DialogService;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Excel2R.UI.Events;
using BrinoNo.Revit.ExcelReader;
using BrinoNo.Revit.WPFStyles.Base;
using Prism.Events;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrinoNo.Revit.Excel2R.UI.ViewModel.Create
{
    public class SelectExcelFileViewModel : ViewModelBase
    {
        private IEventAggregator _eventAggregator;
        private IMessageDialogService _messageDialogService;

        public DocumentContainer DocH { get; set; }

        private string _filePath = "";
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                SetProperty(ref _filePath, value);
            }
        }

        public RelayCommandWithRS SelectExcelFileCommand { get; private set; }
        private BrinoNo.Common.ValueProviders.Interfaces.IValueProvider<string, List<BrinoNo.Revit.ExcelReader.EReaderWsheet>> _excelFileSheetsProvider;

        public SelectExcelFileViewModel(
            DocumentContainer docH,
            IEventAggregator eventAggregator,
            IMessageDialogService messageDialogService,
            BrinoNo.Common.ValueProviders.Interfaces.IValueProvider<string, List<BrinoNo.Revit.ExcelReader.EReaderWsheet>> excelFileSheetsProvider)
        {
            DocH = docH;
            _eventAggregator = eventAggregator;
            _messageDialogService = messageDialogService;
            _excelFileSheetsProvider = excelFileSheetsProvider;
            // Initialize builds SelectExcelFileCommand here because its setter is private and
            // bindings read it once the view model exists.
            Initialize();
        }

        public void Initialize()
        {
            InitializeCommands();
        }

        private void InitializeCommands()
        {
            SelectExcelFileCommand = new RelayCommandWithRS((o) => ExecuteSelectExcelFileCommand(o));
        }

        private void ExecuteSelectExcelFileCommand(object obj)
        {
            var _fileDialog = new OpenFileDialog();
            // The combined entry comes first, so all three extensions are shown by default.
            _fileDialog.Filter = "All Excel files (*.xlsx, *.xls, *.xlsm)|*.xlsx; *.xls; *.xlsm|Excel files (*.xlsx)|*.xlsx|Excel 98-2003 files (*.xls)|*.xls|Excel Macro-Enabled Workbook (*.xlsm)|*.xlsm";
            if (_fileDialog.ShowDialog() == DialogResult.OK)
            {
                if (!string.IsNullOrWhiteSpace(_fileDialog.FileName))
                {
                    // FilePath is updated before publishing, so subscribers that read it already
                    // see the new path.
                    FilePath = _fileDialog.FileName;
                    // Provide is called on this thread with no catch, so any exception it throws
                    // leaves the command.
                    _eventAggregator.GetEvent<ExcelFileSelected<List<EReaderWsheet>>>().Publish(_excelFileSheetsProvider.Provide(FilePath));
                }
            }
        }
    }
}
