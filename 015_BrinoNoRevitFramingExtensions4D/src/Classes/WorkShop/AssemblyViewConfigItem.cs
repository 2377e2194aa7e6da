using System.Xml.Serialization;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using BrinoNo.Revit.FramingExtensions4D.Frame.Layers;
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// One view of a view configuration: its kind and name, and the type, template, dimensioning
    /// and tagging it gets.
    /// </summary>
    public class AssemblyViewConfigItem : BindableBase, Frame.AssemblyView.IViewEditor.IViewConfigItem
    {
        private RevitAssemblyViewType _assemblieViewType = RevitAssemblyViewType.Invalid;
        private string _viewName;
        private bool _isSelected;

        [XmlIgnore]
        public Document _doc;

        public RevitAssemblyViewType AssemblieViewType { get => _assemblieViewType; set => SetProperty(ref _assemblieViewType, value); }

        public string ViewName { get => _viewName; set => SetProperty(ref _viewName, value); }

        [XmlIgnore]
        public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }

        /// <summary>
        /// False while another view of the configuration has the same kind and name, so that the
        /// views they make could not be told apart.
        /// </summary>
        [XmlIgnore]
        public bool IsUniquelyComparable { get; set; } = true;

        public FrameLayerType LayerType { get; set; } = FrameLayerType.INVALID;

        public ViewSectionRotation ViewSectionRotationType { get; set; }

        /// <summary>
        /// The view is shown: placed and dimensioned; a hidden one is made but left aside.
        /// </summary>
        public bool ViewsAreVisible { get; set; } = true;

        public ViewTemplateConfigItem ViewTemplate { get; set; } = new ViewTemplateConfigItem();

        public ViewTypeConfigItem ViewTypeTemplate { get; set; } = new ViewTypeConfigItem();

        public DimensioningConfigItem DimensioningTemplate { get; set; } = new DimensioningConfigItem();

        public TaggingTemplate TaggingTemplate { get; set; } = new TaggingTemplate();

        public void SetDoc(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// The kind of view the configured view was made as; for a view made otherwise, the kind
        /// its Revit view type stands for.
        /// </summary>
        public static RevitAssemblyViewType GetViewType(View view)
        {
            var persisted = SmartViewInfo<SmartViewConfigItem>.GetPersisted(view);
            if (persisted != null)
            {
                return persisted.AssemblieViewType;
            }
            switch (view.ViewType)
            {
                case ViewType.ThreeD: return RevitAssemblyViewType.View3D;
                case ViewType.FloorPlan: return RevitAssemblyViewType.Plan;
                case ViewType.Elevation: return RevitAssemblyViewType.Elevation;
                case ViewType.Section: return RevitAssemblyViewType.Section;
                default: return RevitAssemblyViewType.Invalid;
            }
        }

        /// <summary>
        /// The Revit view type a view of the kind is made as.
        /// </summary>
        public static ViewType GetRevitViewType(RevitAssemblyViewType viewType)
        {
            switch (viewType)
            {
                case RevitAssemblyViewType.View3D:
                case RevitAssemblyViewType.Section3D:
                    return ViewType.ThreeD;
                case RevitAssemblyViewType.Plan:
                case RevitAssemblyViewType.PlanGround:
                case RevitAssemblyViewType.PlanSlabs:
                case RevitAssemblyViewType.PlanReinforcement:
                case RevitAssemblyViewType.PlanFormwork:
                case RevitAssemblyViewType.PlanInserts:
                case RevitAssemblyViewType.PlanSleeves:
                    return ViewType.FloorPlan;
                case RevitAssemblyViewType.SheetDesign:
                    return ViewType.DrawingSheet;
                case RevitAssemblyViewType.FabricListContainer:
                case RevitAssemblyViewType.FabricListPage:
                case RevitAssemblyViewType.FabricReinforcmentListContainer:
                case RevitAssemblyViewType.FabricReinforcmentListPage:
                case RevitAssemblyViewType.PanelSchedule:
                case RevitAssemblyViewType.BBSchedule:
                    return ViewType.Schedule;
                default:
                    return ViewType.Section;
            }
        }
    }
}
