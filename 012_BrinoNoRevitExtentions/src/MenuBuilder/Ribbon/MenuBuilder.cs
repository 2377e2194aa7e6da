using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Revit.UI;
using BrinoNo.Utilities;

namespace BrinoNo.Revit.MenuBuilder.Ribbon
{
    /// <summary>
    /// Places the stacks and separators added to it, in that order, on a panel of a ribbon tab.
    /// Titles come from the items' names and images from their image names with the size appended
    /// ("16", "32"), through the add-in's look-ups; every button opens the add-in's help.
    /// </summary>
    public class MenuBuilder
    {
        private readonly UIControlledApplication _application;
        private readonly Func<string, string> _getLocalizedString;
        private readonly Func<string, Bitmap> _getLocalizedBitmap;
        private readonly Func<string> _getHelpLink;
        private readonly List<IMenuItem> _items = new List<IMenuItem>();

        public MenuBuilder(UIControlledApplication application, string assemblyLocation, Func<string, string> getLocalizedString,
            Func<string, Bitmap> getLocalizedBitmap, Func<string> getHelpLink)
        {
            _application = application;
            AssemblyLocation = assemblyLocation;
            _getLocalizedString = getLocalizedString;
            _getLocalizedBitmap = getLocalizedBitmap;
            _getHelpLink = getHelpLink;
        }

        public string AssemblyLocation { get; }

        public void AddMenuItem(IMenuItem menuItem)
        {
            _items.Add(menuItem);
        }

        /// <summary>
        /// The tab is shared by the suite's add-ins: the first makes it and the others reuse it, as
        /// they do a panel of the same name.
        /// </summary>
        public void BuildMenu(string tabName, string panelName)
        {
            try
            {
                _application.CreateRibbonTab(tabName);
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
            }
            RibbonPanel panel = _application.GetRibbonPanels(tabName).FirstOrDefault(p => p.Name == panelName)
                ?? _application.CreateRibbonPanel(tabName, panelName);
            var help = new ContextualHelp(ContextualHelpType.Url, _getHelpLink());

            foreach (IMenuItem item in _items)
            {
                if (item is SeparatorMenuItem)
                {
                    panel.AddSeparator();
                    continue;
                }
                var stack = (StackMenuItem)item;
                List<RibbonItemData> data = stack.Items.Select(x => CreateData(x, stack.UseMenuItemLargeImage, help)).ToList();
                IList<RibbonItem> created = data.Count == 2 ? panel.AddStackedItems(data[0], data[1])
                    : data.Count == 3 ? panel.AddStackedItems(data[0], data[1], data[2])
                    : data.Select(panel.AddItem).ToList();
                for (int i = 0; i < created.Count; i++)
                {
                    if (stack.Items[i] is PulldownMenuItem pulldown)
                    {
                        foreach (IMenuItem child in pulldown.Items)
                            ((PulldownButton)created[i]).AddPushButton((PushButtonData)CreateData(child, !pulldown.UseSmallImagesForChildItems, help));
                    }
                }
            }
        }

        private RibbonItemData CreateData(IMenuItem item, bool largeImage, ContextualHelp help)
        {
            ButtonData data;
            string imageName;
            if (item is PulldownMenuItem pulldown)
            {
                data = new PulldownButtonData(pulldown.Name, pulldown.Title);
                imageName = pulldown.Name;
            }
            else
            {
                var push = (PushMenuItem)item;
                data = new PushButtonData(push.Name, _getLocalizedString(push.Name), push.AssemblyLocation, push.ClassName);
                imageName = push.ImageName;
            }
            data.Image = ImageUtils.BitmapToImageSource(_getLocalizedBitmap(imageName + "16"));
            if (largeImage)
                data.LargeImage = ImageUtils.BitmapToImageSource(_getLocalizedBitmap(imageName + "32"));
            data.SetContextualHelp(help);
            return data;
        }
    }
}
