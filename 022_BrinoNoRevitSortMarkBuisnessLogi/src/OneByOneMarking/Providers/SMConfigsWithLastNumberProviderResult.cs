/*
 * Holds, behind private setters, the configurations offered for one-by-one marking, each paired
 * with its last number, and the one currently chosen.
 */
namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Providers
{
    using System.Collections.Generic;
    using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.ViewModels;

    public class SMConfigsWithLastNumberProviderResult
    {
        public List<SMConfigAndLastNumberVM> AvailabelConfigs { get; private set; }
        /// <summary>
        /// The constructor does not check that this is one of AvailabelConfigs.
        /// </summary>
        public SMConfigAndLastNumberVM CurrentConfig { get; private set; }

        public SMConfigsWithLastNumberProviderResult(List<SMConfigAndLastNumberVM> availabelConfigs, SMConfigAndLastNumberVM currentConfig)
        {
            AvailabelConfigs = availabelConfigs;
            CurrentConfig = currentConfig;
        }
    }
}
