/*
 * View model contract that exposes a selected id as a string.
 */
namespace BrinoNo.Common.Model
{
    public interface IConfigSelectionViewModel
    {
        string SelectedId { get; set; }
    }
}
