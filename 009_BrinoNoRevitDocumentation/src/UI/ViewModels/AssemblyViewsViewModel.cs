/*
 * Builds the assembly-views menu panel. The constructor gives the panel a one-line localized title
 * and loads one embedded docx16 bitmap into shared static icon slots. CreateTaskActions lazily
 * yields seventeen localized TaskAction entries, and each entry's handler receives the Revit
 * UIApplication and starts one command. Most handlers start a SmartAssemblies command and pass it
 * the injector's SetSmartAssembliesToolSettingsPath member. AssembliesConfiguration and
 * Disassemble start Documentation commands with only the application, and ManageAssemblies opens
 * an async sub-view through MyOpenAsyncView. A static flag, set to false in the constructor and to
 * true in Dispose, is read through Disposed.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using BrinoNo.Common.Models.BIM_Models;
using BrinoNo.Revit.FramingDimensioning.Common.Executors;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.WPFStyles.Controls;
using BrinoNo.Utilities;
using System.Drawing;
using System.Windows.Media.Imaging;
using BrinoNo.GlobalConstants;
using BrinoNo.Revit.SmartAssemblies.ExternalCommands.Init;
using BrinoNo.Revit.SmartAssemblies.Resources;
using BrinoNo.Revit.Documentation.Commands.AddModifyElements;
using BrinoNo.Revit.Documentation.Commands;
using BrinoNo.Revit.Documentation.Core;
using Ac.Mui;
using System.Windows.Media;

namespace BrinoNo.Revit.Documentation.UI.ViewModels
{
    /// <summary>
    /// Implements IMovableMenuViewMainVM, through which the host menu reads Title, assigns
    /// MyOpenAsyncView and asks for the task list. The IDisposable side only flips the shared
    /// static flag.
    /// </summary>
    internal class AssemblyViewsViewModel : IMovableMenuViewMainVM, IDisposable
    {
        /// <summary>
        /// Handed to every SmartAssemblies handler below through its
        /// SetSmartAssembliesToolSettingsPath member. It is readonly, so it stays the instance
        /// given to the constructor.
        /// </summary>
        private readonly FramingSettingsPathsInjector _framingSettingsPathsInjectorCLT;
        /// <summary>
        /// ManageAssemblies dereferences this without a null check, so the host must assign it
        /// before that handler runs. No other handler in this class uses it.
        /// </summary>
        public OpenAsyncCollapsableSubView MyOpenAsyncView { get; set; }
        public string Title { get; set; }
        public AssemblyViewsViewModel(FramingSettingsPathsInjector framingSettingsPathsInjectorCLT)
        {
            _framingSettingsPathsInjectorCLT = framingSettingsPathsInjectorCLT;
            // Every CRLF pair is removed with nothing put in its place, so a localized
            // "Assembly\r\nViews" becomes "AssemblyViews". This keeps the title on one line.
            Title = Localization.GetString("cAssemblyViewsMainView").Replace("\r\n", "");
            // The field is static, so this marks the class as a whole as live, not just this
            // instance. A later Dispose of any instance sets it back to true.
            _disposed = false;
            // Both conversions read the same docx16 resource. The BitmapImage fills the WPF icon
            // slots below, and the ImageSource goes to the error-report logger.
            BitmapImage bitmapImage = ImageUtils.ToBitmapImage(Properties.Resources.docx16);
            ImageSource imageSource = ImageUtils.BitmapToImageSource(Properties.Resources.docx16);

            // The ImageSources slots are static and are overwritten on every construction, so each
            // slot ends up showing the same docx16 picture. The Bitmap* slots receive the raw
            // resource bitmap instead of the converted BitmapImage.
            ImageSources.CreateAssembly16x16 = bitmapImage;
            ImageSources.BitmapCreateAssembly16x16 = Properties.Resources.docx16;
            ImageSources.ChangeConfiguration16x16 = bitmapImage;
            ImageSources.EditConfiguration16x16 = bitmapImage;
            ImageSources.UpdateAssembly16x16 = bitmapImage;
            ImageSources.BitmapUpdateAssembly16x16 = Properties.Resources.docx16;
            ImageSources.BitmapUpdateAssembly16x16 = Properties.Resources.docx16;
            ImageSources.FileLocation_16x16 = bitmapImage;
            ImageSources.ToolConfig_16x16 = bitmapImage;
            // The error-report logger's static icon gets the ImageSource conversion rather than
            // the BitmapImage.
            BrinoNo.Revit.FramingExtensions4D.Forms.AssemblyErrorReport.AssemblyErrorLoger.Icon = imageSource;

        }

        /// <summary>
        /// This is an iterator, so nothing is built until the menu enumerates it, and each
        /// enumeration creates fresh TaskAction objects and looks up the strings again. Each entry
        /// passes its handler, a localized caption, a group string, and a tooltip pairing the
        /// caption with the matching "…Tooltip" key. It also passes a pack URI to an icon inside
        /// this assembly and a size string that matches the 16 or 32 suffix in the icon file name.
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
        {
            // The first thirteen entries, down to OpenSheetForSelectedAssembly, all pass group
            // "0".
            yield return
                new TaskAction(CreateAssemblies,
                    Localization.GetString("CreateAssemblies"),
                    "0", new CustomTooltip(Localization.GetString("CreateAssemblies"), Localization.GetString("CreateAssembliesTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/2AssemblyViews/1._Create_Assemblies32.png", "32");

            yield return
                new TaskAction(AssembliesConfiguration,
                    Localization.GetString("AssembliesConfiguration"),
                   "0", new CustomTooltip(Localization.GetString("AssembliesConfiguration"), Localization.GetString("AssembliesConfigurationTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/2AssemblyViews/2._Assemblies_Configuration32.png", "32");

            yield return
                new TaskAction(UpdateAssemblies,
                    Localization.GetString("UpdateAssemblies"),
                    "0", new CustomTooltip(Localization.GetString("UpdateAssemblies"), Localization.GetString("UpdateAssembliesTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/2AssemblyViews/3.Update_Assemblies16.png", "16");

            yield return
                new TaskAction(UpdateBySDC,
                    Localization.GetString("UpdateBySDC"),
                    "0", new CustomTooltip(Localization.GetString("UpdateBySDC"), Localization.GetString("UpdateBySDCTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/2AssemblyViews/4._Update_by_Configuration16.png", "16");

            yield return
                new TaskAction(RecalculateAssemblies,
                    Localization.GetString("RecalculateAssemblies"),
                    "0",
                    new CustomTooltip(Localization.GetString("RecalculateAssemblies"), Localization.GetString("RecalculateAssembliesTooltip")),"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/2AssemblyViews/5._Recalcualte_Assemblies16.png", "16"); 
            
            yield return
                new TaskAction(AutoCreateAssemblies,
                    Localization.GetString("AutoCreateAssemblies"),
                    "0", new CustomTooltip(Localization.GetString("AutoCreateAssemblies"), Localization.GetString("AutoCreateAssembliesTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/2AssemblyViews/6._Auto_Create_Assemblies16.png", "16");

            // This is the only entry whose handler opens a sub-view instead of starting a command
            // object.
            yield return
                new TaskAction(ManageAssemblies,
                    Localization.GetString("ManageAssemblies"),
                    "0", new CustomTooltip(Localization.GetString("ManageAssemblies"), Localization.GetString("ManageAssembliesTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/2AssemblyViews/7._Manage_Assemblies32.png", "32");

            yield return
                new TaskAction(ModifySDCByInstance,
                    Localization.GetString("ModifySDCByInstance"),
                    "0", new CustomTooltip(Localization.GetString("ModifySDCByInstance"), Localization.GetString("ModifySDCByInstanceTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/2AssemblyViews/8._Modify_Configuration_By_Instance16.png", "16");

            yield return
                new TaskAction(SaveSDCFromAssembly,
                    Localization.GetString("SaveSDCFromAssembly"),
                    "0", new CustomTooltip(Localization.GetString("SaveSDCFromAssembly"), Localization.GetString("SaveSDCFromAssemblyTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/2AssemblyViews/9._Save_Configuration_From_Assembly16.png", "16");

            yield return
                new TaskAction(EditConfiguration,
                    Localization.GetString("EditConfiguration"),
                    "0", new CustomTooltip(Localization.GetString("EditConfiguration"), Localization.GetString("EditConfigurationTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/2AssemblyViews/10._Edit_Configuration16.png", "16");

            yield return
                new TaskAction(ChangeConfiguration,
                    Localization.GetString("ChangeConfiguration"),
                    "0", new CustomTooltip(Localization.GetString("ChangeConfiguration"), Localization.GetString("ChangeConfigurationTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/2AssemblyViews/11._Change_Configuration16.png", "16");

            yield return
                new TaskAction(Disassemble,
                    Localization.GetString("Disassemble"),
                    "0", new CustomTooltip(Localization.GetString("Disassemble"), Localization.GetString("DisassembleTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/2AssemblyViews/12._Disasseble16.png", "16");

            yield return
                new TaskAction(OpenSheetForSelectedAssembly,
                    Localization.GetString("OpenSheetForSelectedAssembly"),
                    "0", new CustomTooltip(Localization.GetString("OpenSheetForSelectedAssembly"), Localization.GetString("OpenSheetForSelectedAssemblyTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/2AssemblyViews/13._Open_Sheet_For_Selected_Assembly16.png", "16");

            // From here on the group argument is "1" instead of "0", so the last four entries
            // carry a different group value from the thirteen above.
            yield return
                new TaskAction(cTemplateProjectLocation,
                    Localization.GetString("cTemplateProjectLocation"),
                    "1", new CustomTooltip(Localization.GetString("cTemplateProjectLocation"), Localization.GetString("cTemplateProjectLocationTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/2AssemblyViews/14._Template_Project_Location16.png", "16"); 
            
            yield return
                new TaskAction(cTransferStandards,
                    Localization.GetString("cTransferStandards"),
                    "1", new CustomTooltip(Localization.GetString("cTransferStandards"), Localization.GetString("cTransferStandardsTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/2AssemblyViews/15._Transfer_Project_Standards_From_Template_Project16.png", "16"); 
            
            yield return
                new TaskAction(cTransferAnnotations,
                    Localization.GetString("cTransferAnnotations"),
                    "1", new CustomTooltip(Localization.GetString("cTransferAnnotations"), Localization.GetString("cTransferAnnotationsTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/2AssemblyViews/16._Transfer_Annotations16.png", "16"); 
            
            yield return
                new TaskAction(cDynamicAssembliesUpdate,
                    Localization.GetString("cDynamicAssembliesUpdate"),
                    "1", new CustomTooltip(Localization.GetString("cDynamicAssembliesUpdate"), Localization.GetString("cDynamicAssembliesUpdateTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/2AssemblyViews/17._Dynamic_Assemblies_Update16.png", "16");
        }



      
        /// <summary>
        /// Because the flag is static, it describes the class rather than one instance. It is true
        /// before any constructor runs (from the initializer below), false after one runs, and true
        /// again after any Dispose.
        /// </summary>
        public static bool Disposed => _disposed;
        private static bool _disposed = true;
        

        /// <summary>
        /// Releases nothing; it only sets the shared flag that Disposed reports.
        /// </summary>
        public void Dispose()
        {
            _disposed = true;
        }
        private void CreateAssemblies(UIApplication uiApp)
        {

            // Each SmartAssemblies handler has this shape: a new command object per click, started
            // with the UI application and the injector's SetSmartAssembliesToolSettingsPath
            // member.
            var result = new BrinoNo.Revit.SmartAssemblies.Commands.cCreateAssembly().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSmartAssembliesToolSettingsPath);
        }
        private void AssembliesConfiguration(UIApplication uiApp)
        {

            // Unlike the SmartAssemblies handlers, this Documentation command is started with the
            // application only and receives no settings-path member.
            new BrinoNo.Revit.Documentation.Commands.cAssembliesConfiguration().Start(uiApp);
        }
        private void UpdateAssemblies(UIApplication uiApp)
        {
            var result = new BrinoNo.Revit.SmartAssemblies.Commands.cUpdateAssembly().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSmartAssembliesToolSettingsPath);
        }
        private void UpdateBySDC(UIApplication uiApp)
        {
            var result = new BrinoNo.Revit.SmartAssemblies.Commands.cUpdateByDefaultConfiguration().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSmartAssembliesToolSettingsPath);
        }
        private void RecalculateAssemblies(UIApplication uiApp)
        {
            var result = new BrinoNo.Revit.SmartAssemblies.Commands.cUpdateRecalculate().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSmartAssembliesToolSettingsPath);
        }
        private void AutoCreateAssemblies(UIApplication uiApp)
        {
            var result = new BrinoNo.Revit.SmartAssemblies.Commands.cAutoCreateAssembly().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSmartAssembliesToolSettingsPath);
        }
        private void ManageAssemblies(UIApplication uiApp)
        {
            BitmapImage bitmapImage = null;
         
            // A new manage view model is created and started only when ManageAssembliesAsyncVM
            // reports Disposed. Otherwise the click does nothing.
            if (ManageAssembliesAsyncVM.Disposed)
            {
                // The image argument is always null here, because bitmapImage is never assigned
                // after its declaration.
                ManageAssembliesAsyncVM vm = new ManageAssembliesAsyncVM(bitmapImage, uiApp);
                var result = MyOpenAsyncView.Start(uiApp, vm, false);
            }

        }
        private void ModifySDCByInstance(UIApplication uiApp)
        {
            var result = new BrinoNo.Revit.SmartAssemblies.Commands.cModifyByInstance().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSmartAssembliesToolSettingsPath);
        }
        private void SaveSDCFromAssembly(UIApplication uiApp)
        {
            var result = new BrinoNo.Revit.SmartAssemblies.Commands.cSaveConfigurationFromAssembly().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSmartAssembliesToolSettingsPath);
        }
        private void EditConfiguration(UIApplication uiApp)
        {
            var result = new BrinoNo.Revit.SmartAssemblies.Commands.cOpenAssInstanceConfig().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSmartAssembliesToolSettingsPath);
        }
        private void ChangeConfiguration(UIApplication uiApp)
        {
            var result = new BrinoNo.Revit.SmartAssemblies.Commands.cChangeWDCTo().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSmartAssembliesToolSettingsPath);
        }
        /// <summary>
        /// Public, unlike the other handlers. Like AssembliesConfiguration, it starts a
        /// Documentation command with the application only.
        /// </summary>
        public void Disassemble(UIApplication uiApp)
        {
            new BrinoNo.Revit.Documentation.Commands.cDisassemble().Start(uiApp);   
        }
        private void OpenSheetForSelectedAssembly(UIApplication uiApp)
        {
            var result = new BrinoNo.Revit.SmartAssemblies.Commands.cOpenAssemblySheetView().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSmartAssembliesToolSettingsPath);
        }
        /// <summary>
        /// Handlers whose names start with "c" share their names with their localization keys. They
        /// are wired up in CreateTaskActions like the rest and carry group "1".
        /// </summary>
        private void cTemplateProjectLocation(UIApplication uiApp)
        {
            var result = new BrinoNo.Revit.SmartAssemblies.Commands.cRevitTemplateFilePathConfiguration().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSmartAssembliesToolSettingsPath);
        }
        private void cTransferStandards(UIApplication uiApp)
        {
            
            var result = new BrinoNo.Revit.SmartAssemblies.Commands.cTransferProjectStandarts().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSmartAssembliesToolSettingsPath);
        }
        private void cTransferAnnotations(UIApplication uiApp)
        {
            var result = new BrinoNo.Revit.SmartAssemblies.Commands.cLoadAnnotationSymbols().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSmartAssembliesToolSettingsPath);
        }
        private void cDynamicAssembliesUpdate(UIApplication uiApp)
        {
            // The dynamic-assemblies-update entry, the last in the list, starts the
            // cShowToolConfig command.
            var result = new BrinoNo.Revit.SmartAssemblies.Commands.cShowToolConfig().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSmartAssembliesToolSettingsPath);
        }
    }
}
