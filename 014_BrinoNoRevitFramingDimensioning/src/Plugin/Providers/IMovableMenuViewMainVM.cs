using BrinoNo.Revit.FramingDimensioning.Common.Executors;
using System.Collections.Generic;

namespace BrinoNo.Revit.FramingDimensioning.Plugin.Providers
{
    /// <summary>
    /// The content of a movable menu: its title and its actions.
    /// </summary>
    public interface IMovableMenuViewMainVM
    {
        string Title { get; }

        IEnumerable<TaskAction> CreateTaskActions();
    }
}
