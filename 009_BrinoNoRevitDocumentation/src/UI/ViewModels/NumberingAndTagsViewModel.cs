/*
 * Supplies the Numbering and Tags section of a movable menu as fourteen task actions, built lazily
 * by an iterator, each binding a localized label and tooltip, an icon pack URI and its pixel size
 * to a private handler taking the Revit UIApplication. Numbering and auto-fill handlers start
 * sort-mark commands and hand them the sort-mark settings path from the injected
 * FramingSettingsPathsInjector, either as a Start argument or through the calledFromCLT
 * initializer. Tag handlers first call PrepareSmartTags and then run a SmartTags operation. The
 * constructor builds an ActionExecutor and a document-changing helper that only the one-by-one
 * mark handler uses, and Dispose releases the helper and sets a static disposed flag.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Common.Executors;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.WPFStyles.Controls;
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.SortMark.BuisnessLogic.UI.Views;
using BrinoNo.Utilities;
using BrinoNo.Common.Excecutors.Implementations;
using BrinoNo.Common.UI;

namespace BrinoNo.Revit.Documentation.UI.ViewModels
{
    // 5. Numbering and Tags
    internal class NumberingAndTagsViewModel : IMovableMenuViewMainVM, IDisposable
    {
        /// <summary>
        /// Source of the sort-mark settings path that each numbering and auto-fill handler passes
        /// to its command; the tag handlers do not read it.
        /// </summary>
        private readonly FramingSettingsPathsInjector _framingSettingsPathsInjectorCLT;
        /// <summary>
        /// Created once per view model from the application and handed, together with the helper
        /// below, to the one-by-one mark command; no other handler uses it.
        /// </summary>
        private ActionExecutor _actionExecutor;
        /// <summary>
        /// Also created in the constructor and released in Dispose, so its lifetime ends with this
        /// view model.
        /// </summary>
        private ModlessWindowDocumentChangingHelper _myModlesChangingHelper;
        public NumberingAndTagsViewModel(UIApplication uiApp, FramingSettingsPathsInjector framingSettingsPathsInjectorCLT)
        {
            _framingSettingsPathsInjectorCLT = framingSettingsPathsInjectorCLT;            
            // Removing "\r\n" joins a multi-line resource into one line with no separator, e.g.
            // "A\r\nB" becomes "AB".
            Title = Ac.Mui.Localization.GetString("cNumberingAndTagsMainView").Replace("\r\n", "");
            // The flag is static: constructing any instance resets it to false for the whole type,
            // and a later Dispose on any instance sets it back to true.
            _disposed = false;
            // Both objects need the UIApplication, so they are built here from the constructor
            // argument; each new view model therefore gets its own executor and helper.
            _actionExecutor = new ActionExecutor(uiApp);
            _myModlesChangingHelper = new ModlessWindowDocumentChangingHelper(uiApp);
        }

        public string Title { get; set; }

        /// <summary>
        /// As an iterator, this body runs only while the caller enumerates it, so the language
        /// checks below read CurrentPackage.InstalledPackage.Language at that moment and each
        /// enumeration yields new TaskAction objects. The third argument runs from "1" to "4" and
        /// stays the same across consecutive related entries; the last argument is the icon size
        /// and matches the 16 or 32 suffix in the icon file name.
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
        {
            // sort grids
            string sortGrids = "/BrinoNo.Revit.Documentation;component/Resources/ToolTipsImages/Sort_Grids.png";
            // String equality here is ordinal and case-sensitive, so only an exact "ru" switches
            // to the RU tooltip image; "RU" or "ru-RU" keeps the default image. The same rule is
            // repeated for the swing direction, flip-mirror and orientation tooltips below.
            if (CurrentPackage.InstalledPackage.Language == "ru")
            {
                sortGrids = "/BrinoNo.Revit.Documentation;component/Resources/ToolTipsImages/Sort_GridsRU.png";
            }
            // 1 Grid Numbering SortMark Commands.cSortGrids

            yield return new TaskAction(GridNumbering,
                Ac.Mui.Localization.GetString("GridNumbering"),
                "1",
                new CustomTooltip(Ac.Mui.Localization.GetString("GridNumbering"),
                                Ac.Mui.Localization.GetString("GridNumberingTooltip"),
                                Ac.Mui.Localization.GetString("GridNumberingTooltipLong"),
                                sortGrids),
                "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/5NumberingAndTags/1._Grid_Numbering16.png",
                "16");

            // 2 Element Numbering  SortMark Commands.cSortElements
            yield return new TaskAction(ElementNumbering,
                Ac.Mui.Localization.GetString("ElementNumbering"),
                "2",
                new CustomTooltip(Ac.Mui.Localization.GetString("ElementNumbering"),
                                Ac.Mui.Localization.GetString("ElementNumberingTooltip"),
                                Ac.Mui.Localization.GetString("ElementNumberingTooltipLong"),
                                "/BrinoNo.Revit.Documentation;component/Resources/ToolTipsImages/Element_Numbering.png"),
                "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/5NumberingAndTags/2._Element_Numbering32.png",
                "32");

            // 3 Batch Numbering SortMark Commands.cElementsBatchNumberingSetup
            yield return new TaskAction(BatchNumbering,
                Ac.Mui.Localization.GetString("BatchNumbering"),
                "2",
                new CustomTooltip(Ac.Mui.Localization.GetString("BatchNumbering"),
                                Ac.Mui.Localization.GetString("BatchNumberingTooltip")),
                "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/5NumberingAndTags/3._Batch_Numbering32.png",
                "32");

            // 4 Check Mark One By One SortMark Commands.cSortElementsByMarkOneByOne
            yield return new TaskAction(ElementMarkOneByOne,
                Ac.Mui.Localization.GetString("ElementMarkOneByOne"),
                "2",
                new CustomTooltip(Ac.Mui.Localization.GetString("ElementMarkOneByOne"),
                                Ac.Mui.Localization.GetString("ElementMarkOneByOneTooltip")),
                "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/5NumberingAndTags/4._Element_Mark_One_By_One_16.png",
                "16");

            // 5 Clear Previous Sorting Data SortMark Commands.cClearPreviousSortDataFromElements
            yield return new TaskAction(ClearPreviousSortingDataFromElements,
                Ac.Mui.Localization.GetString("ClearPreviousSortingDataFromElements"),
                "2",
                new CustomTooltip(Ac.Mui.Localization.GetString("ClearPreviousSortingDataFromElements"),
                                Ac.Mui.Localization.GetString("ClearPreviousSortingDataFromElementsTooltip")),
                "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/5NumberingAndTags/5._Clear_Previous_Sorting_Data_From_Elements16.png",
                "16");

            // 6 Auto Fill elevations SortMark Commands.cCalculateElevations
            yield return new TaskAction(AutoFillElevations,
                Ac.Mui.Localization.GetString("AutoFillElevations"),
                "3",
                new CustomTooltip(Ac.Mui.Localization.GetString("AutoFillElevations"),
                                Ac.Mui.Localization.GetString("AutoFillElevationsTooltip"),
                                Ac.Mui.Localization.GetString("AutoFillElevationsTooltipLong"),
                                "/BrinoNo.Revit.Documentation;component/Resources/ToolTipsImages/Sort_Mark_Z.png"),
                "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/5NumberingAndTags/6._Auto-fill_Elevations16.png",
                "16");

            // 7 Auto fill Coordinates SortMark Commands.cCalculateCoordinates
            yield return new TaskAction(AutoFillCoordinates,
                Ac.Mui.Localization.GetString("AutoFillCoordinates"),
                "3",
                new CustomTooltip(Ac.Mui.Localization.GetString("AutoFillCoordinates"),
                                Ac.Mui.Localization.GetString("AutoFillCoordinatesTooltip"),
                                Ac.Mui.Localization.GetString("AutoFillCoordinatesTooltipLong"),
                                "/BrinoNo.Revit.Documentation;component/Resources/ToolTipsImages/Sort_Mark_XY.png"),
                "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/5NumberingAndTags/7._Auto-fill_Coordinates16.png",
                "16");

            // 8 Auto fill Door Swing Direction SortMark Commands.cWriteSwingDirection
            string swingDirection = "/BrinoNo.Revit.Documentation;component/Resources/ToolTipsImages/Swing_Direction.png";
            if (CurrentPackage.InstalledPackage.Language == "ru")
            {
                swingDirection = "/BrinoNo.Revit.Documentation;component/Resources/ToolTipsImages/Swing_DirectionRU.png";
            }
            yield return new TaskAction(AutoFillDoorSwingDirection,
                Ac.Mui.Localization.GetString("AutoFillDoorSwingDirection"),
                "3",
                new CustomTooltip(Ac.Mui.Localization.GetString("AutoFillDoorSwingDirection"),
                                Ac.Mui.Localization.GetString("AutoFillDoorSwingDirectionTooltip"),
                                Ac.Mui.Localization.GetString("AutoFillDoorSwingDirectionTooltipLong"),
                                swingDirection),
                "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/5NumberingAndTags/8._Auto-fill_Door_Swing_Direction16.png",
                "16");

            // 9 Auto Fill Flip Mirror Orientation SortMark Commands.cWriteHandFlipOrientation
            string flipMirrorPath = "/BrinoNo.Revit.Documentation;component/Resources/ToolTipsImages/FlipMirror_Orientation.png";
            if (CurrentPackage.InstalledPackage.Language == "ru") 
            { 
                flipMirrorPath = "/BrinoNo.Revit.Documentation;component/Resources/ToolTipsImages/FlipMirror_OrientationRU.png"; 
            }
            yield return new TaskAction(AutoFillFlipMirrorOrientation,
                Ac.Mui.Localization.GetString("AutoFillFlipMirrorOrientation"),
                "3",
                new CustomTooltip(Ac.Mui.Localization.GetString("AutoFillFlipMirrorOrientation"),
                                Ac.Mui.Localization.GetString("AutoFillFlipMirrorOrientationTooltip"),
                                Ac.Mui.Localization.GetString("AutoFillFlipMirrorOrientationTooltipLong"),
                                flipMirrorPath),
                "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/5NumberingAndTags/9._Auto-fill_Flip-Mirror_Orientation16.png",
                "16");

            // 10 Auto Fill Orientation SortMark Commands.cWriteOrientation
            string orientationPath = "/BrinoNo.Revit.Documentation;component/Resources/ToolTipsImages/Orientation.png";
            if (CurrentPackage.InstalledPackage.Language == "ru") 
            { 
                orientationPath = "/BrinoNo.Revit.Documentation;component/Resources/ToolTipsImages/OrientationRU.png"; 
            }

            yield return new TaskAction(AutoFillOrientation,
                Ac.Mui.Localization.GetString("AutoFillOrientation"),
                "3",
                new CustomTooltip(Ac.Mui.Localization.GetString("AutoFillOrientation"),
                                Ac.Mui.Localization.GetString("AutoFillOrientationTooltip"),
                                Ac.Mui.Localization.GetString("AutoFillOrientationTooltipLong"),
                                orientationPath),
                "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/5NumberingAndTags/10._Auto-fill_Orientation16.png",
                "16");

            // 11 Tag Elements SmartTags.TagElementsInView
            yield return new TaskAction(TagElements,
                Ac.Mui.Localization.GetString("TagElements"),
                "4",
                new CustomTooltip(Ac.Mui.Localization.GetString("TagElements"),
                                Ac.Mui.Localization.GetString("TagElementsTooltip")),
                "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/5NumberingAndTags/11._Tag_Elements32.png",
                "32");

            // 12 Tag Configuration Documentation Commands.cTagsConfiguration
            yield return new TaskAction(TagConfiguration,
                Ac.Mui.Localization.GetString("TagConfiguration"),
                "4",
                new CustomTooltip(Ac.Mui.Localization.GetString("TagConfiguration"),
                                Ac.Mui.Localization.GetString("TagConfigurationTooltip")),
                "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/5NumberingAndTags/12._Tag_Configuration32.png",
                "32");

            // 13 Change Update Tags in View SmartTags.UpdateTagElementsInView
            yield return new TaskAction(ChangeUpdateTagsinView,
                Ac.Mui.Localization.GetString("ChangeUpdateTagsinView"),
                "4",
                new CustomTooltip(Ac.Mui.Localization.GetString("ChangeUpdateTagsinView"),
                                Ac.Mui.Localization.GetString("ChangeUpdateTagsinViewTooltip")),
                "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/5NumberingAndTags/13._Change-Upate_In_View16.png",
                "16");

            // 14 Delete Tags In View SmartTags.DeleteTagsInView
            yield return new TaskAction(DeleteTagsInView,
                Ac.Mui.Localization.GetString("DeleteTagsInView"),
                "4",
                new CustomTooltip(Ac.Mui.Localization.GetString("DeleteTagsInView"),
                                Ac.Mui.Localization.GetString("DeleteTagsInViewTooltip")),
                "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/5NumberingAndTags/14._Delete_Tags_in_View16.png",
                "16");
        }
      
        /// <summary>
        /// Most sort-mark commands here take the settings path as the second Start argument;
        /// ElementNumbering and BatchNumbering pass it through the calledFromCLT initializer
        /// instead, so changing how the path is supplied means touching both patterns.
        /// </summary>
        private void GridNumbering(UIApplication uiApp)
        {
            var rez = new SortMark.Commands.cSortGrids().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSortMarkToolSettingsPath);
        }    

        private void ElementNumbering(UIApplication uiApp)
        {
            // The object initializer sets calledFromCLT before Start runs, so the command already
            // holds the settings path when it starts; Start is then called with the application
            // alone.
            var rez = new SortMark.Commands.cSortElements{ calledFromCLT = _framingSettingsPathsInjectorCLT.SetSortMarkToolSettingsPath }
            .Start(uiApp);
        }

        private void BatchNumbering(UIApplication uiApp)
        {
            // Same pattern as ElementNumbering: the path goes in through calledFromCLT, not
            // through Start.
            var rez = new SortMark.Commands.cElementsBatchNumberingSetup{ calledFromCLT = _framingSettingsPathsInjectorCLT.SetSortMarkToolSettingsPath }
            .Start(uiApp);
        }

        // Check Mark One By One SortMark Commands.cSortElementsByMarkOneByOne
        private void ElementMarkOneByOne(UIApplication uiApp)
        {
            // The only command given the executor and document-changing helper; both were created
            // in the constructor, so every call made through this view model passes the same two
            // instances, and the helper is disposed together with the view model.
            var rez = new SortMark.Commands.cSortElementsByMarkOneByOne().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSortMarkToolSettingsPath, _actionExecutor, _myModlesChangingHelper);
        }

        private void ClearPreviousSortingDataFromElements(UIApplication uiApp)
        {
            var rez = new SortMark.Commands.cClearPreviousSortDataFromElements().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSortMarkToolSettingsPath);
        }

        /// <summary>
        /// The elevation, coordinate, swing direction, hand/flip and orientation handlers all share
        /// one form: a new command instance per call, started with the application and the
        /// sort-mark settings path.
        /// </summary>
        private void AutoFillElevations(UIApplication uiApp)
        {
            var rez = new SortMark.Commands.cCalculateElevations().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSortMarkToolSettingsPath);
        }

        private void AutoFillCoordinates(UIApplication uiApp)
        {   
            var rez = new SortMark.Commands.cCalculateCoordinates().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSortMarkToolSettingsPath);
        }

        private void AutoFillDoorSwingDirection(UIApplication uiApp)
        {  
            var rez = new SortMark.Commands.cWriteSwingDirection().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSortMarkToolSettingsPath);
        }

        private void AutoFillFlipMirrorOrientation(UIApplication uiApp)
        {   
            var rez = new SortMark.Commands.cWriteHandFlipOrientation().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSortMarkToolSettingsPath);
        }

        private void AutoFillOrientation(UIApplication uiApp)
        {   
            var rez = new SortMark.Commands.cWriteOrientation().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSortMarkToolSettingsPath);
        }

        /// <summary>
        /// Each tag handler calls PrepareSmartTags before its SmartTags operation, so the
        /// preparation runs on every call rather than once; keep this call first when adding a tag
        /// handler.
        /// </summary>
        private void TagElements(UIApplication uiApp)
        {
            SmartTags.SmartTagsInitializer.PrepareSmartTags(uiApp);
            // TagElementsInView and UpdateTagElementsInView are static calls on the view-model
            // type, so no instance is created here.
            SmartTags.QuickMenu.SmartTagsAsyncMainViewVM.TagElementsInView(uiApp);
        }

        /// <summary>
        /// Tag configuration also runs the SmartTags preparation first, even though it then starts
        /// a Documentation command.
        /// </summary>
        private void TagConfiguration(UIApplication uiApp)
        {
            SmartTags.SmartTagsInitializer.PrepareSmartTags(uiApp);
            new Commands.cTagsConfiguration().Start(uiApp);
        }

        private void ChangeUpdateTagsinView(UIApplication uiApp)
        {
            SmartTags.SmartTagsInitializer.PrepareSmartTags(uiApp);
            SmartTags.QuickMenu.SmartTagsAsyncMainViewVM.UpdateTagElementsInView(uiApp);
        }

        private void DeleteTagsInView(UIApplication uiApp)
        {
            SmartTags.SmartTagsInitializer.PrepareSmartTags(uiApp);
            // DeleteTagsInView is instantiated with an empty initializer and then started with the
            // application.
            var rez = new SmartTags.QuickMenu.DeleteTagsInView { };
            rez.Start(uiApp);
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

        /// <summary>
        /// Releases the document-changing helper created in the constructor, then marks the type
        /// disposed through the static flag.
        /// </summary>
        public void Dispose()
        {
            _myModlesChangingHelper.Dispose();
            _disposed = true;
        }
    }
}
