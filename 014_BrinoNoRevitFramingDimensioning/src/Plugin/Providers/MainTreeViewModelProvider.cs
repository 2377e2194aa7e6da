using System;
using System.Windows;

namespace BrinoNo.Revit.FramingDimensioning.Plugin.Providers
{
    public class MainTreeViewModelProvider
    {
        /// <summary>
        /// Adds the templates of the tabs whose lists have add and remove buttons to the window.
        /// </summary>
        public static void InjectPlusMinusTabDictionary(Window view)
        {
            view.Resources.MergedDictionaries.Add(new ResourceDictionary
            {
                Source = new Uri("pack://application:,,,/BrinoNo.Revit.FramingDimensioning;component/src/Plugin/Providers/PlusMinusTabDictionary.xaml", UriKind.Absolute)
            });
        }
    }
}
