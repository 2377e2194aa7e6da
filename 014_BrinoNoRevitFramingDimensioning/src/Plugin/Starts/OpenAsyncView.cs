using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace BrinoNo.Revit.FramingDimensioning.Plugin.Starts
{
    /// <summary>
    /// Shows a menu window with a button for each action of the view model; a button has Revit run
    /// its action. Closing the window disposes the view model.
    /// </summary>
    public class OpenAsyncView : ICommandStart
    {
        private readonly bool _modal;
        private readonly BitmapImage _titleImg;
        private readonly IMovableMenuViewMainVM _viewModel;

        public OpenAsyncView(bool modal, BitmapImage titleImg, IMovableMenuViewMainVM viewModel)
        {
            _modal = modal;
            _titleImg = titleImg;
            _viewModel = viewModel;
        }

        public Result Start(UIApplication uiApp)
        {
            var window = new Window
            {
                Title = _viewModel.Title,
                Icon = _titleImg,
                Content = CreateActionButtons(_viewModel),
                SizeToContent = SizeToContent.WidthAndHeight,
                Topmost = true
            };
            window.Closed += (sender, args) => (_viewModel as IDisposable)?.Dispose();

            if (_modal)
                window.ShowDialog();
            else
                window.Show();

            return Result.Succeeded;
        }

        /// <summary>
        /// A button for each action of the view model; a click asks Revit to run the action when it
        /// can take changes, through an external event, since the window may be modeless.
        /// </summary>
        internal static StackPanel CreateActionButtons(IMovableMenuViewMainVM viewModel)
        {
            var panel = new StackPanel();
            foreach (var taskAction in viewModel.CreateTaskActions())
            {
                var externalEvent = ExternalEvent.Create(taskAction);
                var button = new Button { Content = taskAction.Name, ToolTip = taskAction.CustomTooltip };
                button.Click += (sender, args) => externalEvent.Raise();
                panel.Children.Add(button);
            }
            return panel;
        }
    }
}
