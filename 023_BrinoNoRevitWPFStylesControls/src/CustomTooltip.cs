/*
 * Provides a WPF tooltip with a header, short content and optional long text and image path, and
 * reports property changes to bindings. DelayedOnPropertyChanged starts a background worker that
 * waits two seconds and sets LongTooltipVisibility to "Visible". When the worker completes, it
 * raises change notices for the image path, long content and visibility.
 */
namespace BrinoNo.Revit.WPFStyles.Controls
{
    public class CustomTooltip : System.Windows.Controls.ToolTip, System.ComponentModel.INotifyPropertyChanged
    {
        private string _header = "";
        /// <summary>
        /// This is a string rather than a Visibility value. It starts as "Collapsed", and only the
        /// delayed worker changes it, to "Visible".
        /// </summary>
        public string LongTooltipVisibility { get; set; } = "Collapsed";

        public CustomTooltip() : base() { }
        public CustomTooltip(string header, string tooltip) : this() 
        {
            Header = header;
            Content = tooltip;
        }
        public CustomTooltip(string header, string tooltip, string longContent, string displayedImagePath) 
            : this(header, tooltip) 
        {
            LongContent = longContent;
            DisplayedImagePath = displayedImagePath;
        }

        public string Header
        {
            get => _header;
            set
            {
                _header = value;
            }
        }

        /// <summary>
        /// Either field is enough: null long content with a non-empty image path still returns
        /// true.
        /// </summary>
        public bool HasLongTooltip() => 
            !string.IsNullOrEmpty(LongContent) || !string.IsNullOrEmpty(DisplayedImagePath);

        public string LongContent { get; set; }
        public string DisplayedImagePath { get; set; }

        /// <summary>
        /// Each call starts its own worker, and calls never cancel one another, so two calls raise
        /// each notice twice.
        /// </summary>
        public void DelayedOnPropertyChanged()
        {
            var worker = new System.ComponentModel.BackgroundWorker();
            worker.RunWorkerCompleted += 
                new System.ComponentModel.RunWorkerCompletedEventHandler(WorkerRunWorkerCompleted);
            worker.DoWork += new System.ComponentModel.DoWorkEventHandler(WorkerDoWork);
            worker.RunWorkerAsync();
        }

        private void WorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Setting the property on the worker thread raises no notice itself; the completed
            // handler raises them afterwards.
            System.Threading.Thread.Sleep(2000);
            LongTooltipVisibility = "Visible";
        }

        private void WorkerRunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            OnPropertyChanged("DisplayedImagePath");
            OnPropertyChanged("LongContent");
            OnPropertyChanged("LongTooltipVisibility");
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }
}
