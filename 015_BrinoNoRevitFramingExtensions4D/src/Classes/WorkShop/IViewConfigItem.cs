using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The settings of one view of a smart view configuration.
    /// </summary>
    public interface IViewConfigItem
    {
        RevitAssemblyViewType AssemblieViewType { get; }

        TaggingTemplate TaggingTemplate { get; }

        ViewTemplateConfigItem ViewTemplate { get; }

        ViewTypeConfigItem ViewTypeTemplate { get; }

        DimensioningConfigItem DimensioningTemplate { get; }
    }
}
