/*
 * Defines tree tab providers for the smart assemblies window. Each constructor sets a tag, a
 * display name and a side image, and each RefreshTabImages method picks a picture from the current
 * settings by appending short code letters to a base file name. These methods belong to no
 * interface here: SmartAssembliesTreeWindowVM finds them by name through reflection and calls them
 * with its settings whenever a watched setting changes. Each refresh wraps its work in a catch, so
 * a null nested settings object leaves the previous image in place.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Shown under the Dimensioning Priority &amp; Notes node. Its side picture follows which
    /// dimension priority entry is selected.
    /// </summary>
    public class DimensionPriorityTabProvider : TreeViewTabProviderBase
    {
        public DimensionPriorityTabProvider()
        {
            TAG = "DimensioningPriority";
            DisplayName = "Dimensioning Priority and Notes";
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\DimensionPrioritySide.png";
            TabInnerImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tabs\\DimensioningPriority.png";
        }

        /// <summary>
        /// Unlike the other providers here, this one swaps the outer (side) image and keeps the
        /// inner image set in the constructor.
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string path = "DimensionPrioritySide";
                try
                {
                    // Find returns the first selected priority item. With none selected, or with
                    // Unknown, path stays "DimensionPrioritySide". Because of the inner try, a
                    // failed lookup still falls through to set that base image.
                    var opened = settings.DimesnionPrioritys.Priority.Find(x => x.IsSelected);

                    if (opened != null)
                    {
                        switch (opened.Item)
                        {
                            case (DimensionableItemType.Unknown):
                                break;
                            case (DimensionableItemType.HostedMasses):
                                path += "WS";
                                break;
                            // Both hosted element kinds share one picture, so selecting
                            // HostedSteelElements gives "DimensionPrioritySideHE.png".
                            case (DimensionableItemType.HostedElements):
                            case (DimensionableItemType.HostedSteelElements):
                                path += "HE";
                                break;
                            case (DimensionableItemType.Openings):
                                path += "OO";
                                break;
                            case (DimensionableItemType.ClosedLoopHoles):
                                path += "HH";
                                break;
                            case (DimensionableItemType.TotalDimenison):
                                path += "TD";
                                break;
                            case (DimensionableItemType.CutOpeningByDepth):
                                path += "SC";
                                break;
                            case (DimensionableItemType.CutOpeningNonStandart):
                                path += "NC";
                                break;
                            case (DimensionableItemType.CutHole):
                                path += "PC";
                                break;
                            case (DimensionableItemType.Rebar):
                                path += "RB";
                                break;
                        }
                    }
                }
                catch
                {
                }


                // Example: a selected Openings item yields
                // ...\TabSide\DimensionPrioritySideOO.png.
                TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\"+path+".png";
            }
            catch
            {

            }
        }
    }
    public class NotePositioningTabProvider : TreeViewTabProviderBase
    {
        public NotePositioningTabProvider()
        {
            TAG = "NotesPositioning";
            DisplayName = "Note Positioning";
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\NotePositioningSide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string path = "NotePositioning";
                // Side letters are added only when underlines are on, always in T, B, L, R order,
                // followed by C for joined corners. Top and left underlines with joined corners
                // give "NotePositioningTLC.png", and underlines off without joining give
                // "NotePositioning.png".
                if (settings.DimesnionPrioritys.NotePositioningSettings.PutNoteUnderlines)
                {
                    if(settings.DimesnionPrioritys.NotePositioningSettings.NoteUnderlineTop) path += "T";
                    if(settings.DimesnionPrioritys.NotePositioningSettings.NoteUnderlineBottom) path += "B";
                    if(settings.DimesnionPrioritys.NotePositioningSettings.NoteUnderlineLeft) path += "L";
                    if(settings.DimesnionPrioritys.NotePositioningSettings.NoteUnderlineRight) path += "R";
                }
                if(settings.DimesnionPrioritys.NotePositioningSettings.JoinDimensionCorners)path += "C";
                path += ".png";

                // The inner image uses a relative path, unlike the pack URI of the side image set
                // in the constructor.
                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + path;
            }
            catch
            {
            }
        }
    }
    public class OpeningsSettings
    {
        string CurrentNode = "Main";
        string CurrentTab = "InView";
    }

    public class CommonDimensioningInViewTabProvider : TreeViewTabProviderBase
    {
        public CommonDimensioningInViewTabProvider()
        {
            TAG = "CommonDimensioningInView";
            DisplayName = "Common Dimensioning in View";
            TabOutterImage="pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\CommonDimensioningSide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string path = "CommonDimensioning";
                // Each enabled view adds a letter in F, S, B order. Front and back only give
                // "CommonDimensioningFB.png", and none gives "CommonDimensioning.png".
                if (settings.MainElementPriorities.Front()) path += "F";
                if (settings.MainElementPriorities.Side()) path += "S";
                if (settings.MainElementPriorities.Back()) path += "B";

                path += ".png";

                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + path;
            }
            catch
            {
            }
        }

    }
    public class DimensioningRulesTabProvider : TreeViewTabProviderBase
    {
        public DimensioningRulesTabProvider()
        {
            TAG = "DimensioningRules";
            DisplayName = "Dimensioning Rules";
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\DimensioningRulesSide.png";

        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string path = "DimensioningRules";
                // Only TopLeftRule and NoRule add a suffix, so any other rule keeps the plain
                // "DimensioningRules.png".
                if (settings.PositioningRule == DimensionPositioningRules.TopLeftRule) path += "TL";
                if (settings.PositioningRule == DimensionPositioningRules.NoRule) path += "NS";

                path += ".png";

                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + path;
            }
            catch
            {

            }
        }
    }
    public class NonStandartCutsTabProvider : TreeViewTabProviderBase
    {
        public NonStandartCutsTabProvider()
        {
            TAG = "NonStandartCuts";
            DisplayName = "NonStandardCuts";
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\NonStandartCutsSide.png";

        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string path = "NonStandartCuts";
                if (settings.PositioningRule == DimensionPositioningRules.TopLeftRule) path += "TL";
                else if (settings.PositioningRule == DimensionPositioningRules.NoRule) path += "NS";

                // The join letter comes after the rule letters, so TopLeftRule with joined cuts
                // gives "NonStandartCutsTLJ.png", and an unlisted rule without joining gives
                // "NonStandartCuts.png".
                if (settings.JoinNonStandartCuts) path += "J";


                path += ".png";

                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + path;
            }
            catch
            {

            }
        }
    }
    
}
