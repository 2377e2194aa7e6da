/*
 * Supplies the Images section of a movable menu as five task actions, each pairing a localized
 * label, tooltip and packed icon with a private handler that receives the Revit UIApplication.
 * Three rebar handlers and the QR barcode handler start a command with a settings path member
 * taken from the injector held in the constructor. The configuration handler starts its command
 * with the application alone. A static flag, cleared by the constructor and set by Dispose, is
 * exposed through a static property.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using System.Windows.Media.Imaging;
using BrinoNo.Revit.SortMark.BuisnessLogic.UI.Views;
using BrinoNo.BimTreeCore.UI.Categories;
using BrinoNo.Revit.FramingDimensioning.Common.Executors;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.WPFStyles.Controls;
using BrinoNo.Utilities;
using BrinoNo.Revit.Documentation.Core;

namespace BrinoNo.Revit.Documentation.UI.ViewModels
{
    // 6 Images
    internal class ImagesViewModel : IMovableMenuViewMainVM, IDisposable
    {
        /// <summary>
        /// Held for the object's lifetime; every handler except the configuration one reads one of
        /// its settings path members when starting its command.
        /// </summary>
        private readonly FramingSettingsPathsInjector _framingSettingsPathsInjectorCLT;
        public ImagesViewModel(FramingSettingsPathsInjector framingSettingsPathsInjectorCLT)
        {
            _framingSettingsPathsInjectorCLT = framingSettingsPathsInjectorCLT;
            // Line breaks in the localized resource are removed rather than replaced, so a value
            // such as "A\r\nB" becomes "AB" with no separator between the parts.
            Title = Ac.Mui.Localization.GetString("cImagesMainView").Replace("\r\n", "");
            // The flag is static, so constructing any instance marks the whole type as not
            // disposed, and Disposed reports the state left by the most recent constructor or
            // Dispose call across all instances.
            _disposed = false;
        }

        public string Title { get; set; }

        /// <summary>
        /// Because this is an iterator, the localization lookups and TaskAction objects are
        /// produced only as the caller enumerates, and each enumeration builds a fresh set in the
        /// order of the yields. The last argument is the icon size and matches the 32 suffix in
        /// each icon file name.
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
        {
            // 1 Create Rebar Images SmartAssemblies Commands.cGenerateProjectRebarImages
            yield return new TaskAction(CreateRebarImages,
                Ac.Mui.Localization.GetString("CreateRebarImages"),
                "0",
                new CustomTooltip(Ac.Mui.Localization.GetString("CreateRebarImages"),
                                Ac.Mui.Localization.GetString("CreateRebarImagesTooltip")),
                "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/6Images/1._Create_Rebar_Images32.png",
                "32");

            // 2 Rebar Image Configuration Documentation Commands.cRebarImageConfiguration
            yield return new TaskAction(RebarImageConfiguration,
                Ac.Mui.Localization.GetString("RebarImageConfiguration"),
                "0",
                new CustomTooltip(Ac.Mui.Localization.GetString("RebarImageConfiguration"),
                                Ac.Mui.Localization.GetString("RebarImageConfigurationTooltip")),
                "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/6Images/2._Rebar_Image_Configuration32.png",
                "32");

            // 3 Rebar Images For Selected SmartAssemblies Commands.cGenerateSelectedRebarImage
            yield return new TaskAction(RebarImagesForSelected,
                Ac.Mui.Localization.GetString("RebarImagesForSelected"),
                "0",
                new CustomTooltip(Ac.Mui.Localization.GetString("RebarImagesForSelected"),
                                Ac.Mui.Localization.GetString("RebarImagesForSelectedTooltip")),
                "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/6Images/3._Rebar_Images_For_Selected32.png",
                "32");

            // 4 Rebar Images By Host SmartAssemblies Commands.cGenerateHostRebarImages
            yield return new TaskAction(RebarImagesByHost,
                Ac.Mui.Localization.GetString("RebarImagesByHost"),
                "0",
                new CustomTooltip(Ac.Mui.Localization.GetString("RebarImagesByHost"),
                                Ac.Mui.Localization.GetString("RebarImagesByHostTooltip")),
                "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/6Images/4._Rebar_Images_By_Host32.png",
                "32");

            // 5 QR_Barcode Generation SortMark Commands.cQrBarcodeGenerator
            yield return new TaskAction(QRBarcodeGenerator,
                Ac.Mui.Localization.GetString("QRBarcodeGenerator"),
                "1",
                new CustomTooltip(Ac.Mui.Localization.GetString("QRBarcodeGenerator"),
                                Ac.Mui.Localization.GetString("QRBarcodeGeneratorTooltip")),
                "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/6Images/5._QD-Barcode_Generator32.png",
                "32");
        }
        /// <summary>
        /// Runs the project-wide rebar image command with the smart-assemblies settings path from
        /// the injector.
        /// </summary>
        private void CreateRebarImages(UIApplication uiApp)
        {
           var rez = new SmartAssemblies.Commands.Rebar.cGenerateProjectRebarImages().Start(uiApp, 
									_framingSettingsPathsInjectorCLT.SetSmartAssembliesToolSettingsPath);
        }

        /// <summary>
        /// Unlike the other handlers, this command is started with the application only and
        /// receives no settings path.
        /// </summary>
        private void RebarImageConfiguration(UIApplication uiApp)
        {
            new Commands.cRebarImageConfiguration().Start(uiApp);
        }

        private void RebarImagesForSelected(UIApplication uiApp)
        {  
            var rez = new SmartAssemblies.Commands.Rebar.cGenerateSelectedRebarImage().Start(uiApp,
                                 _framingSettingsPathsInjectorCLT.SetSmartAssembliesToolSettingsPath);
        }

        private void RebarImagesByHost(UIApplication uiApp)
        {    
            var rez = new SmartAssemblies.Commands.Rebar.cGenerateHostRebarImages().Start(uiApp,
                                 _framingSettingsPathsInjectorCLT.SetSmartAssembliesToolSettingsPath);
        }

        // QR_Barcode Generation SortMark Commands.cQrBarcodeGenerator
        private void QRBarcodeGenerator(UIApplication uiApp)
        {
            // The WindowIcon members of the two view types are static and are set before the
            // command starts, so the icon is already in place when the command runs; both receive
            // the same BitmapImage converted from the docx16 resource.
            BitmapImage appIcon = Properties.Resources.docx16.ToBitmapImage();
            (SortMarkQrBarcodeMainView.WindowIcon, CategoriesWithGroupingSelectMainView.WindowIcon) = (appIcon, appIcon);
            var rez = new SortMark.Commands.cQrBarcodeGenerator().Start(uiApp,
                                 _framingSettingsPathsInjectorCLT.SetSortMarkToolSettingsPath);
        }

        /// <summary>
        /// Starts true, so Disposed reads true until an instance is constructed.
        /// </summary>
        private static bool _disposed = true;

        public static bool Disposed 
        {
            get
            {
                return _disposed;
            }
        }
        public void Dispose()
        {
            _disposed = true;
        }

    }
}
