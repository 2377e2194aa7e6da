using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// A rule parameter of a framing settings tab: its tag, caption, group and the member role it sets.
    /// </summary>
    public interface IRuleParameterExtendedProvider
    {
        string TAG { get; }

        string DisplayName { get; set; }

        string GroupName { get; }

        StudType StudsType { get; }
    }
}
