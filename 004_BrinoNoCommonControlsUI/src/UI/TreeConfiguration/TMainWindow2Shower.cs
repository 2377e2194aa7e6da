using BrinoNo.CommonControls.UI.TreeConfiguration.Configuration;
using System.Collections.Generic;
using System.Windows;

namespace BrinoNo.CommonControls.UI.TreeConfiguration
{
    /// <summary>
    /// Makes the configuration window of one kind, known by its guid; a kind whose window is open
    /// is marked as already opened until that window closes.
    /// </summary>
    public class TMainWindow2Shower<TVM>
    {
        private static readonly HashSet<string> _openWindows = new HashSet<string>();
        private readonly string _windowGuid;

        public TMainWindow2Shower(string windowGuid)
        {
            _windowGuid = windowGuid;
            Form = new TreeConfigMainWindow(windowGuid, true, null);
            _openWindows.Add(windowGuid);
            Form.Closed += (sender, args) => _openWindows.Remove(_windowGuid);
        }

        public TreeConfigMainWindow Form { get; }

        public ITreeConfigManager<TVM> ConfigManager { get; set; }

        public bool WasAlreadyOpened
        {
            get => _openWindows.Contains(_windowGuid);
            set
            {
                if (value) _openWindows.Add(_windowGuid);
                else _openWindows.Remove(_windowGuid);
            }
        }

        /// <summary>
        /// The window shows the tabs of its one node only.
        /// </summary>
        public void HideTreeView()
        {
            Form.treeView.Visibility = Visibility.Collapsed;
        }
    }
}
