/*
 * Revit external command for tagging configuration, together with the ICommandStart it runs.
 * Execute loads the SmartViews16.png icon and wraps a SmartTaggingConfiguration in Core. Once Core
 * has finished its setup, it calls Start, which passes the icon to ShowTagsConfiguration.Show and
 * turns the boolean answer into a Revit result.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.SmartTags;
using BrinoNo.Revit.SmartViews.Core;
using BrinoNo.Revit.SmartViews.Starts;
using Autodesk.Revit.UI;
using System.Windows;
using System.Windows.Media.Imaging;
using Result = Autodesk.Revit.UI.Result;
using Binding = System.Windows.Data.Binding;
using CheckBox = System.Windows.Controls.CheckBox;
using MessageBox = System.Windows.MessageBox;
using ListBox = System.Windows.Controls.ListBox;
using RadioButton = System.Windows.Controls.RadioButton;

namespace BrinoNo.Revit.SmartViews.Commands
{
    [Autodesk.Revit.Attributes.Regeneration(RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    internal class cSmartTaggingConfiguration : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            BitmapImage titleImg = new BitmapImage(new Uri("pack://application:,,,/BrinoNo.Revit.SmartViews;component/Resources/SmartViews16.png", UriKind.RelativeOrAbsolute));
            Core.Core core = new Core.Core(commandData.Application, new SmartTaggingConfiguration(titleImg));
            core.Start();
            return core.Result;
        }
    }

    /// <summary>
    /// Core calls this start last, after the culture, settings paths and smart tags have been
    /// prepared.
    /// </summary>
    public class SmartTaggingConfiguration : ICommandStart
    {
        private readonly BitmapImage _titleImg;

        /// <summary>
        /// The icon is optional, and null is stored as is and passed on to Show.
        /// </summary>
        public SmartTaggingConfiguration(BitmapImage titleImg = null)
        {
            _titleImg = titleImg;
        }

        public Autodesk.Revit.UI.Result Start(UIApplication uiApp)
        {
            // A true return from Show gives Succeeded and false gives Cancelled, so this method
            // itself never returns Failed.
            return ShowTagsConfiguration.Show(uiApp, _titleImg) ? Result.Succeeded : Result.Cancelled;
        }
    }
}
