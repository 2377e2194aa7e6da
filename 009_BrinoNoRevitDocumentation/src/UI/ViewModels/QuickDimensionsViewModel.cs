/*
 * Builds the quick-dimensions menu panel. The constructor sets a one-line localized title and
 * marks the panel live. CreateTaskActions lazily yields nine TaskAction entries, three each with
 * group strings "0", "1" and "2". Each handler calls the injector's
 * SetSmartDimensionsToolSettingsPath first, then creates and starts its SmartDimensions command
 * with the Revit UIApplication. A static flag flipped by the constructor and Dispose is exposed
 * through Disposed.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Common.Executors;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.SmartAssemblies.Resources;
using BrinoNo.Revit.WPFStyles.Controls;
using Ac.Mui;
using BrinoNo.Revit.Documentation.Core;

namespace BrinoNo.Revit.Documentation.UI.ViewModels
{
    /// <summary>
    /// Menu panel for the quick-dimensioning commands. Each entry sets the dimensions-tool settings
    /// path before starting its command.
    /// </summary>
    internal class QuickDimensionsViewModel : IMovableMenuViewMainVM, IDisposable
    {
        /// <summary>
        /// Only its SetSmartDimensionsToolSettingsPath is used in this class, called once at the
        /// top of every handler.
        /// </summary>
        private readonly FramingSettingsPathsInjector _framingSettingsPathsInjectorCLT;
        /// <summary>
        /// Part of the IMovableMenuViewMainVM contract; nothing in this class reads it.
        /// </summary>
        public OpenAsyncCollapsableSubView MyOpenAsyncView { get; set; }
        public string Title { get; set; }
        public QuickDimensionsViewModel(FramingSettingsPathsInjector  framingSettingsPathsInjectorCLT)
        {
            _framingSettingsPathsInjectorCLT = framingSettingsPathsInjectorCLT;
            // Every CRLF pair is dropped with no space left in its place, so a two-line localized
            // caption becomes a single-line title.
            Title = Localization.GetString("cQuickDimensionsMainView").Replace("\r\n", "");
            // The flag is static, so it is shared by all instances of this class. It is separate
            // from AssemblyViewsViewModel's flag, because each class has its own static fields.
            _disposed = false;
        }

        /// <summary>
        /// An iterator, so entries are created afresh on each enumeration. The group strings run
        /// "0","0","0","1","1","1","2","2","2", and the last argument is "32" or "16", matching the
        /// icon file's size suffix.
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
        { 
            yield return 
                new TaskAction(InsertDimensions,
                    Localization.GetString("InsertDimensions"),
                    "0", new CustomTooltip(Localization.GetString("InsertDimensions"), Localization.GetString("InsertDimensionsTooltip")),"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/4QuickDimensions/1._Insert_Dimensions32.png", "32");    
            
            yield return 
                new TaskAction(QuickDimensioningConfiguration,
                    Localization.GetString("QuickDimensioningConfiguration"),
                    "0", new CustomTooltip(Localization.GetString("QuickDimensioningConfiguration"), Localization.GetString("QuickDimensioningConfigurationTooltip")),"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/4QuickDimensions/2._Insert_Dimensioning_Configuration32.png", "32");    
            
            yield return 
                new TaskAction(DimensionLevels,
                    Localization.GetString("DimensionLevels"),
                    "0", new CustomTooltip(Localization.GetString("DimensionLevels"), Localization.GetString("DimensionLevelsTooltip")),"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/4QuickDimensions/3._Dimension_Levels16.png", "16"); 
            
            // The wall-dimensioning entries start here with group "1": the preselected run, its
            // configuration, and configuration-based wall selection.
            yield return 
                new TaskAction(PreselectedWallDimensioning,
                    Localization.GetString("PreselectedWallDimensioning"),
                    "1", new CustomTooltip(Localization.GetString("PreselectedWallDimensioning"), Localization.GetString("PreselectedWallDimensioningTooltip")),"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/4QuickDimensions/4._Preselected_Wall_Dimensioning32.png", "32");    
            
            yield return 
                new TaskAction(WallDimensionConfiguration,
                    Localization.GetString("WallDimensionConfiguration"),
                    "1", new CustomTooltip(Localization.GetString("WallDimensionConfiguration"), Localization.GetString("WallDimensionConfigurationTooltip")),"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/4QuickDimensions/5._Wall_Dimension_Configuration32.png", "32");    
            
            yield return 
                new TaskAction(AutoSelectWallsUsingConfigurationParameters,
                    Localization.GetString("AutoSelectWallsUsingConfigurationParameters"),
                    "1", new CustomTooltip(Localization.GetString("AutoSelectWallsUsingConfigurationParameters"), Localization.GetString("AutoSelectWallsUsingConfigurationParametersTooltip")),"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/4QuickDimensions/6._Auto_Select_Walls_Using_Configuration_Parameters16.png", "16"); 
            
            // Group "2" holds the entries that join dimensions or change dimension offsets.
            yield return 
                new TaskAction(JoinDimensions,
                    Localization.GetString("JoinDimensions"),
                    "2", new CustomTooltip(Localization.GetString("JoinDimensions"), Localization.GetString("JoinDimensionsTooltip")),"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/4QuickDimensions/7._Join_Dimensions32.png", "32");    
            
            yield return 
                new TaskAction(ChangeDimensionOffsetFromWall,
                    Localization.GetString("ChangeDimensionOffsetFromWall"),
                    "2", new CustomTooltip(Localization.GetString("ChangeDimensionOffsetFromWall"), Localization.GetString("ChangeDimensionOffsetFromWallTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/4QuickDimensions/8._Change_Dimension_Offset_From_Wall16.png", "16");     
            
            yield return 
                new TaskAction(ChangeDimensionOffsetFromDimension,
                    Localization.GetString("ChangeDimensionOffsetFromDimension"),
                    "2", new CustomTooltip(Localization.GetString("ChangeDimensionOffsetFromDimension"), Localization.GetString("ChangeDimensionOffsetFromDimensionTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/4QuickDimensions/9._Change_Dimension_Offset_From_Dimension16.png", "16");   
        }

        /// <summary>
        /// True before the first construction, false after it, and true again after any Dispose.
        /// All instances of this class share it.
        /// </summary>
        public static bool Disposed => _disposed;
        private static bool _disposed = true;


       /// <summary>
       /// Releases nothing; it only sets the shared flag back to true.
       /// </summary>
       public void Dispose()
        {
            _disposed = true;
        }

       /// <summary>
       /// Every handler below follows this order: set the dimensions-tool settings path, then
       /// create a fresh command and start it. The path call therefore always comes before Start.
       /// </summary>
       private void InsertDimensions(UIApplication uiApp)
       {
           _framingSettingsPathsInjectorCLT.SetSmartDimensionsToolSettingsPath();
           var result = new SmartDimensions.Commands.InsertDimension().Start(uiApp);
       }
       private void QuickDimensioningConfiguration(UIApplication uiApp)
       {
           _framingSettingsPathsInjectorCLT.SetSmartDimensionsToolSettingsPath();
           // The quick-dimensioning configuration entry runs the command class named
           // SmartDimensions inside the SmartDimensions.Commands namespace.
           var result = new SmartDimensions.Commands.SmartDimensions().Start(uiApp);
       }
       private void DimensionLevels(UIApplication uiApp)
       {
           _framingSettingsPathsInjectorCLT.SetSmartDimensionsToolSettingsPath();
           var result = new SmartDimensions.Commands.DimensionLevels().Start(uiApp);
       }
       private void PreselectedWallDimensioning(UIApplication uiApp)
       {
           _framingSettingsPathsInjectorCLT.SetSmartDimensionsToolSettingsPath();
           var result = new SmartDimensions.Commands.PreselectedWallsDimensioning().Start(uiApp);
       }
       private void WallDimensionConfiguration(UIApplication uiApp)
       {
           _framingSettingsPathsInjectorCLT.SetSmartDimensionsToolSettingsPath();
           var result = new SmartDimensions.Commands.CommandPreselectedWallsDimensioningConfiguration().Start(uiApp);
       }
       private void AutoSelectWallsUsingConfigurationParameters(UIApplication uiApp)
       {
           _framingSettingsPathsInjectorCLT.SetSmartDimensionsToolSettingsPath();
           // The configuration-parameter auto-select entry runs
           // CommandSameOrientationDimensioning.
           var result = new SmartDimensions.Commands.CommandSameOrientationDimensioning().Start(uiApp);
       }
       private void JoinDimensions(UIApplication uiApp)
       {
           _framingSettingsPathsInjectorCLT.SetSmartDimensionsToolSettingsPath();
           var result = new SmartDimensions.Commands.CommandJoinDimensions().Start(uiApp);
       }
       private void ChangeDimensionOffsetFromWall(UIApplication uiApp)
       {
           _framingSettingsPathsInjectorCLT.SetSmartDimensionsToolSettingsPath();
           // The offset-from-wall entry uses CommandChangeDimensionOffset, while the
           // offset-from-dimension entry below uses ChangeDimensionOffsetFromDimension.
           var result = new SmartDimensions.Commands.CommandChangeDimensionOffset().Start(uiApp);
       }
       private void ChangeDimensionOffsetFromDimension(UIApplication uiApp)
       {
           _framingSettingsPathsInjectorCLT.SetSmartDimensionsToolSettingsPath();
           var result = new SmartDimensions.Commands.ChangeDimensionOffsetFromDimension().Start(uiApp);
       }
    }
}
