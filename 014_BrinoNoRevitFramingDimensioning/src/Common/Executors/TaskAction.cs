using Autodesk.Revit.UI;
using BrinoNo.Revit.WPFStyles.Controls;
using System;

namespace BrinoNo.Revit.FramingDimensioning.Common.Executors
{
    /// <summary>
    /// One entry of a movable menu: the action it runs, its caption, the group it is listed in,
    /// its tooltip and its icon (a pack URI and its size). Revit runs it as an external event.
    /// </summary>
    public class TaskAction : IExternalEventHandler
    {
        public TaskAction(Action<UIApplication> action, string name, string group, CustomTooltip customTooltip,
            string imagePath = null, string imageSize = null)
        {
            Action = action;
            Name = name;
            Group = group;
            CustomTooltip = customTooltip;
            ImagePath = imagePath;
            ImageSize = imageSize;
        }

        public Action<UIApplication> Action { get; }

        public string Name { get; }

        public string Group { get; }

        public CustomTooltip CustomTooltip { get; }

        public string ImagePath { get; }

        public string ImageSize { get; }

        public void Execute(UIApplication app)
        {
            Action(app);
        }

        public string GetName()
        {
            return Name;
        }
    }
}
