/*
 * Sorts and marks the project's frame hosts using the sort-mark configurations chosen in the
 * document's default numbering setup. Proccess collects every frame host of the active tool's
 * category, including unframed ones, and keeps a progress window open while it works.
 * ApplySortMarkConfigurations resolves each selected configuration against a sort-mark repository
 * and passes it to SortMark, which hands the hosts to SMNumbering. When no configuration is
 * selected, a default configuration file from the component library is loaded instead, and which
 * file is used depends on whether the tool is in floor, roof or wall mode.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Ac.Revit.FramingIntegration.Profiles.FabricationProfiles;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Extentions;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.FramingDimensioning.AbBeamSupportsCopes;
using BrinoNo.Revit.FramingDimensioning.PostTypes;
using BrinoNo.Revit.FramingDimensioning.SplitExtentions.ViewModelExtentions;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using BrinoNo.Revit.FramingExtensions4D.Classes.Selection;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.SortAndCope;
using BrinoNo.Revit.WPFStyles.KeepRatioV01;
using BrinoNo.Revit.WPFStyles.Validation;
using BrinoNo.Revit.WPFStyles.Validation.InterfaceExtentions;
using BrinoNo.Utilities;
using BrinoNo.Utilities.String;
using Ac.Extentions.String;
using Ac.ProgressBar;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BIC = Autodesk.Revit.DB.BuiltInCategory;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
	/// <summary>
	/// Holds one document and its numbering setup; all work starts from Proccess.
	/// </summary>
	public class FrameHostSorter
    {
        private readonly Document _doc;
        /// <summary>
        /// When this is null, Proccess does nothing and still returns Succeeded.
        /// </summary>
        private readonly NumberingSetupConfiguration _numberingSetupConfiguration;
        /// <summary>
        /// Used both as the progress window title and as the prefix of each status line.
        /// </summary>
        private readonly string _progressCaption;

        /// <summary>
        /// Chains to the private constructor with the default numbering configuration read from the
        /// document's repository.
        /// </summary>
        public FrameHostSorter(Document doc) : this(doc, NumberingSetupRepository.GetRepository(doc).GetDefaultConfiggg())
        {
        }
        private FrameHostSorter(Document doc, NumberingSetupConfiguration numberingSetupConfiguration)
        {
            _doc = doc;
            _numberingSetupConfiguration = numberingSetupConfiguration;
            _progressCaption = FramingLocalizationUtils.GetString("globalCaptionFrameHostSortMark", "");
        }

        public Result Proccess()
        {
            if (_numberingSetupConfiguration != null)
            {
                // A progress window that is already open is reused rather than opened a second
                // time.
                if (!Progress.IsShown)
                {
                    Progress.Show(_progressCaption, true);
                    Progress.ShowCancelButton();
                }
                try
                {
                    // The hosts list is built once and shared by every configuration that follows,
                    // so each sort runs over the same elements in selection order.
                    if (ApplySortMarkConfigurations(_numberingSetupConfiguration.SortFrameHosts, GLOBAL_STATE.GetBuiltinCategoryOfTool(),
                        AllProjectFrames.GetAllProjectFrameHostEvenNotFramedSingularCategory(_doc).ToList()) == Result.Cancelled)
                        return Result.Cancelled;
                }
                catch
                {
                }
                finally
                {
                    // The window is hidden on every exit path, including a window that was already
                    // open before this call.
                    if (Progress.IsShown)
                    {
                        Progress.Hide(true);
                    }
                }
            }
            return Result.Succeeded;
        }

        private Result ApplySortMarkConfigurations(SortElementsBySortMarkConfiguration groupOfSortMarkConfigurations, BuiltInCategory bic,
            List<Element> hosts)
        {
            #region Sort Mark configurations from configuration
            // Both checks are needed: with no hosts there is nothing to mark, and with no selected
            // item the library fallback below takes over.
            if (groupOfSortMarkConfigurations.Items.Any(x => x.IsSelected) && hosts.Any())
            {
                // The repository reads the configurations stored at the sort-mark link path,
                // scoped to the category of the tool.
                var smConfigRepository = new SMConfigRepository(_numberingSetupConfiguration.LinkToSortMark.GetPath(),
                    Category.GetCategory(_doc, bic), configType: SmConfigType.References);

                foreach (var activeConfiguration in groupOfSortMarkConfigurations.Items.Where(x => x.IsSelected))
                {
                    // Matching is by GUID first. Name matching is tried only when no GUID matches,
                    // so a configuration saved under a new GUID but the same name is still found.
                    var currentSmConfig = smConfigRepository.Configurations
                        .FirstOrDefault(x => x.Item.ConfigurationGUID == activeConfiguration.Item.Id);

                    if (currentSmConfig == null)
                    {
                        currentSmConfig = smConfigRepository.Configurations
                            .FirstOrDefault(x => x.Item.ConfigurationName == activeConfiguration.Item.Name);
                    }

                    // When neither lookup matches, null is passed and SortMark skips that
                    // configuration silently.
                    SortMark(hosts, currentSmConfig?.Item);
                }
            }
            #endregion
            #region Sort Mark configuration in library
            // This branch and the one above cannot both run, because one needs a selected item and
            // the other needs none.
            if (hosts.Any() && !groupOfSortMarkConfigurations.Items.Any(x => x.IsSelected))
            {
                SortByConfigurationInLibrary(hosts);
            }
            #endregion
            return Result.Succeeded;
        }

        private void SortMark(List<Element> hosts, SMConfig smConfig)
        {
            if (smConfig != null)
            {
                #region Activate Progress Bar and sort framed elements
                // For example, a configuration named Main gives the status text: caption. "Main".
                ProgressUtilities.SetStatus(_progressCaption + ". " + string.Format("\"{0}\"", smConfig.ConfigurationName));
                var sortedHosts = new List<Element>();
                // Passes a copy of the hosts, so the shared list is not changed between
                // configurations; the sorted output is not used here.
                SMNumbering.SortMarkElements(new DocumentContainer(new UIApplication(_doc.Application)), hosts.ToList(), smConfig, out sortedHosts);
                #endregion
            }
        }

        private void SortByConfigurationInLibrary(List<Element> hosts)
        {
            var defaultConfiguration = GetDefaultConfigFromLibrary();
            if (defaultConfiguration != null)
            {
                SortMark(hosts, defaultConfiguration);
            }
        }

        private static SMConfig GetDefaultConfigFromLibrary()
        {
            SMConfig smConfig = null;
            try
            {
                // The file is looked for in the metric or imperial library folder; any failure
                // while reading it yields null, and no sort is done.
                smConfig = new SMConfigRepository().DeserializeSingleSmConfigurationFromPath(System.IO.Path.Combine(AppDomainUtils.ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(), GetSortMarkFileName()));
            }
            catch
            {
            }
            return smConfig;
        }
        private static string GetSortMarkFileName()
        {
            // Floor mode is checked before roof mode; any other mode falls through to the walls
            // file.
            if (GLOBAL_STATE.IsFloor())
                return "PelreLia.Revit.BID.SortMark.Config.SMConfig-Floors-FM SortMark.xml";
            else if (GLOBAL_STATE.IsRoof())
                return "PelreLia.Revit.BID.SortMark.Config.SMConfig-Roofs-FM SortMark.xml";
            return "PelreLia.Revit.BID.SortMark.Config.SMConfig-Walls-FM SortMark.xml";
        }
    }
}
