using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// A smart view configuration: the settings of the view it made, or null for a view it does not
    /// describe.
    /// </summary>
    public interface IViewConfig
    {
        IViewConfigItem GetIViewParameters(View view);

        void SetAllDimensioningAndTaggingTemplates(List<GuidAndName> dimensioningTemplates);

        void SetAllViewTemplates(Document doc);
    }
}
