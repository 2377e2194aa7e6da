/*
 * Copies the title and the task actions of the menu once, when it is built.
 */
using System.Collections.Generic;
using System.Linq;
using BrinoNo.Revit.FramingDimensioning.Common.Executors;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// The menu of dimensioning actions: its title and its actions.
    /// </summary>
    public class AsyncMainViewModel : ViewModelBaseForDetails
    {
        public AsyncMainViewModel(IMovableMenuViewMainVM menu)
        {
            Title = menu.Title;
            // ToList runs CreateTaskActions a single time, so binding to TaskActions never builds
            // the actions again; later changes to the menu are not seen.
            TaskActions = menu.CreateTaskActions().ToList();
        }

        public string Title { get; }

        public IReadOnlyList<TaskAction> TaskActions { get; }
    }
}
