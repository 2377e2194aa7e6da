using Ac.Gui.Controls;
using System.Windows;
using System.Windows.Input;

namespace BrinoNo.Common.UI
{
    /// <summary>
    /// Makes F1 (the Help command) in a window open the given help address.
    /// </summary>
    public static class WindowHelpCommand
    {
        public static void SetWindowHelpCommand(Window window, string helpUrl)
        {
            if (window == null || string.IsNullOrWhiteSpace(helpUrl))
            {
                return;
            }
            window.CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, (s, e) =>
            {
                HttpLinkLauncher.OpenLink(helpUrl);
                e.Handled = true;
            }));
        }
    }
}
