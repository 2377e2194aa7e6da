/*
 * Revit external command that loads the SmartViews16.png icon from this assembly's resources and
 * makes it the window icon of MessageView.GetValueView. It then runs a PlaceSheet start through
 * Core and returns the start's result to Revit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.SmartTags;
using BrinoNo.Revit.SmartViews.Core;
using BrinoNo.Revit.SmartViews.Starts;
using Ac.Mui;
using Ac.AppApi;
using BrinoNo.Revit.Extentions.Common.Culture;
using BrinoNo.Revit.Extentions.Licencing;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.FramingExtensions4D;
using BrinoNo.Revit.FramingExtensions4D.Classes.SmartTag;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using BrinoNo.Revit.SmartViews.Properties;
using BrinoNo.Revit.WPFStyles;
using BrinoNo.Wpf.UI;

namespace BrinoNo.Revit.SmartViews.Commands
{
    /// <summary>
    /// With manual transaction mode, Revit opens no transaction around Execute, so any model change
    /// has to start its own.
    /// </summary>
    [Autodesk.Revit.Attributes.Regeneration(RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    internal class cPlaceSheet : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            // The pack URI resolves an image embedded in this assembly, and the same BitmapImage
            // goes to both the message window and the PlaceSheet start.
            BitmapImage titleImg = new BitmapImage(new Uri("pack://application:,,,/BrinoNo.Revit.SmartViews;component/Resources/SmartViews16.png", UriKind.RelativeOrAbsolute));
            MessageView.GetValueView.WindowIcon = titleImg;
            var module = new PlaceSheet(titleImg);
            Core.Core core = new Core.Core(commandData.Application, module);
            core.Start();
            return core.Result;
        }
    }
}
