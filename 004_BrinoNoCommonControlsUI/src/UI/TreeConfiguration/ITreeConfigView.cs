namespace BrinoNo.CommonControls.UI.TreeConfiguration
{
    /// <summary>
    /// The configuration window as its view models use it.
    /// </summary>
    public interface ITreeConfigView
    {
        object DataContext { get; set; }

        bool? ShowDialog();
    }
}
