/*
 * Runs the sort-mark flow for one category. It collects the category's elements and builds a
 * config whose numbering type depends on the category. It then opens the sort-mark form with a
 * presenter over saved configurations, and afterwards either selects the filtered elements or
 * numbers them. The first Sort overload only drops the sorted-element output and forwards to the
 * second. Both parameterName and sortElements are ref, so the caller gets back the chosen
 * configuration's parameter name and, when it passed null, the collected list. The form result
 * maps to a FormExitCodes value: 42 after selecting, 44 after numbering, and 45 on a cancel or
 * early stop.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using BrinoNo.Global;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Forms;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Utilities;
using AppDomainUtils = BrinoNo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Microsoft.VisualBasic;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses
{
    public class SortMarkFunctions
    {
        /// <summary>
        /// Sorts the specified category.
        /// </summary>
        /// <param name="uiApp">The uiApp.</param>
        /// <param name="category">The category.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="setFormLocationByMouse">if set to <c>true</c> [set sort mark form location by mouse].</param>
        /// <returns></returns>
        public static FormExitCodes Sort(UIApplication uiApp, Category category, ref string parameterName, ref List<Element> sortElements,
    string defaultConfigurationPath, string activeConfigurationPath, bool setFormLocationByMouse = false, bool setSortByLines = true, bool fromConfig = false, string internalParameterName="")
        {
            // The discarded sortedElements output is the only difference from the full overload.
            List<Element> sortedElements;
            return SortMarkFunctions.Sort(uiApp, category, ref parameterName, ref sortElements, out sortedElements, defaultConfigurationPath, activeConfigurationPath, setFormLocationByMouse, setSortByLines, fromConfig, internalParameterName);
        }

        public static FormExitCodes Sort(
          UIApplication uiApp,
          Category category,
          ref string parameterName,
          ref List<Element> sortElements,
          out List<Element> sortedElements,
          string defaultConfigurationPath, string activeConfigurationPath,
          bool setFormLocationByMouse = false, bool setSortByLines = true, bool fromConfigParam = false, string internalParameterName = "")
        {
            // A config-based run clears the incoming name. Otherwise a non-blank internal name
            // replaces it, and a blank one leaves the caller's name unchanged.
            if (fromConfigParam)
            {
                parameterName = string.Empty;
            }
            else if (!string.IsNullOrWhiteSpace(internalParameterName))
            {
                parameterName = internalParameterName;
            }  

            DocumentContainer documentContainer = new DocumentContainer(uiApp);

            sortedElements = new List<Element>();
            List<Element> elementsByCategory = SortMarkCommon.GetElementsByCategory(documentContainer.Doc, category);

            if (!CollectionUtils.IsNullOrEmptyIList((System.Collections.IList)elementsByCategory))
            {
                // For this category id, elements without phases are dropped. The same id selects
                // wall subnumbering below.
                if (category.Id.IntegerValue == -2000011)
                    elementsByCategory.RemoveAll((Predicate<Element>)(x => !x.HasPhases()));
            }
            // Also reached when the phase filter left nothing. The user is told, and the method
            // returns before any config or form is built.
            if (elementsByCategory.Count == 0)
            {
                Interaction.MsgBox((object)"Elements not found.", MsgBoxStyle.OkOnly, (object)null);
                int num = 45;
                return (FormExitCodes)num;
            }
            BuiltInCategory builtInCategory = CategoryUtils.GetBuiltInCategory(category);
            SMConfig config = new SMConfig(category, parameterName);
            // Two category ids pick structural subnumbering, the id tested above picks wall
            // subnumbering, and all other categories use standard numbering.
            if (category.Id.IntegerValue == -2001320 | category.Id.IntegerValue == -2001330)
            {
                config.NumberingType = SMNumberingType.StructuralSubnumberingAndMarking;
            }
            else if (category.Id.IntegerValue == -2000011)
            {
                config.NumberingType = SMNumberingType.WallSubnumberingAndMarking;
            }
            else
            {
                config.NumberingType = SMNumberingType.Standard;
            }
            // Parameters are collected from all of the category's elements, not just sortElements,
            // before the config drops those that are not available.
            SMParameters parameters = SMParameterAnalizer.CollectParameters(config, elementsByCategory);
            config.SetSortByLines(setSortByLines);
            config.FixAndRemoveNonAvailableParams(parameters);
            // Without the sort-mark parameter nothing can be written, so the run stops with a
            // message.
            if (!config.PredefinedParameters.ParameterSortMark.Exists)
            {
                Interaction.MsgBox((object)("SortMark parameter '" + config.PredefinedParameters.ParameterSortMark.InternalDisplayName + "' does not exists!"), MsgBoxStyle.OkOnly, (object)null);
                int num = 45;
                return (FormExitCodes)num;
            }

            // A null list means the whole category is sorted. The form is told whether the run
            // covers all elements and how many there are.
            if (sortElements == null)
            {
                sortElements = elementsByCategory;
            }
            config.SetData(documentContainer);
            FormSortMark sortMarkParametersForm = new FormSortMark(documentContainer, parameters, ref config, (sortElements.Count == elementsByCategory.Count), sortElements.Count, category);
            sortMarkParametersForm.SetFormLocationByMouse = setFormLocationByMouse;
            sortMarkParametersForm.NumberingType = config.NumberingType;
            sortMarkParametersForm.PredefinedParameters = config.PredefinedParameters;
            sortMarkParametersForm.setSortByLines = setSortByLines;
            SMConfigFilesPreloader smConfigFilesPreloader = new SMConfigFilesPreloader(defaultConfigurationPath, AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder());
            // The flag stays true unless an existing active configuration folder differs, ignoring
            // case, from the preloader's default destination. The preloader then loads into the
            // active folder with that flag.
            bool flag = true;
            if(InputOutputUtilities.DirectoryExists(activeConfigurationPath))
            {
                flag = activeConfigurationPath?.ToLower() == smConfigFilesPreloader.DestinationDirectory?.ToLower();
                smConfigFilesPreloader.DestinationDirectory = activeConfigurationPath;
            }
            smConfigFilesPreloader.LoadNeededFilesToDestination(builtInCategory, flag);
            SMConfigRepository smConfigRepository = new SMConfigRepository(smConfigFilesPreloader.DestinationDirectory, category, parameterName, fromConfigParam, false, SmConfigType.Marking);
            
            // The presenter links the form and the configuration repository. It is built before
            // ShowDialog and is not referenced afterwards.
            SMMultiConfigPresenter smMultiConfigPresenter = new SMMultiConfigPresenter(sortMarkParametersForm, smConfigRepository);
            sortMarkParametersForm.ShowDialog();
            // Yes means select only. Elements that fail the chosen configuration's filter are
            // removed from sortElements, which is then selected in the active document, and no
            // numbering is done.
            if (sortMarkParametersForm.DialogResult == DialogResult.Yes)
            {
                config = sortMarkParametersForm.SelectedConfiguration.Item;
               parameterName = config?.ConfigurationParameter?.InternalDisplayName;
                BrinoNo.Revit.Extentions.Utilities.ProgressUtilities.Show(Ac.Mui.Localization.GetString("messgeUpdatingProject"));
                BrinoNo.Common.Filtering.Interfaces.ICompositionFilter<Element> multiFilterForSelect = BrinoNo.Revit.Extentions.Common.Controls.SortMark.Controllers.FilterSortMarkElements.ConstructCompositionFilter(config.ElementsFilter, config.ExcludeVoidElements);
                sortElements.RemoveAll((Predicate<Element>)(x => !((BrinoNo.Common.Filtering.Interfaces.IFilter<Element>)multiFilterForSelect).Belongs(x)));
                SelectionUtils.SelectElements(uiApp.ActiveUIDocument, sortElements, true);
                Ac.ProgressBar.Progress.Hide();
                int num1 = 42;
                return (FormExitCodes)num1;
            }
            // Any result other than Yes or OK counts as a cancel.
            if (!(sortMarkParametersForm.DialogResult == DialogResult.OK))
            {
                int num = 45;
                return (FormExitCodes)num;
            }

            config = sortMarkParametersForm.SelectedConfiguration.Item;
            parameterName = config?.ConfigurationParameter?.InternalDisplayName;
            sortMarkParametersForm.Close();
            // Data is set again because the chosen configuration can be a different object from
            // the one set before the dialog.
            config.SetData(documentContainer);
            BrinoNo.Revit.Extentions.Utilities.ProgressUtilities.Show(Ac.Mui.Localization.GetString("messgeUpdatingProject"));
            // Numbering gets sortElements, as passed in or as collected, and writes the numbered
            // elements to the sortedElements output.
            SMNumbering.SortMarkElements(documentContainer, sortElements, config, out sortedElements);
            Ac.ProgressBar.Progress.Hide();
            int num2 = 44;
            return (FormExitCodes)num2;
        }
    }
}
