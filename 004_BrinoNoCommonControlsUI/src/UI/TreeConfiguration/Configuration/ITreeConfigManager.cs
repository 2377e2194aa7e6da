namespace BrinoNo.CommonControls.UI.TreeConfiguration.Configuration
{
    /// <summary>
    /// The configurations a tree window offers, as its shower uses them.
    /// </summary>
    public interface ITreeConfigManager<TVM>
    {
        TVM GetCurentConfigVM();
    }
}
