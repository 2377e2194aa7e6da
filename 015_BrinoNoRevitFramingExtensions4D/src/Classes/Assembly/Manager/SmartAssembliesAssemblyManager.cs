using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingExtensions4D.Classes.Dimensions;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.Manager
{
    public static class SmartAssembliesAssemblyManager
    {
        /// <summary>
        /// What dimensions the views made for an assembly: each view by the dimensioning
        /// configuration its view settings name, from the folder of dimensioning configurations.
        /// Arguments: the configuration, the elements, the main element, the views, the assembly,
        /// whether the views were updated and whether only the main assembly has views.
        /// </summary>
        public static Action<DefaultWorkShopmanager, List<Element>, Element, List<View>, AssemblyInstance, bool, bool> GenerateCreateDimensionsCallBack(
            List<SmartAssembliesSettingsVM> dimensionConfigs, Transaction tr, Document doc)
        {
            return (config, elements, mainElement, views, assembly, isUpdate, onlyMain) =>
            {
                if (config?.AssemblyViewsConfig == null || views == null)
                    return;
                new FramingAssemblyDimensionManager<View>(new UIDocument(doc), views, elements, config.AssemblyViewsConfig, null).CreateDimensions(SmartAssembliesCache.GetDimensioningConfigsPath());
            };
        }
    }
}
