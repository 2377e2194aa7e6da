using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
    /// <summary>
    /// The views a smart view configuration makes for an element, and how they are made.
    /// </summary>
    public class SmartViewConfig : IViewConfig
    {
        public ObservableCollection<SmartViewConfigItem> AssemblyViewConfigItems { get; set; } = new ObservableCollection<SmartViewConfigItem>();

        public bool CropRegionVisible { get; set; }

        public ViewNameSettings DetailViewNameSettings { get; set; } = new ViewNameSettings();

        /// <summary>
        /// The views show the element they are made for alone.
        /// </summary>
        public bool IsolateElement { get; set; } = true;

        public bool DimensionIsolatedElement { get; set; }

        /// <summary>
        /// Elements of the same shape get one set of views.
        /// </summary>
        public bool IgnoreIdentical { get; set; }

        /// <summary>
        /// The configured view the view was made for; null for a view it did not make.
        /// </summary>
        public SmartViewConfigItem GetViewConfigItem(View view)
        {
            return AssemblyViewConfigItems.FirstOrDefault(x => UniqueComparer.IsEqual(x, view));
        }

        public IViewConfigItem GetIViewParameters(View view)
        {
            return GetViewConfigItem(view);
        }

        /// <summary>
        /// Marks the views that share their kind and name with another; true when there is none.
        /// </summary>
        public bool IsAllItemsUniquelyComparable()
        {
            var keys = AssemblyViewConfigItems.GroupBy(UniqueComparer.GetKey).ToDictionary(x => x.Key, x => x.Count());
            foreach (var item in AssemblyViewConfigItems)
            {
                item.IsUniquelyComparable = keys[UniqueComparer.GetKey(item)] == 1;
            }
            return AssemblyViewConfigItems.All(x => x.IsUniquelyComparable);
        }

        public void SetAllDimensioningAndTaggingTemplates(List<GuidAndName> dimensioningTemplates)
        {
            var taggingTemplates = TaggingRepository.GetAllTaggingConfigs();
            foreach (var item in AssemblyViewConfigItems)
            {
                item.DimensioningTemplate.SetAllTemplates(dimensioningTemplates);
                item.SetAllTaggingTemplates(taggingTemplates);
            }
        }

        /// <summary>
        /// Offers each view the document's view templates and view types that fit its kind.
        /// </summary>
        public void SetAllViewTemplates(Document doc)
        {
            var templates = new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>()
                .Where(x => x.IsTemplate).Select(x => new ElementAndIdAndName(x)).ToList();
            var viewTypes = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType))
                .Select(x => new ElementAndIdAndName(x)).ToList();
            foreach (var item in AssemblyViewConfigItems)
            {
                item.SetDoc(doc);
                item.ViewTemplate.SetAllViewTemplates(doc, templates, item.AssemblieViewType);
                item.ViewTypeTemplate.SetTemplates(viewTypes, doc);
            }
        }

        /// <summary>
        /// The configuration new smart view configurations start from: a front and a top
        /// elevation, a section and a 3D view, offered the document's templates.
        /// </summary>
        public static SmartViewConfig GetConfig(Document doc)
        {
            var config = new SmartViewConfig();
            config.AssemblyViewConfigItems.Add(new SmartViewConfigItem(RevitAssemblyViewType.ElevationFront, true, Ac.Mui.Localization.GetString("ViewNameFront", "Front")));
            config.AssemblyViewConfigItems.Add(new SmartViewConfigItem(RevitAssemblyViewType.ElevationTop, true, Ac.Mui.Localization.GetString("ViewNameTop", "Top")));
            config.AssemblyViewConfigItems.Add(new SmartViewConfigItem(RevitAssemblyViewType.Section, true, Ac.Mui.Localization.GetString("ViewNameSection", "Section")));
            config.AssemblyViewConfigItems.Add(new SmartViewConfigItem(RevitAssemblyViewType.View3D, true, Ac.Mui.Localization.GetString("ViewName3D", "3D")));
            config.SetAllViewTemplates(doc);
            return config;
        }
    }
}
