// Stand-in for the maker's Ac.Gui.Controls.HttpLinkLauncher: this machine has no browser, so the link is printed.
using System;

namespace Ac.Gui.Controls
{
    public static class HttpLinkLauncher
    {
        public static void OpenLink(string url)
        {
            Console.WriteLine("Open link: " + url);
        }
    }
}
