using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace BrinoNo.Revit.FramingDimensioning.Plugin.Starts
{
    /// <summary>
    /// A menu window with a section of buttons for its view model's actions and, below it, a
    /// section for each sub view model started on it; each section collapses. Closing the window
    /// disposes the view models.
    /// </summary>
    public class OpenAsyncCollapsableSubView
    {
        private readonly bool _modal;
        private readonly BitmapImage _titleImg;
        private readonly IMovableMenuViewMainVM _viewModel;
        private readonly List<IMovableMenuViewMainVM> _started = new List<IMovableMenuViewMainVM>();
        private Window _window;
        private StackPanel _sections;

        public OpenAsyncCollapsableSubView(UIApplication uiApp, bool modal, BitmapImage titleImg, IMovableMenuViewMainVM viewModel)
        {
            _modal = modal;
            _titleImg = titleImg;
            _viewModel = viewModel;
        }

        /// <summary>
        /// The main view model opens the window; a sub view model is added to it as a section.
        /// </summary>
        public Result Start(UIApplication uiApp, IMovableMenuViewMainVM viewModel, bool isMainView)
        {
            if (_window == null)
            {
                _sections = new StackPanel();
                _window = new Window
                {
                    Title = _viewModel.Title,
                    Icon = _titleImg,
                    Content = _sections,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    Topmost = true
                };
                _window.Closed += (sender, args) => _started.ForEach(x => (x as IDisposable)?.Dispose());
            }
            _started.Add(viewModel);
            _sections.Children.Add(new Expander { Header = viewModel.Title, IsExpanded = true, Content = OpenAsyncView.CreateActionButtons(viewModel) });

            if (!isMainView)
                _window.Activate();
            else if (_modal)
                _window.ShowDialog();
            else
                _window.Show();

            return Result.Succeeded;
        }

        public void Close()
        {
            _window?.Close();
        }
    }
}
