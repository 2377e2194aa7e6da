/*
 * Revit external command that sets the window icon of ConfigurationSettingsMainView, then runs the
 * SmartDimensionConfiguration start through Core and returns its result.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
using BrinoNo.Revit.SmartViews.Core;
using BrinoNo.Revit.SmartViews.Properties;

namespace BrinoNo.Revit.SmartViews.Commands
{
    [Autodesk.Revit.Attributes.Regeneration(RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    internal class cSmartDimensionsConfiguration : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            // The static icon comes from the Resources property and is set before the start runs.
            // The start itself gets a separate BitmapImage built from the pack URI on the next
            // line.
            ConfigurationSettingsMainView.WindowIcon = Resources.SmartViews16;
            BitmapImage titleImg = new BitmapImage(new Uri("pack://application:,,,/BrinoNo.Revit.SmartViews;component/Resources/SmartViews16.png", UriKind.RelativeOrAbsolute));
            var module = new SmartDimensionConfiguration(titleImg);
            Core.Core core = new Core.Core(commandData.Application, module);
            core.Start();
            return core.Result;
        }
    }
}
