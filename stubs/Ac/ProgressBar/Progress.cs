// Stand-in for the maker's Ac.ProgressBar.Progress: the progress window's state, shown as status lines on the console.
using System;

namespace Ac.ProgressBar
{
    public static class Progress
    {
        public static bool IsShown { get; private set; }

        public static bool IsCancelButtonShown { get; private set; }

        public static bool WasTerminatedByUser { get; set; }

        public static string Status { get; private set; }

        public static void Show(bool isCancelable)
        {
            Show(string.Empty, isCancelable);
        }

        public static void Show(string status, bool isCancelable)
        {
            IsShown = true;
            WasTerminatedByUser = false;
            IsCancelButtonShown = isCancelable;
            SetStatus(status);
        }

        public static void SetStatus(string status)
        {
            Status = status;
            if (!string.IsNullOrEmpty(status))
                Console.WriteLine("Progress: " + status);
        }

        public static int Maximum { get; private set; }

        public static int Value { get; private set; }

        public static string Comment { get; private set; }

        public static void ProgressInit(int maximum)
        {
            Maximum = maximum;
            Value = 0;
        }

        /// <summary>
        /// A bar that runs without a count.
        /// </summary>
        public static void ProgressMargue() => ProgressInit(0);

        public static void ProgressNext()
        {
            if (Value < Maximum) Value++;
            Console.WriteLine("Progress: {0}/{1}", Value, Maximum);
        }

        public static void SetComment(string comment)
        {
            Comment = comment;
            if (!string.IsNullOrEmpty(comment))
                Console.WriteLine("Progress: " + comment);
        }

        public static void ShowCancelButton()
        {
            IsCancelButtonShown = true;
        }

        public static void HideCancelButton()
        {
            IsCancelButtonShown = false;
        }

        public static void Hide(bool force = false)
        {
            IsShown = false;
            IsCancelButtonShown = false;
            Status = null;
        }
    }
}
