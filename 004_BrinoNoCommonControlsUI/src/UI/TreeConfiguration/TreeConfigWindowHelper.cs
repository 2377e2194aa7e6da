using System;
using System.Windows;

namespace BrinoNo.CommonControls.UI.TreeConfiguration
{
    public static class TreeConfigWindowHelper
    {
        /// <summary>
        /// Adds the templates the configuration windows share to the window.
        /// </summary>
        public static void SetTemplateDictionaries(Window view)
        {
            view.Resources.MergedDictionaries.Add(new ResourceDictionary
            {
                Source = new Uri("pack://application:,,,/BrinoNo.CommonControls;component/src/UI/TreeConfiguration/TreeConfigTemplates.xaml", UriKind.Absolute)
            });
        }
    }
}
