using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Persistance;
using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Persistance.Schemas;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.ViewModels
{
    /// <summary>
    /// A numbering setup offered for marking, with the last numbers the document keeps for it.
    /// </summary>
    public class SMConfigAndLastNumberVM
    {
        public SMConfigAndLastNumberVM(SMConfig config, SMOneByOneLastConfigNumber lastNumber)
        {
            Config = config;
            LastNumber = lastNumber;
        }

        public SMConfig Config { get; }

        public SMOneByOneLastConfigNumber LastNumber { get; }

        public string Name => Config.ConfigurationName;

        /// <summary>
        /// Each setup is first fitted to the document: its parameters are taken from those the
        /// elements of its category have.
        /// </summary>
        public static List<SMConfigAndLastNumberVM> Convert(Document doc, List<SMConfig> configs)
        {
            foreach (SMConfig config in configs)
            {
                config.SetData(doc);
                config.FixAndRemoveNonAvailableParams(SMParameterAnalizer.CollectParameters(config, CollectorUtils.GetElementsOfCategory(doc, (BuiltInCategory)config.CategoryId)));
            }
            return configs.Select(c => new SMConfigAndLastNumberVM(c, SMOneByOneLastConfigNumberSchema.GetSMOneByOneLastConfigByConfig(doc, c, true))).ToList();
        }

        public override string ToString() => Name;
    }
}
