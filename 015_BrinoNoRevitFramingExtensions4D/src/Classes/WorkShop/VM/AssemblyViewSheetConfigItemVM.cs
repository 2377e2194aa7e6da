/*
 * Builds the title block choices for one assembly view sheet configuration: the constructor keeps
 * the configuration, then fills AllTitleBlocks from the document's title block family symbols plus
 * a no-title-block entry, sorted by name.
 */
using BrinoNo.ElementUtils;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    public class AssemblyViewSheetConfigItemVM
    {
        public System.Collections.Generic.List<ElementIdAndName> AllTitleBlocks { get => _allTitleBlocks; set => _allTitleBlocks = value; }
        private System.Collections.Generic.List<ElementIdAndName> _allTitleBlocks = new System.Collections.Generic.List<ElementIdAndName>();

        private AssemblyViewSheetConfigItem _config;
        public AssemblyViewSheetConfigItem Config { get => _config; set => _config = value; }

        public AssemblyViewSheetConfigItemVM(Document doc, AssemblyViewSheetConfigItem config)
        {
            _config = config;
            // Config is set before this block, so any exception here stops filling the list early
            // but never fails construction.
            try
            {
                config.GetTitleBlockId(doc);
                var items = AssemblyViewSheetConfigItem.GetTitleBlocksFamilySymbols(doc);
                // When no symbols come back, the list stays empty and the no-title-block entry is
                // not added either.
                if (doc != null && items != null && items.Count > 0)
                {
                    foreach (var item in items)
                        if (item != null)
                            AllTitleBlocks.Add(new ElementIdAndName(item, ElementInfoUtils.GetFamilyAndTypeName));
                    AllTitleBlocks.Add(new ElementIdAndName(ElementId.InvalidElementId, Ac.Mui.Localization.GetString("globalListItemNoTitleblock", "-- No Titleblock --")));
                    // The sort places the no-title-block entry among the others by its label
                    // rather than pinning it first.
                    AllTitleBlocks = AllTitleBlocks.OrderBy(x => x.Name).ToList();
                }
            }
            catch { }
        }
    }
}
