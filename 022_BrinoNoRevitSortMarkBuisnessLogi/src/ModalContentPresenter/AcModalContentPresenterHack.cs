namespace BrinoNo.ModalContentPresenter
{
    /// <summary>
    /// Makes sure a WPF application object exists in the host, so that windows opened from the
    /// add-in find the application resources and pack addresses they load.
    /// </summary>
    public class AcModalContentPresenterHack
    {
        public AcModalContentPresenterHack()
        {
            if (System.Windows.Application.Current == null)
            {
                new System.Windows.Application { ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown };
            }
        }
    }
}
