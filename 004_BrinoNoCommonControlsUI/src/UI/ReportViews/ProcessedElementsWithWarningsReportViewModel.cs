/*
 * Carries the finished results of a run to the report window: its title, three pictures, the
 * counts and a comment, all fixed at construction. The code does not check the counts against each
 * other, so Ok plus Failed need not equal Total.
 */
using System.Collections.Generic;
using System.Windows.Media;
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.CommonControls.UI.ReportViews
{
    /// <summary>
    /// Totals of a run over elements and the lines that tell what went wrong.
    /// </summary>
    public class ProcessedElementsWithWarningsReportViewModel : ViewModelBase
    {
        public ProcessedElementsWithWarningsReportViewModel(string title, ImageSource okImage, ImageSource failedImage, ImageSource totalImage,
            int total, int ok, int failed, string comment, List<SimpleReportItemViewModel> items)
        {
            Title = title;
            OkImage = okImage;
            FailedImage = failedImage;
            TotalImage = totalImage;
            Total = total;
            Ok = ok;
            Failed = failed;
            Comment = comment;
            // A null list becomes an empty one, so a binding to Items never receives null.
            Items = items ?? new List<SimpleReportItemViewModel>();
            // Closing goes through CloseView of the base class with true.
            CloseCommand = new RelayCommand(o => CloseView(true));
        }

        public string Title { get; }
        public ImageSource OkImage { get; }
        public ImageSource FailedImage { get; }
        public ImageSource TotalImage { get; }
        public int Total { get; }
        public int Ok { get; }
        public int Failed { get; }
        public string Comment { get; }
        public List<SimpleReportItemViewModel> Items { get; }
        public RelayCommand CloseCommand { get; }
    }
}
