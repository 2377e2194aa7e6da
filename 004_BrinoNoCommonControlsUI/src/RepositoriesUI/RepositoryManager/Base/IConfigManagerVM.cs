using System.Threading.Tasks;

namespace BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Base
{
    /// <summary>
    /// A view model that manages the named configuration sets of one kind.
    /// </summary>
    public interface IConfigManagerVM<T>
    {
        Task Init();

        T GetCurentConfigVM();

        bool SaveAndSetDefaultConfig();
    }
}
