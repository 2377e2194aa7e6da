using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace BrinoNo.Revit.FramingDimensioning.Plugin.Starts
{
    /// <summary>
    /// Shows a menu window with a button for each action of the view model; a button runs its
    /// action on the application. Closing the window disposes the view model.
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
                Content = CreateActionButtons(uiApp, _viewModel),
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
        /// A button for each action of the view model, running it on the application.
        /// </summary>
        internal static StackPanel CreateActionButtons(UIApplication uiApp, IMovableMenuViewMainVM viewModel)
        {
            var panel = new StackPanel();
            foreach (var taskAction in viewModel.CreateTaskActions())
            {
                var button = new Button { Content = taskAction.Name, ToolTip = taskAction.CustomTooltip };
                button.Click += (sender, args) => taskAction.Action(uiApp);
                panel.Children.Add(button);
            }
            return panel;
        }
    }
}
